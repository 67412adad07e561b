// Stand-in for DG.Tweening.ShortcutExtensions43 (DOTween43 module): colour and fade tweens on SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return TweenRunner.Make(target, () => target.color, v => target.color = v, endValue, duration, TweenRunner.Lerp);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        // Tweens the alpha of a colour property, keeping its r, g and b.
        internal static Tweener Alpha(Object target, System.Func<Color> get, System.Action<Color> set, float endValue, float duration)
        {
            return TweenRunner.Make(target, () => get().a, v =>
            {
                var c = get();
                c.a = v;
                set(c);
            }, endValue, duration, ShortcutExtensions.Lerp);
        }
    }
}
