// Stand-in for UnityEngine.Time (Unity engine): clocks advanced by Engine.Step; scaled time pauses at timeScale 0,
// fixed steps run on scaled time, and inside FixedUpdate time/deltaTime report the fixed clock.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut, ft, levelT;
        internal static float dt;
        internal static bool inFixed;
        static float scale = 1;

        public static float time => (float)CurrentTime;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledTime => (float)ut;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad => (float)levelT;
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }

        internal static double CurrentTime => inFixed ? ft : t;

        internal static void Reset()
        {
            t = ut = ft = levelT = 0;
            dt = 0;
            inFixed = false;
            scale = 1;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            ut += unscaled;
            dt = unscaled * scale;
            t += dt;
            levelT += dt;
        }

        /// <summary>True while another fixed step is due on the scaled clock.</summary>
        internal static bool BeginFixedStep()
        {
            if (fixedDeltaTime <= 0 || ft + fixedDeltaTime > t + 1e-6) return false;
            ft += fixedDeltaTime;
            inFixed = true;
            return true;
        }

        internal static void EndFixedStep() => inFixed = false;
    }
}
