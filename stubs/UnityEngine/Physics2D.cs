// Stand-in for the Unity engine, not Unity: bodies, circle colliders, triggers and raycasts in 2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Mass 1: a frame turns the force into velocity, and the velocity moves the body
    public class Rigidbody2D : Component
    {
        public const float Gravity = 9.81f;

        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 _force;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force)
        {
            _force += force;
        }
    }

    // A circle of radius around its object's position
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        private static readonly List<string> _names = new List<string> { "Default" };

        // Each name gets its own layer number
        public static int NameToLayer(string layerName)
        {
            if (!_names.Contains(layerName))
            {
                _names.Add(layerName);
            }
            return _names.IndexOf(layerName);
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> _ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            _ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        // The nearest enabled collider on a masked layer that the segment crosses
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 unit = direction.normalized;
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D collider in Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 toCentre = (Vector2)collider.transform.position - origin;
                float along = Math.Clamp(toCentre.x * unit.x + toCentre.y * unit.y, 0, distance);
                float miss = (toCentre - unit * along).magnitude;
                float entry = along - MathF.Sqrt(Math.Max(0, collider.radius * collider.radius - miss * miss));
                if (miss <= collider.radius && entry < nearest)
                {
                    nearest = entry;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                body.velocity += (body._force + new Vector2(0, -Rigidbody2D.Gravity * body.gravityScale)) * deltaTime;
                body._force = Vector2.zero;
                body.position += body.velocity * deltaTime;
            }
            var colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
            var overlapping = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Meet(colliders[i], colliders[j]))
                    {
                        overlapping.Add((colliders[i], colliders[j]));
                    }
                }
            }
            Engine.Touch(overlapping);
        }

        // At least one is a trigger and one has a body, their layers meet, neither is the other's own part, and the circles overlap
        private static bool Meet(Collider2D a, Collider2D b)
        {
            int layerA = a.gameObject.layer, layerB = b.gameObject.layer;
            return (a.isTrigger || b.isTrigger) && (HasBody(a.transform) || HasBody(b.transform))
                && !_ignored.Contains((Math.Min(layerA, layerB), Math.Max(layerA, layerB)))
                && !Within(a.transform, b.transform) && !Within(b.transform, a.transform)
                && ((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude < a.radius + b.radius;
        }

        // A collider moves with the body on its object or the nearest parent
        private static bool HasBody(Transform part) => Lineage(part).Any(p => p.gameObject.GetComponent<Rigidbody2D>() != null);

        private static bool Within(Transform part, Transform owner) => Lineage(part).Any(p => ReferenceEquals(p, owner));

        // The part, then its parents up to the root
        private static IEnumerable<Transform> Lineage(Transform part)
        {
            for (; part is not null; part = part._parent)
            {
                yield return part;
            }
        }
    }
}
