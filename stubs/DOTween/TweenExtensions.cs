// Stand-in for DG.Tweening.TweenExtensions / TweenSettingsExtensions / Ease (DOTween tween engine): control, sequencing and settings of tweens.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
    }

    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad: return t * (2 - t);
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

        // Fires when the tween starts playing.
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }
    }
}
