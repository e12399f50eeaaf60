// Stand-in for Unity's 2D physics (UnityEngine): box colliders, raycasts, falling bodies and contact
// messages. No collision response; every collider is an axis-aligned box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            var s = transform.localScale;
            var center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            var half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f;
            min = center - half;
            max = center + half;
        }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>Treated as a box of its size.</summary>
    public class PolygonCollider2D : Collider2D { }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;

        /// <summary>Mass 1; a Force acts for one fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Engine.Step;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
        public Transform transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() =>
            Engine.objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.live).ToList();

        /// <summary>The nearest collider in the mask along the ray; colliders that hold the origin are passed over.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out var min, out var max);
                const float eps = 1e-4f;
                // Unity, with its default query settings, instead reports a collider that holds
                // the origin as a hit at distance zero.
                if (origin.x >= min.x - eps && origin.x <= max.x + eps && origin.y >= min.y - eps && origin.y <= max.y + eps) continue;
                float t0 = 0f, t1 = distance;
                if (!Slab(origin.x, dir.x, min.x, max.x, ref t0, ref t1) || !Slab(origin.y, dir.y, min.y, max.y, ref t0, ref t1) || t0 >= bestT) continue;
                bestT = t0;
                best = new RaycastHit2D { collider = c, point = origin + dir * t0 };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }

        /// <summary>One fixed step: Dynamic bodies fall, then boxes that start or stop touching send their messages.</summary>
        internal static void Simulate(float dt)
        {
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                if (body.bodyType != RigidbodyType2D.Dynamic) continue;
                body.velocity += new Vector2(0, -9.81f * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            var live = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].gameObject != live[j].gameObject && Overlap(live[i], live[j])) now.Add((live[i], live[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Enter(a, b);
                Enter(b, a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if (!a.isTrigger && !b.isTrigger)
                {
                    a.gameObject.SendMessage("OnCollisionExit2D", Hit(b));
                    b.gameObject.SendMessage("OnCollisionExit2D", Hit(a));
                }
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            a.Bounds(out var amin, out var amax);
            b.Bounds(out var bmin, out var bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }

        static Collision2D Hit(Collider2D other) => new Collision2D { collider = other, gameObject = other.gameObject, transform = other.transform };

        static void Enter(Collider2D self, Collider2D other)
        {
            var g = self.gameObject;
            if (self.isTrigger || other.isTrigger) g.SendMessage("OnTriggerEnter2D", other);
            else g.SendMessage("OnCollisionEnter2D", Hit(other));
            // Here any box contact of an object with a ParticleSystem counts as a particle hit,
            // while Unity sends OnParticleCollision only when particles themselves collide through
            // the system's collision module.
            if (g.GetComponent<ParticleSystem>() != null) g.SendMessage("OnParticleCollision", other.gameObject);
        }
    }
}
