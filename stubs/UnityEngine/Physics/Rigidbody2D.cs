// Stand-in for UnityEngine.Rigidbody2D and ForceMode2D (Unity 2D physics): velocity, gravity, forces;
// moved by Physics2D.Step once per fixed step.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool freezeRotation { get; set; }

        internal Vector2 force;
        internal Vector2? movePosition;

        public Vector2 position
        {
            get { return transform.position; }
            set { var z = transform.position.z; transform.position = new Vector3(value.x, value.y, z); }
        }

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);

        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Force) force += f;
            else velocity += f / (mass > 0f ? mass : 1f);
        }

        // Applied at the next physics step.
        public void MovePosition(Vector2 p) { movePosition = p; }
    }
}
