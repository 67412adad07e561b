// Stand-in for UnityEngine.Rigidbody2D (Unity 2D physics): velocity, gravity, forces; moved by
// Physics2D.Step once per fixed step.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool freezeRotation { get; set; }

        internal Vector2 force;

        public void AddForce(Vector2 f) => force += f;
    }
}
