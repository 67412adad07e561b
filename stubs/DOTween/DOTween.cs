// Stand-in for DG.Tweening.DOTween (DOTween tween engine): creation of sequences and generic tweens, run on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return TweenRunner.Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenRunner.Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenRunner.Make(null, () => getter(), v => setter(v), endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenRunner.Make(null, () => getter(), v => setter(v), endValue, duration, TweenRunner.Lerp);
        }
    }

    // Keeps the top-level tweens and advances them once a frame on Engine.OnUpdate.
    internal static class TweenRunner
    {
        static readonly List<Tween> running = new List<Tween>();

        static TweenRunner()
        {
            Engine.OnUpdate += Tick;
            // Engine.Reset starts a new world: the old world's tweens are dropped.
            Engine.OnReset += running.Clear;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            running.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            running.Remove(t);
        }

        internal static Tweener Make<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue,
            float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            return Add(new Tweener(target, duration, () => start = getter(), t => setter(lerp(start, endValue, t))));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // A tween whose setter or callback throws is logged like Unity does and stops.
        static void Tick()
        {
            foreach (var t in running.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                try
                {
                    t.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Engine.LogException(e);
                }
            }
            running.RemoveAll(t => !t.active || t.parent != null);
        }
    }
}
