/*
 * Stand-in for the Unity engine's 2D physics (UnityEngine.Rigidbody2D, Collider2D, BoxCollider2D,
 * CircleCollider2D, PolygonCollider2D, HingeJoint2D, Physics2D, RaycastHit2D, LayerMask) as
 * geometry only: no gravity and no collision response. Queries look at the enabled colliders of
 * active objects in world space; a body that is not kinematic moves by its velocity each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float gravityScale = 1;
        public bool isKinematic;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // The velocity changes at once here, with Force scaled by the frame's deltaTime; Unity
            // applies an added force at the next physics step.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }
    }

    /// <summary>
    /// Applies no constraint here; Unity's HingeJoint2D holds its body to an anchor point and lets
    /// it turn about it.
    /// </summary>
    public class HingeJoint2D : Behaviour
    {
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>The outline in world space, or null for a circle.</summary>
        internal abstract Vector2[] WorldPolygon();

        internal virtual float Distance(Vector2 p, out Vector2 closest)
        {
            Vector2[] poly = WorldPolygon();
            closest = p;
            if (poly.Length == 0) return float.MaxValue;
            if (poly.Length > 2 && Inside(poly, p)) return 0;
            float best = float.MaxValue;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i], b = poly[(i + 1) % poly.Length];
                Vector2 ab = b - a;
                float len = Vector2.Dot(ab, ab);
                float t = len > 0 ? Math.Max(0, Math.Min(1, Vector2.Dot(p - a, ab) / len)) : 0;
                Vector2 q = a + ab * t;
                float d = Vector2.Distance(p, q);
                if (d < best) { best = d; closest = q; }
            }
            return best;
        }

        static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        protected Vector2[] ToWorld(IEnumerable<Vector2> local)
        {
            return local.Select(v => (Vector2)transform.TransformPoint(v)).ToArray();
        }

        public Bounds bounds
        {
            get
            {
                Vector2[] poly = WorldPolygon();
                Vector2 min = new Vector2(poly.Min(v => v.x), poly.Min(v => v.y));
                Vector2 max = new Vector2(poly.Max(v => v.x), poly.Max(v => v.y));
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2[] WorldPolygon()
        {
            float x = size.x / 2, y = size.y / 2;
            return ToWorld(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2[] WorldPolygon()
        {
            return ToWorld(Enumerable.Range(0, 16).Select(i => new Vector2((float)Math.Cos(i * Math.PI / 8), (float)Math.Sin(i * Math.PI / 8)) * radius));
        }

        internal override float Distance(Vector2 p, out Vector2 closest)
        {
            Vector2 c = transform.position;
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            float d = Vector2.Distance(p, c);
            closest = d <= r ? p : c + (p - c).normalized * r;
            return Math.Max(0, d - r);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        /// <summary>
        /// The index is ignored and the collider keeps a single path; Unity's SetPath replaces the
        /// path at that index.
        /// </summary>
        public void SetPath(int index, Vector2[] points) { this.points = points; }

        internal override Vector2[] WorldPolygon() { return ToWorld(points); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PlayObjects" };

        public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.Find(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>
        /// A mask of -1 includes the Ignore Raycast layer; Unity's default mask,
        /// DefaultRaycastLayers, leaves that layer out.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            Vector2 closest;
            return Colliders(layerMask).Where(c => c.Distance(point, out closest) <= radius).ToArray();
        }

        /// <summary>
        /// Sweeps a circle from origin along direction; each collider it meets is hit once, at the
        /// first touch, and the hits come ordered by distance. A negative distance sweeps backwards.
        /// </summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            if (distance < 0)
            {
                direction = -direction;
                distance = -distance;
            }
            direction = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(-1))
            {
                float t = 0;
                while (t <= distance)
                {
                    Vector2 closest;
                    float d = c.Distance(origin + direction * t, out closest);
                    if (d <= radius + 1e-4f)
                    {
                        hits.Add(new RaycastHit2D { collider = c, point = closest, distance = t });
                        break;
                    }
                    if (direction == Vector2.zero) break;
                    t += Math.Max(d - radius, 1e-3f);
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return CircleCastAll(origin, 0, direction, distance);
        }
    }
}
