// Stand-in for Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries (ProCamera2D camera asset): keeps the camera's view inside numeric limits.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    // While enabled with UseNumericBoundaries, ProCamera2D keeps the camera's view (half height
    // orthographicSize, half width times the aspect) inside Left/Right/Bottom/TopBoundary; a view
    // wider than the limits is centred between them.
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        static readonly List<ProCamera2DNumericBoundaries> all = new List<ProCamera2DNumericBoundaries>();

        public bool UseNumericBoundaries = true;
        public float LeftBoundary = -10f;
        public float RightBoundary = 10f;
        public float TopBoundary = 10f;
        public float BottomBoundary = -10f;

        void OnEnable()
        {
            all.Add(this);
        }

        void OnDisable()
        {
            all.Remove(this);
        }

        internal static Vector3 ClampAll(Vector3 p, Camera camera)
        {
            all.RemoveAll(b => b == null);
            foreach (var b in all)
            {
                if (!b.UseNumericBoundaries || !b.isActiveAndEnabled) continue;
                float halfH = camera != null ? camera.orthographicSize : 0f;
                float halfW = camera != null ? halfH * camera.aspect : 0f;
                p.x = Clamp(p.x, b.LeftBoundary + halfW, b.RightBoundary - halfW);
                p.y = Clamp(p.y, b.BottomBoundary + halfH, b.TopBoundary - halfH);
            }
            return p;
        }

        static float Clamp(float v, float min, float max)
        {
            if (min > max) return (min + max) / 2f;
            return v < min ? min : v > max ? max : v;
        }
    }
}
