// A plain stand-in for the Unity engine, not the engine: bodies that slide to a stop, sphere
// colliders with enter/stay/exit messages, and raycasts. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// Sets the transform at once, while Unity's MovePosition moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }
    }

    /// <summary>
    /// Its centre is its object's world position.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Floor friction, in units per second squared.
        /// </summary>
        const float friction = 6f;
        internal static HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();

        /// <summary>
        /// The nearest solid collider on a layer of the mask, leaving out triggers and any collider
        /// that holds the origin.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction / direction.magnitude;
            // Triggers are always skipped here and only sphere colliders are tested, while Unity's
            // Raycast by default also hits triggers.
            foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>().Where(c => !c.isTrigger && (layerMask >> c.gameObject.layer & 1) == 1))
            {
                Vector3 oc = origin - c.transform.position;
                float b = Vector3.Dot(oc, d);
                float disc = b * b - Vector3.Dot(oc, oc) + c.radius * c.radius;
                if (oc.magnitude <= c.radius || disc < 0)
                {
                    continue;
                }
                float t = -b - (float)Math.Sqrt(disc);
                if (t >= 0 && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Moves the bodies, then sends the messages of every pair that overlaps, began or ended.
        /// </summary>
        internal static void Step(float dt)
        {
            // Bodies only slide and slow by a fixed friction, with no gravity, unlike a Unity
            // Rigidbody, which falls unless useGravity is off.
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * dt;
                float speed = body.velocity.magnitude;
                body.velocity = speed > friction * dt ? body.velocity * ((speed - friction * dt) / speed) : Vector3.zero;
            }
            SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            List<(SphereCollider, SphereCollider)> now = new List<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if ((ra || rb) && !ReferenceEquals(ra, rb) && !(a.isTrigger && b.isTrigger)
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((SphereCollider, SphereCollider) pair in now)
            {
                Send(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            }
            foreach ((SphereCollider, SphereCollider) pair in contacts.Except(now).Where(p => p.Item1 && p.Item2))
            {
                Send(pair, "Exit");
            }
            contacts = new HashSet<(SphereCollider, SphereCollider)>(now);
        }

        static void Send((SphereCollider a, SphereCollider b) pair, string stage)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                pair.a.gameObject.Send("OnTrigger" + stage, pair.b);
                pair.b.gameObject.Send("OnTrigger" + stage, pair.a);
            }
            else
            {
                pair.a.gameObject.Send("OnCollision" + stage, new Collision { collider = pair.b });
                pair.b.gameObject.Send("OnCollision" + stage, new Collision { collider = pair.a });
            }
        }
    }
}
