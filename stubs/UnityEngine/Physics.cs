// Stand-in for the Unity engine, which can't run here: plain 2D physics with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 center => (Vector2)transform.position + offset;
        internal virtual Vector2 extent => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extent => new Vector2(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y));
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        /// <summary>
        /// Gravity is fixed in this stub; Unity reads it from Physics2D.gravity, which a project
        /// may change.
        /// </summary>
        const float gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.scene.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>How far two boxes overlap along x and y; both are positive only when they overlap.</summary>
        static Vector2 Overlap(Vector2 centerA, Vector2 extentA, Vector2 centerB, Vector2 extentB) =>
            new Vector2((extentA.x + extentB.x) / 2 - Math.Abs(centerA.x - centerB.x), (extentA.y + extentB.y) / 2 - Math.Abs(centerA.y - centerB.y));

        static bool Overlaps(Vector2 overlap) => overlap.x > 0 && overlap.y > 0;

        /// <summary>The angle is ignored: boxes stay axis-aligned.</summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlaps(Overlap(point, size, c.center, c.extent))).ToArray();

        /// <summary>
        /// Moves each body by gravity and velocity and pushes it out of the solid boxes of other objects
        /// along the shallower axis; then sends the trigger messages.
        /// </summary>
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Engine.scene.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity.y += gravity * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (Collider2D own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    foreach (Collider2D other in colliders.Where(c => c.gameObject != body.gameObject && !c.isTrigger))
                    {
                        Vector2 overlap = Overlap(own.center, own.extent, other.center, other.extent);
                        if (!Overlaps(overlap)) continue;
                        if (overlap.x < overlap.y)
                        {
                            float side = own.center.x < other.center.x ? -1 : 1;
                            body.transform.position += new Vector3(side * overlap.x, 0, 0);
                            if (body.velocity.x * side < 0) body.velocity.x = 0;
                        }
                        else
                        {
                            float side = own.center.y < other.center.y ? -1 : 1;
                            body.transform.position += new Vector3(0, side * overlap.y, 0);
                            if (body.velocity.y * side < 0) body.velocity.y = 0;
                        }
                    }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && Overlaps(Overlap(a.center, a.extent, b.center, b.extent)))
                        now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b)))
                {
                    Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                Engine.SendAll(a.gameObject, "OnTriggerStay2D", b);
                Engine.SendAll(b.gameObject, "OnTriggerStay2D", a);
            }
            // Unlike Unity, pairs that stop touching get no OnTriggerExit2D, and solid contacts
            // send no OnCollision messages.
            touching = now;
        }

        internal static void Reset() => touching.Clear();
    }
}
