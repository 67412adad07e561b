// Stand-in for DG.Tweening.ShortcutExtensions46 (DOTween46 module): fade tweens on CanvasGroup and uGUI graphics.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenRunner.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, ShortcutExtensions.Lerp);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions43.Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }
    }
}
