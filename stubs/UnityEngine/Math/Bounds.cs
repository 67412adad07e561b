// Stand-in for UnityEngine.Bounds and UnityEngine.Rect (Unity engine): axis-aligned box and 2D rectangle.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min => center - size * 0.5f;
        public Vector3 max => center + size * 0.5f;
    }

    [Serializable]
    public struct Rect
    {
        /// <summary>
        /// Plain fields here, whereas Unity's Rect exposes x, y, width and height as properties.
        /// </summary>
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
