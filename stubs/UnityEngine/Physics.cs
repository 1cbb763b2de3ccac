// Stand-in for UnityEngine (engine): 2D physics bodies without collision detection.
using System.Collections.Generic;

namespace UnityEngine
{
    // Velocity is in world units/s; one world unit is 100 canvas units (1080x1920 canvas, 19.2 units tall),
    // so gravity is 9.81*100 canvas units/s^2 times gravityScale.
    public sealed class Rigidbody2D : Component
    {
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        Vector2 v;
        float g = 1;

        static Rigidbody2D()
        {
            Engine.Frame += (dt, udt) => Step(dt);
            Engine.Resetting += bodies.Clear;
        }

        public Rigidbody2D() => Track();

        void Track() { if (!bodies.Contains(this)) bodies.Add(this); }

        public Vector2 velocity { get { return v; } set { v = value; Track(); } }
        public float gravityScale { get { return g; } set { g = value; Track(); } }
        public float drag { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1;

        static void Step(float dt)
        {
            if (dt <= 0) return;
            for (int i = bodies.Count - 1; i >= 0; i--)
            {
                Rigidbody2D b = bodies[i];
                if (b == null) { bodies.RemoveAt(i); continue; }
                if (!b.gameObject.activeInHierarchy) continue;
                b.v.y -= 9.81f * b.g * dt;
                b.v *= 1f / (1f + b.drag * dt);
                b.transform.localPosition += (Vector3)(b.v * (100 * dt));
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
        internal Collision2D(GameObject other, Vector2 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Vector2 relativeVelocity { get; }
    }
}
