// Stand-in for UnityEngine (engine): 2D physics bodies without collision detection.
using System.Collections.Generic;

namespace UnityEngine
{
    // Velocity is in world units/s; one world unit is 100 canvas units (1080x1920 canvas, 19.2 units tall),
    // so gravity is 9.81*100 canvas units/s^2 times gravityScale.
    public sealed class Rigidbody2D : Component
    {
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();

        static Rigidbody2D() => Engine.Frame += (dt, udt) => Step(dt);

        public Rigidbody2D() => bodies.Add(this);

        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float drag { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1;

        static void Step(float dt)
        {
            if (dt <= 0) return;
            bodies.RemoveAll(b => b == null);
            foreach (Rigidbody2D b in bodies)
            {
                if (!b.gameObject.activeInHierarchy) continue;
                Vector2 v = b.velocity;
                v.y -= 9.81f * b.gravityScale * dt;
                b.velocity = v *= 1f / (1f + b.drag * dt);
                b.transform.localPosition += (Vector3)(v * (100 * dt));
            }
        }
    }

    public class Collider2D : Behaviour { }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }
}
