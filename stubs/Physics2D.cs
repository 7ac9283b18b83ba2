// Stand-in for Unity's 2D physics components: no simulation. The host delivers contacts with
// SendMessage("OnTriggerEnter2D", collider) or SendMessage("OnCollisionEnter2D", new Collision2D(collider)).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class Collision2D
    {
        // Stand-in only: Unity builds it from the contact; collider is the other object's.
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }

        public GameObject gameObject => collider.gameObject;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }
}
