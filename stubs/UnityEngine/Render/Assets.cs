// Stand-in for UnityEngine.Sprite, Material and AudioClip (Unity assets): blank named objects carrying
// the few values the game reads.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }

        /// <summary>Local bounds in world units (1x1 around the pivot unless the host sets it).</summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        public float pixelsPerUnit { get; set; } = 100f;
        public Rect rect => new Rect(0f, 0f, bounds.size.x * pixelsPerUnit, bounds.size.y * pixelsPerUnit);
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source != null ? source.name : ""; color = source != null ? source.color : Color.white; }

        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }

        /// <summary>Length in seconds (settable by the host; blank clips are 0).</summary>
        public float length { get; set; }
    }
}
