// Stand-in for UnityEngine.Renderer, SpriteRenderer and TrailRenderer (Unity rendering): the fields the game
// sets; nothing is drawn. Bounds come from the transform (sprite size times lossy scale).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; } = new Material();

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var b = sprite.bounds;
                var s = transform.lossyScale;
                var size = new Vector3(b.size.x * System.Math.Abs(s.x), b.size.y * System.Math.Abs(s.y), 0f);
                var c = transform.position + new Vector3(b.center.x * s.x, b.center.y * s.y, 0f);
                return new Bounds(c, size);
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
    }
}
