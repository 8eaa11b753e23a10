// Stand-in for Unity's 2D physics (Rigidbody2D, box colliders, contact messages, Raycast), written
// for this project so its scripts run without Unity: bodies move by velocity and gravity, a falling
// body rests on static colliders, and new overlaps send OnTriggerEnter2D or OnCollisionEnter2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int bits) => new LayerMask { value = bits };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, drag, gravityScale = 1;
        public bool simulated = true, isKinematic;

        /// <summary>Force acts over this frame's time; Impulse changes the velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Time.deltaTime) / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size => Vector2.zero;
        internal Rigidbody2D body => GetComponentInParent<Rigidbody2D>();
        internal bool active => live && (body == null || body.simulated);

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            // Here a box is moved by offset and sized by scale, but rotation is ignored. Unity's
            // BoxCollider2D turns with its transform.
            Vector2 c = transform.position + Vector3.Scale(s, offset);
            var half = new Vector2(Mathf.Abs(Size.x * s.x) / 2, Mathf.Abs(Size.y * s.y) / 2);
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.All<Collider2D>().Where(c => c.active).ToList();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            a.Bounds(out Vector2 amin, out Vector2 amax);
            b.Bounds(out Vector2 bmin, out Vector2 bmax);
            const float touch = 0.01f;
            return amin.x <= bmax.x + touch && bmin.x <= amax.x + touch && amin.y <= bmax.y + touch && bmin.y <= amax.y + touch;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0)
            {
                return;
            }
            List<Collider2D> colliders = Colliders();
            List<Collider2D> ground = colliders.Where(c => !c.isTrigger && c.body == null).ToList();
            foreach (Rigidbody2D rb in Engine.All<Rigidbody2D>())
            {
                if (!rb.simulated || !rb.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!rb.isKinematic)
                {
                    rb.velocity += gravity * (rb.gravityScale * dt);
                    rb.velocity *= 1 / (1 + rb.drag * dt);
                }
                rb.transform.position += (Vector3)(rb.velocity * dt);
                // The only contact this stub resolves is a falling, non-kinematic body landing on
                // a static collider. Unity also stops bodies against walls, ceilings and each
                // other.
                if (rb.isKinematic || rb.velocity.y > 0)
                {
                    continue;
                }
                // A body that sank into a static collider this step is set back on its top.
                foreach (Collider2D c in colliders.Where(c => !c.isTrigger && c.body == rb))
                {
                    foreach (Collider2D g in ground.Where(g => Overlap(c, g)))
                    {
                        c.Bounds(out Vector2 min, out _);
                        g.Bounds(out _, out Vector2 top);
                        float lift = top.y - min.y;
                        if (lift > 0 && lift <= -rb.velocity.y * dt + 0.05f)
                        {
                            rb.transform.position += new Vector3(0, lift, 0);
                            rb.velocity = new Vector2(rb.velocity.x, 0);
                        }
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ba = a.body, bb = b.body;
                    if ((ba == null && bb == null) || ba == bb || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (contacts.Contains((a, b)) || contacts.Contains((b, a)))
                    {
                        continue;
                    }
                    // Only Enter messages are sent. Unity also sends the matching Stay and Exit
                    // messages, which this stub never does.
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            }
            contacts = now;
        }

        /// <summary>The nearest collider in the mask that the ray crosses within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float tx1 = (min.x - origin.x) / direction.x, tx2 = (max.x - origin.x) / direction.x;
                float ty1 = (min.y - origin.y) / direction.y, ty2 = (max.y - origin.y) / direction.y;
                float enter = System.Math.Max(System.Math.Min(tx1, tx2), System.Math.Min(ty1, ty2));
                float exit = System.Math.Min(System.Math.Max(tx1, tx2), System.Math.Max(ty1, ty2));
                enter = System.Math.Max(enter, 0);
                if (enter <= exit && enter <= distance && enter < best.distance)
                {
                    best = new RaycastHit2D { collider = c, distance = enter };
                }
            }
            return best;
        }
    }
}
