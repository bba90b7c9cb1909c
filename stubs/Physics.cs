// Stand-in for the Unity engine (not the engine itself): plain box physics, rays and the top-down camera.
// Boxes are the transform's localScale around its position, rotation ignored.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        // Mass is 1, so an impulse adds the force to the velocity.
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public class BoxCollider : Component
    {
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Returns the first Camera found whatever its tag, where Unity's Camera.main looks for an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        // Top-down: a screen point (x, y) names the ground point (camera x + x, camera z + y).
        public Ray ScreenPointToRay(Vector3 screenPoint) => new Ray { origin = transform.position + new Vector3(screenPoint.x, 0, screenPoint.y), direction = Vector3.up * -1 };
    }

    public static class Physics
    {
        const float Gravity = 9.81f, Skin = 0.001f;
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>(), touchingBefore = new HashSet<(GameObject, GameObject)>();

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            N.Vector3 origin = ray.origin, direction = ray.direction;
            foreach (GameObject g in Colliders())
            {
                var (min, max) = Box(g);
                // Starting near at 0 makes a box that holds the ray's origin count as hit with its
                // point at the origin; Unity's raycasts skip colliders the ray starts inside.
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    if (direction[i] == 0)
                    {
                        far = origin[i] < min[i] || origin[i] > max[i] ? -1 : far;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    hits.Add(new RaycastHit { transform = g.transform, point = origin + direction * near });
                }
            }
            return hits.ToArray();
        }

        internal static void Step(float deltaTime)
        {
            (touchingBefore, touching) = (touching, touchingBefore);
            touching.Clear();
            List<GameObject> colliders = Colliders();
            foreach (GameObject body in Engine.objects.ToArray())
            {
                Rigidbody rb = body.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic || !body.activeSelf)
                {
                    continue;
                }
                // Every non-kinematic body falls, as Rigidbody.useGravity has no counterpart here.
                rb.velocity = rb.velocity + Vector3.up * (-Gravity * deltaTime);
                N.Vector3 move = rb.velocity * deltaTime;
                var from = Box(body);
                GameObject hit = null;
                float first = 1;
                foreach (GameObject other in colliders)
                {
                    var box = Box(other);
                    if (other == body || Overlaps(from, box) || !Overlaps((from.min + move, from.max + move), box))
                    {
                        continue;
                    }
                    float entry = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        entry = move[i] == 0 ? entry : Math.Max(entry, ((move[i] > 0 ? box.min[i] - from.max[i] : box.max[i] - from.min[i]) / move[i]));
                    }
                    if (hit == null || entry < first)
                    {
                        hit = other;
                        first = entry;
                    }
                }
                body.transform.position = body.transform.position + (Vector3)(move * first);
                if (hit == null)
                {
                    continue;
                }
                Vector3 relative = rb.velocity - (hit.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero);
                // A contact stops the moving body dead and leaves the other body untouched, where
                // Unity's solver would push a non-kinematic partner.
                rb.velocity = Vector3.zero;
                touching.Add((body, hit));
                if (!touchingBefore.Contains((body, hit)))
                {
                    var (a, b) = (Box(body), Box(hit));
                    var contacts = new[] { new ContactPoint { point = (N.Vector3.Max(a.min, b.min) + N.Vector3.Min(a.max, b.max)) / 2 } };
                    Collide(body, hit, contacts, relative);
                    Collide(hit, body, contacts, relative);
                }
            }
        }

        static void Collide(GameObject g, GameObject other, ContactPoint[] contacts, Vector3 relative)
        {
            foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send("OnCollisionEnter", new Collision { gameObject = other, contacts = contacts, relativeVelocity = relative });
            }
        }

        static List<GameObject> Colliders() => Engine.objects.FindAll(g => g.activeSelf && g.GetComponent<BoxCollider>() != null);

        static (N.Vector3 min, N.Vector3 max) Box(GameObject g)
        {
            N.Vector3 center = g.transform.position, half = g.transform.localScale * 0.5f;
            return (center - half, center + half);
        }

        static bool Overlaps((N.Vector3 min, N.Vector3 max) a, (N.Vector3 min, N.Vector3 max) b)
        {
            N.Vector3 overlap = N.Vector3.Min(a.max, b.max) - N.Vector3.Max(a.min, b.min);
            return overlap.X > Skin && overlap.Y > Skin && overlap.Z > Skin;
        }
    }
}
