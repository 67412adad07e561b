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
    }

    public class Material : Object
    {
        public Material() { }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
    }
}
