// Stand-in for UnityEngine.Camera (Unity rendering): an unrotated orthographic camera on a 1920x1080 screen
// by default; Camera.main is the first active camera tagged MainCamera, else any active camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera cached;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get; set; } = 1920;
        public int pixelHeight { get; set; } = 1080;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        static bool Usable(Camera c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        public static Camera main
        {
            get
            {
                if (Usable(cached) && cached.CompareTag("MainCamera")) return cached;
                Camera any = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!Usable(c)) continue;
                    if (c.CompareTag("MainCamera")) return cached = c;
                    if (any == null) any = c;
                }
                // With no usable camera tagged MainCamera, this stub returns the first usable
                // camera found, unlike Unity, which returns null.
                return cached = any;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
    }
}
