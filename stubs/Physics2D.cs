// Stands in for Unity's 2D physics: circle colliders, rigidbodies without gravity, contact messages,
// solid colliders pushed apart, and the OverlapCircle / Raycast queries, over a layer collision matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;

        /// <summary>
        /// Velocity changes at once, using the frame's scaled deltaTime for Force mode, while Unity
        /// gathers the force and applies it in its next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Every collider here is a circle, the Collider2D base included, while in Unity radius
        /// belongs only to CircleCollider2D.
        /// </summary>
        public float radius = 0.5f;
        public Vector2 offset;
        public bool isTrigger;
        public LayerMask excludeLayers;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => (Vector2)transform.position + (Vector2)Vector3.Scale(offset, transform.lossyScale);
        internal float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        internal bool Overlaps(Vector2 point, float r) => (Center - point).magnitude <= Radius + r;
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        // The object of the collider's rigidbody where it has one, as in Unity.
        public GameObject gameObject => collider.attachedRigidbody != null ? collider.attachedRigidbody.gameObject : collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private static readonly bool[,] ignored = new bool[32, 32];
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        /// <summary>
        /// Two colliders that both lack a rigidbody still touch, push apart and get messages here,
        /// while Unity needs a Rigidbody2D on at least one of them for any contact.
        /// </summary>
        private static bool Collide(Collider2D a, Collider2D b) =>
            a.gameObject != b.gameObject && (a.attachedRigidbody == null || a.attachedRigidbody != b.attachedRigidbody)
            && !ignored[a.gameObject.layer, b.gameObject.layer]
            && (a.excludeLayers & (1 << b.gameObject.layer)) == 0 && (b.excludeLayers & (1 << a.gameObject.layer)) == 0
            && a.Overlaps(b.Center, b.Radius);

        private static List<Collider2D> Colliders() => Engine.Live<Collider2D>().Where(c => c.enabled).ToList();

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * deltaTime);
                body.velocity /= 1f + body.drag * deltaTime;
            }
            foreach (Pathfinding.AIPath path in Engine.Live<Pathfinding.AIPath>())
            {
                path.Move(deltaTime);
            }
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Collide(colliders[i], colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!trigger)
                {
                    Separate(a, b);
                }
                // Solid contacts get only OnCollisionEnter2D here: no stay message while they last
                // and no exit message when they end, unlike Unity, which sends OnCollisionStay2D
                // and OnCollisionExit2D.
                if (!contacts.Contains((a, b)))
                {
                    Message(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                }
                else if (trigger)
                {
                    Message(a, b, "OnTriggerStay2D");
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Except(now))
            {
                if (a && b && (a.isTrigger || b.isTrigger))
                {
                    Message(a, b, "OnTriggerExit2D");
                }
            }
            contacts = now;
        }

        // Sent to both colliders' objects, and to the object of the rigidbody a child collider belongs to.
        private static void Message(Collider2D a, Collider2D b, string message)
        {
            bool collision = message.StartsWith("OnCollision");
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                Engine.SendToObject(self.gameObject, message, collision ? new Collision2D(other) : other);
                GameObject body = self.attachedRigidbody?.gameObject;
                if (body != null && body != self.gameObject)
                {
                    Engine.SendToObject(body, message, collision ? new Collision2D(other) : other);
                }
            }
        }

        // Solid colliders are pushed apart; one without a rigidbody does not move.
        private static void Separate(Collider2D a, Collider2D b)
        {
            Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
            Vector2 between = b.Center - a.Center;
            float depth = a.Radius + b.Radius - between.magnitude;
            Vector2 normal = between.magnitude > 1e-4f ? between.normalized : Vector2.up;
            float shareA = bodyA == null ? 0 : bodyB == null ? 1 : bodyB.mass / (bodyA.mass + bodyB.mass);
            if (bodyA != null)
            {
                bodyA.transform.position -= (Vector3)(normal * depth * shareA);
            }
            if (bodyB != null)
            {
                bodyB.transform.position += (Vector3)(normal * depth * (1 - shareA));
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(point, radius))
                .OrderBy(c => (c.Center - point).magnitude).ToArray();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            Collider2D nearest = null;
            float best = float.MaxValue;
            foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector2 toCenter = c.Center - origin;
                float along = toCenter.x * d.x + toCenter.y * d.y;
                float missSquared = toCenter.magnitude * toCenter.magnitude - along * along;
                float r = c.Radius;
                if (missSquared > r * r)
                {
                    continue;
                }
                float hit = Math.Max(0f, along - MathF.Sqrt(r * r - missSquared));
                if (hit <= distance && along + r >= 0 && hit < best)
                {
                    best = hit;
                    nearest = c;
                }
            }
            return new RaycastHit2D { collider = nearest };
        }
    }
}
