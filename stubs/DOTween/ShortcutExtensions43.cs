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
            return TweenRunner.Make(target, () => target.color.a, v =>
            {
                var c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration, ShortcutExtensions.Lerp);
        }
    }
}
