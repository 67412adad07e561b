// Stand-in for DG.Tweening.ShortcutExtensions (DOTween core shortcuts): tweens on Transform and Camera.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Make(target, () => target.position, v => target.position = v, endValue, duration, TweenRunner.Lerp);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, p => target.position = p, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, p => target.position = p, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, p => target.localPosition = p, 0, endValue, duration);
        }

        // Rotates along the shortest way to the end angles (DOTween's RotateMode.Fast).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
                (a, b, t) => new Vector3(a.x + DeltaAngle(a.x, b.x) * t, a.y + DeltaAngle(a.y, b.y) * t, a.z + DeltaAngle(a.z, b.z) * t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return TweenRunner.Make(target, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, endValue, endValue), duration, TweenRunner.Lerp);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return TweenRunner.Make(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, Lerp);
        }

        // Shakes the camera's local position around where it was at the start (x and y), vibrato
        // times a second, weaker towards the end with fadeOut; it ends back at the start position.
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            // The randomness argument is ignored in this stub, unlike DOTween, where it limits how
            // far each new shake direction may turn. Here every step picks a fully random angle
            // from a System.Random seeded by vibrato and duration, so equal arguments always give
            // the same shake.
            var random = new System.Random(vibrato * 7919 + (int)(duration * 1000));
            Vector3 origin = default(Vector3);
            int step = -1;
            Vector3 offset = default(Vector3);
            return TweenRunner.Add(new Tweener(target, duration, () => origin = target.transform.localPosition, t =>
            {
                if (t >= 1f)
                {
                    target.transform.localPosition = origin;
                    return;
                }
                int s = (int)(t * duration * Math.Max(1, vibrato));
                if (s != step)
                {
                    step = s;
                    double angle = random.NextDouble() * Math.PI * 2;
                    offset = new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0);
                }
                float power = strength * (fadeOut ? 1f - t : 1f);
                target.transform.localPosition = origin + offset * power;
            }) { ease = Ease.Linear });
        }

        // Tweens one axis (0 x, 1 y) of a vector property, leaving the other axes as they are.
        static Tweener Axis(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return TweenRunner.Make(target, () => axis == 0 ? get().x : get().y, v =>
            {
                var p = get();
                if (axis == 0) p.x = v; else p.y = v;
                set(p);
            }, endValue, duration, Lerp);
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }
}
