// Stand-in for Unity's 2D physics, plain: Rigidbody2D bodies move in fixed steps with gravity, solid
// BoxCollider2Ds (without a body, or another body's) stop them, overlapping boxes send trigger
// messages, layers set to ignore each other neither stop nor trigger, and OverlapCircle/Raycast
// answer queries against the boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public bool simulated = true;
        /// <summary>
        /// Velocity changes at once in this stub, so a read right after the call shows the change;
        /// Unity applies the force during the next simulation step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / (mass <= 0 ? 1 : mass) * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 HalfSize => Vector2.zero;
        /// <summary>World centre and half size; the x scale's sign flips the offset.</summary>
        internal (Vector2 c, Vector2 h) Box
        {
            get
            {
                var s = transform.lossyScale;
                var c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
                var h = HalfSize;
                return (c, new Vector2(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y)));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfSize => size / 2;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>Unity's default material friction, slowing a body that rests on a solid.</summary>
        public const float Friction = 0.4f;
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        internal static void Reset() { contacts.Clear(); ignoredLayers.Clear(); gravity = new Vector2(0, -9.81f); }

        /// <summary>The project's layer collision matrix: the two layers neither stop nor trigger each other.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Add(Layers(layer1, layer2));

        static (int, int) Layers(int a, int b) => (Math.Min(a, b), Math.Max(a, b));
        static bool Meet(Collider2D a, Collider2D b) => !ignoredLayers.Contains(Layers(a.gameObject.layer, b.gameObject.layer));

        /// <summary>Enabled colliders on active objects; a body that is not simulated takes its colliders out.</summary>
        static List<Collider2D> Colliders() =>
            World.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider2D>()
                .Where(c => c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated)).ToList();

        static bool Overlap((Vector2 c, Vector2 h) a, (Vector2 c, Vector2 h) b) =>
            Math.Abs(a.c.x - b.c.x) < a.h.x + b.h.x && Math.Abs(a.c.y - b.c.y) < a.h.y + b.h.y;

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var bodyOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var solids = colliders.Where(c => !c.isTrigger).ToList();
            foreach (var rb in World.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody2D>().ToList())
            {
                if (!rb.simulated) continue;
                if (!rb.isKinematic) rb.velocity.y += gravity.y * rb.gravityScale * dt;
                rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
                if (rb.isKinematic) continue;
                bool grounded = false;
                // Solid contacts only push the body out and decide grounding here: no
                // OnCollisionEnter2D, OnCollisionStay2D or OnCollisionExit2D messages are sent,
                // while Unity sends them to both objects.
                foreach (var own in solids.Where(c => bodyOf[c] == rb))
                    foreach (var solid in solids) if (bodyOf[solid] != rb && Meet(own, solid)) grounded |= Resolve(rb, own, solid);
                if (!grounded) continue;
                // Friction once per step, however many of the body's colliders rest on solids.
                float slow = Friction * Math.Abs(gravity.y * rb.gravityScale) * dt;
                rb.velocity.x = Math.Abs(rb.velocity.x) <= slow ? 0 : rb.velocity.x - Math.Sign(rb.velocity.x) * slow;
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = bodyOf[a], rb = bodyOf[b];
                    if ((ra == null && rb == null) || ra == rb || !Meet(a, b)) continue;
                    if (Overlap(a.Box, b.Box)) now.Add((a, b));
                }
            foreach (var p in now) Notify(p, contacts.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in contacts) if (!now.Contains(p)) Notify(p, "OnTriggerExit2D");
            contacts = now;
        }

        /// <summary>Pushes the body out of the solid; true when it rests on top of it.</summary>
        static bool Resolve(Rigidbody2D rb, Collider2D own, Collider2D solid)
        {
            var a = own.Box; var b = solid.Box;
            if (!Overlap(a, b)) return false;
            float px = a.h.x + b.h.x - Math.Abs(a.c.x - b.c.x), py = a.h.y + b.h.y - Math.Abs(a.c.y - b.c.y);
            var p = rb.transform.position;
            if (py <= px)
            {
                float sign = a.c.y >= b.c.y ? 1 : -1;
                rb.transform.position = new Vector3(p.x, p.y + sign * py, p.z);
                if (rb.velocity.y * sign < 0) rb.velocity.y = 0;
                return sign > 0;
            }
            float side = a.c.x >= b.c.x ? 1 : -1;
            rb.transform.position = new Vector3(p.x + side * px, p.y, p.z);
            if (rb.velocity.x * side < 0) rb.velocity.x = 0;
            return false;
        }

        /// <summary>Both sides hear it, on the collider's object and on its body's object.</summary>
        static void Notify((Collider2D a, Collider2D b) p, string message)
        {
            void To(Collider2D self, Collider2D other)
            {
                if (self.destroyed || other.destroyed) return;
                var targets = new List<GameObject> { self.gameObject };
                var body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
                foreach (var g in targets)
                    if (g.activeInHierarchy)
                        foreach (var c in g.components.ToList()) if (c is MonoBehaviour) World.Send(c, message, other);
            }
            To(p.a, p.b);
            To(p.b, p.a);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (ctr, h) = c.Box;
                float dx = Math.Max(Math.Abs(point.x - ctr.x) - h.x, 0), dy = Math.Max(Math.Abs(point.y - ctr.y) - h.y, 0);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        /// <summary>Queries start inside colliders: a ray from inside a box hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            var d = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (ctr, h) = c.Box;
                float tmin = 0, tmax = distance;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                    float lo = (axis == 0 ? ctr.x : ctr.y) - (axis == 0 ? h.x : h.y), hi = (axis == 0 ? ctr.x : ctr.y) + (axis == 0 ? h.x : h.y);
                    if (Math.Abs(dir) < 1e-8f) { if (o < lo || o > hi) hit = false; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    if (tmin > tmax) hit = false;
                }
                if (hit && tmin < best.distance)
                    best = new RaycastHit2D { collider = c, distance = tmin };
            }
            return best.collider == null ? default : best;
        }
    }
}
