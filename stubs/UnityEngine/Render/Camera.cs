// Stand-in for UnityEngine.Camera (Unity rendering): an unrotated orthographic camera on a 1920x1080 screen
// by default; Camera.main is the first active camera tagged MainCamera, else any active camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static Camera cached;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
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
                return cached = any;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) =>
            ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var v = WorldToViewportPoint(w);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }
}
