// Stand-in for the game engine's 2D physics (UnityEngine): bodies that move by their velocity and
// circle colliders. No solver: overlapping circles only send their messages (see host.physics).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        // The mass is 1, so an impulse adds to the velocity as it is.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            host.colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && ((Vector2)c.transform.position - point).magnitude < radius + c.radius).ToArray<Collider2D>();
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }
    }
}
