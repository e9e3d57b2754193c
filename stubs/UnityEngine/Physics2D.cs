// A plain stand-in for the Unity engine, written for this project: 2D physics with boxes only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>
        /// angularDrag is never read in this stub, since nothing here spins a body, unlike Unity,
        /// which slows rotation with it.
        /// </summary>
        public float mass = 1, gravityScale = 1, angularDrag = 0.05f;
        public RigidbodyType2D bodyType;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public Bounds bounds => new Bounds((Vector2)transform.position + offset, size / 2);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // how near two boxes count as touching, as a contact offset does
        const float contactOffset = 0.01f;

        static HashSet<(BoxCollider2D, BoxCollider2D)> collisions = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> triggers = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Step()
        {
            float dt = Time.deltaTime;
            List<BoxCollider2D> boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

            // Only dynamic bodies move, so a kinematic body with a velocity stays put, unlike
            // Unity, which moves it by its velocity.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);

                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (!boxes.Contains(own) || own.isTrigger)
                {
                    continue;
                }
                foreach (BoxCollider2D other in boxes.Where(b => !b.isTrigger && b.gameObject != body.gameObject))
                {
                    Vector2 distance = other.bounds.center - own.bounds.center;
                    Vector2 overlap = Overlap(own, other);
                    if (overlap.x < -contactOffset || overlap.y < -contactOffset)
                    {
                        continue;
                    }
                    touching.Add((own, other));

                    // pushed out along the shallower axis; the velocity into the other box is zeroed
                    if (overlap.x < overlap.y)
                    {
                        body.transform.position -= new Vector3(Math.Sign(distance.x) * Math.Max(overlap.x, 0), 0, 0);
                        body.velocity.x = body.velocity.x * distance.x > 0 ? 0 : body.velocity.x;
                    }
                    else
                    {
                        body.transform.position -= new Vector3(0, Math.Sign(distance.y) * Math.Max(overlap.y, 0), 0);
                        body.velocity.y = body.velocity.y * distance.y > 0 ? 0 : body.velocity.y;
                    }
                }
            }
            collisions = Report(collisions, touching, boxes, "OnCollision", (box, other) => new Collision2D { gameObject = other.gameObject });

            HashSet<(BoxCollider2D, BoxCollider2D)> overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector2 overlap = Overlap(a, b);
                    if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && a.gameObject != b.gameObject && overlap.x > 0 && overlap.y > 0)
                    {
                        overlapping.Add((a, b));
                    }
                }
            }
            triggers = Report(triggers, overlapping, boxes, "OnTrigger", (box, other) => other);
        }

        static Vector2 Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Bounds first = a.bounds, second = b.bounds;
            return new Vector2(first.extents.x + second.extents.x - Math.Abs(second.center.x - first.center.x),
                first.extents.y + second.extents.y - Math.Abs(second.center.y - first.center.y));
        }

        // Enter for new pairs, Stay for kept ones, Exit for pairs that ended while both boxes are still there; both objects hear it
        static HashSet<(BoxCollider2D, BoxCollider2D)> Report(HashSet<(BoxCollider2D, BoxCollider2D)> before, HashSet<(BoxCollider2D, BoxCollider2D)> now,
            List<BoxCollider2D> boxes, string message, Func<BoxCollider2D, BoxCollider2D, object> argument)
        {
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Concat(before.Where(p => !now.Contains(p) && boxes.Contains(p.Item1) && boxes.Contains(p.Item2))))
            {
                string phase = !now.Contains((a, b)) ? "Exit2D" : before.Contains((a, b)) ? "Stay2D" : "Enter2D";
                a.gameObject.Send(message + phase, argument(a, b));
                b.gameObject.Send(message + phase, argument(b, a));
            }
            return now;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // The hit carries only the collider: point, normal and distance stay default, unlike
            // Unity, which fills them.
            RaycastHit2D hit = new RaycastHit2D();
            float nearestHit = float.MaxValue;
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled && (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                Bounds bounds = box.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, bounds.center.x - bounds.extents.x, bounds.center.x + bounds.extents.x, ref near, ref far)
                    && Slab(origin.y, direction.y, bounds.center.y - bounds.extents.y, bounds.center.y + bounds.extents.y, ref near, ref far)
                    && near < nearestHit)
                {
                    nearestHit = near;
                    hit.collider = box;
                }
            }
            return hit;
        }

        // narrows [near, far] to where the ray lies between min and max on one axis; a ray that starts in or on the box counts
        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float first = (min - origin) / direction, second = (max - origin) / direction;
            near = Math.Max(near, Math.Min(first, second));
            far = Math.Min(far, Math.Max(first, second));
            return near <= far;
        }
    }
}
