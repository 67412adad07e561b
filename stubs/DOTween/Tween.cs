// Stand-in for DG.Tweening.Tween / Tweener / Sequence (DOTween tween engine): a tween's timeline, start values, callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal bool active = true;      // false once killed or completed
        internal bool isPlaying = true;   // tweens play from creation
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Sequence parent;
        internal TweenCallback onPlay, onComplete;

        internal abstract float Duration { get; }

        // Summing float frame times drifts; a tween this close to its end counts as at the end.
        internal const float Epsilon = 1e-4f;

        // Moves the tween to `time` (0..Duration) and applies it; false when its target was destroyed.
        internal abstract bool Goto(float time);

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            elapsed += dt;
            if (!Play()) return;
            if (elapsed > Duration - Epsilon) elapsed = Duration;
            if (!Goto(elapsed)) { active = false; return; }
            if (elapsed >= Duration) Finish();
        }

        bool firstPlayDone;

        // Fires OnPlay the first time the tween actually runs.
        internal bool Play()
        {
            if (firstPlayDone) return true;
            firstPlayDone = true;
            onPlay?.Invoke();
            return active;
        }

        internal void Finish()
        {
            active = false;
            isPlaying = false;
            onComplete?.Invoke();
        }

        internal void Complete()
        {
            if (!active) return;
            Play();
            elapsed = Duration;
            if (!Goto(Duration)) { active = false; return; }
            Finish();
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action startup;
        readonly Action<float> apply;
        bool valuesTaken;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration < 0 ? 0 : duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override float Duration => duration;

        internal override bool Goto(float time)
        {
            // Unity's == tells a destroyed target from a live one.
            if (!ReferenceEquals(target, null) && target == null) return false;
            if (!valuesTaken)
            {
                valuesTaken = true;
                startup();
            }
            float t = duration <= 0 ? 1f : Math.Min(1f, time / duration);
            apply(Easing.Evaluate(ease, t));
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public bool done;
        }

        readonly List<Item> items = new List<Item>();
        float duration;
        float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float Duration => duration;

        internal void Insert(float at, Tween t)
        {
            if (t == null || t.parent != null || t == this) return;
            t.parent = this;
            TweenRunner.Remove(t);
            items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, at + t.Duration);
            lastStart = at;
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal float End => duration;
        internal float LastStart => lastStart;

        internal override bool Goto(float time)
        {
            // Children run in the order they were added, so a later tween on the same value
            // takes its start value from where the earlier one ended.
            foreach (var item in items.ToArray())
            {
                if (item.done) continue;
                var child = item.tween;
                float local = time - item.at;
                if (local < -Epsilon) continue;
                if (!child.active) { item.done = true; continue; }
                child.Play();
                float d = child.Duration;
                if (local > d - Epsilon) local = d;
                if (!child.Goto(Math.Max(0, local))) return false;
                if (local >= d)
                {
                    item.done = true;
                    child.Finish();
                }
            }
            return active;
        }
    }
}
