// Stand-in for Unity's engine: 2D colliders, bodies and queries. No physics solver: a body moves by
// its velocity each fixed step, with no gravity and no collision response; a new overlap between
// colliders whose pair is not ignored is reported to both sides as OnCollisionEnter2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are axis-aligned boxes around the transform position. Every query and Step scans
    /// the enabled colliders in the scene. Cast keeps the hits inside the layer mask and orders
    /// them by entry distance. Step moves the bodies before testing each pair, and it keeps the
    /// pairs that touch so that only overlaps that have just begun are reported. A bare Collider2D
    /// has zero extent here, whereas each Unity collider has its own shape.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal Vector2 center => transform.position;

        internal virtual Vector2 half => new Vector2(0, 0);
    }

    /// <summary>
    /// A box of size scaled by lossyScale, centred on the transform.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 half => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
    }

    /// <summary>
    /// Mass 1: a force adds force * fixedDeltaTime to the velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new();
        private static readonly HashSet<(int, int)> ignoredLayers = new();
        private static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((a, b));
                ignored.Add((b, a));
            }
            else
            {
                ignored.Remove((a, b));
                ignored.Remove((b, a));
            }
        }

        public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignored.Contains((a, b));

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(Layers(layer1, layer2));
            else ignoredLayers.Remove(Layers(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains(Layers(layer1, layer2));

        private static (int, int) Layers(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        /// <summary>
        /// The angle argument is dropped, so the box stays axis-aligned, unlike Unity, which
        /// rotates the cast box by that angle.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, size * 0.5f, 0, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, size * 0.5f, 0, direction, distance, layerMask).ToArray();

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, new Vector2(0, 0), radius, direction, distance, layerMask).FirstOrDefault();

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, new Vector2(0, 0), radius, direction, distance, layerMask).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, new Vector2(0, 0), 0, direction, distance, layerMask).FirstOrDefault();

        /// <summary>
        /// Distance 0 is an overlap test at the origin; a distance sweeps the shape along the
        /// direction (a circle swept as its bounding box). Hits come nearest first.
        /// </summary>
        private static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 half, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<(float t, RaycastHit2D hit)>();
            Vector2 dir = direction.magnitude > 0 ? direction * (1 / direction.magnitude) : direction;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 d = origin - c.center, e = c.half + half;
                float t = 0, end = distance;
                if (distance <= 0)
                {
                    float dx = Math.Max(Math.Abs(d.x) - e.x, 0), dy = Math.Max(Math.Abs(d.y) - e.y, 0);
                    if (radius > 0 ? dx * dx + dy * dy >= radius * radius : Math.Abs(d.x) >= e.x || Math.Abs(d.y) >= e.y) continue;
                }
                else if (!Slab(d.x, dir.x, e.x + radius, ref t, ref end) || !Slab(d.y, dir.y, e.y + radius, ref t, ref end))
                {
                    continue;
                }
                hits.Add((t, new RaycastHit2D { collider = c, point = origin + dir * t }));
            }
            return hits.OrderBy(h => h.t).Select(h => h.hit);
        }

        private static bool Slab(float offset, float dir, float extent, ref float tMin, ref float tMax)
        {
            if (Math.Abs(dir) < 1e-9f) return Math.Abs(offset) < extent;
            float t1 = (-extent - offset) / dir, t2 = (extent - offset) / dir;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        private static IEnumerable<Collider2D> Colliders() =>
            Host.Components<Collider2D>().Where(c => c.enabled);

        /// <summary>
        /// One fixed step: bodies move, then new overlaps are reported.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Host.Components<Rigidbody2D>().ToList())
            {
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }

            List<Collider2D> colliders = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector2 d = a.center - b.center, e = a.half + b.half;
                    if (a.gameObject == b.gameObject || Math.Abs(d.x) >= e.x || Math.Abs(d.y) >= e.y
                        || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null
                        || GetIgnoreCollision(a, b) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Host.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Host.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            touching = now;
        }

        internal static void Clear()
        {
            ignored.Clear();
            ignoredLayers.Clear();
            touching.Clear();
        }
    }
}
