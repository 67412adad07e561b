// Stand-in for UnityEngine.Rigidbody2D and ForceMode2D (Unity 2D physics): velocity, gravity, forces;
// moved by Physics2D.Step once per fixed step.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool freezeRotation { get; set; }

        internal Vector2 force;

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);

        public void AddForce(Vector2 f, ForceMode2D mode) => force += f;
    }
}
