// Stand-in for DG.Tweening.TweenExtensions / TweenSettingsExtensions / Ease (DOTween tween engine): control, sequencing and settings of tweens.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
    }

    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                default: return t;
            }
        }
    }

    public static class TweenExtensions
    {
        // Not killed and not yet completed.
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        // Stops the tween; with complete the end values are applied and OnComplete fires first.
        // A tween nested in a Sequence is controlled by its Sequence and ignores this.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.parent != null) return;
            if (complete) t.Complete();
            t.active = false;
            t.isPlaying = false;
            TweenRunner.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        // Adds t at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.End, t);
            return s;
        }

        // Adds t at the start time of the last added tween, so both run together.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Insert(s.LastStart, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Fires when the tween starts playing (after any delay).
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // true: the tween runs on unscaled time, so it keeps going while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }
    }
}
