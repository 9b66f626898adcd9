// Stand-in for the Unity engine (UnityEngine), not the engine itself: sphere colliders, ray and
// sphere casts, trigger messages and the perspective camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(ray, 0f, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest collider on the mask's layers that a sphere moved along the ray meets within
        /// the distance; colliders it starts inside are not seen.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (SphereCollider sphere in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 m = ray.origin - sphere.transform.position;
                // The collider's radius is used unscaled; Unity scales a SphereCollider's radius
                // by the largest absolute component of its transform's lossy scale.
                float reach = sphere.radius + radius;
                float b = Vector3.Dot(m, ray.direction);
                float c = m.sqrMagnitude - reach * reach;
                if (c < 0f || b * b - c < 0f)
                {
                    continue;
                }
                float t = -b - Mathf.Sqrt(b * b - c);
                if (t >= 0f && t <= maxDistance && t < hitInfo.distance)
                {
                    Vector3 normal = (m + ray.direction * t).normalized;
                    hitInfo = new RaycastHit { collider = sphere, distance = t, normal = normal, point = sphere.transform.position + normal * sphere.radius };
                }
            }
            return hitInfo.collider != null;
        }

        private static List<SphereCollider> Colliders()
        {
            return Engine.All().OfType<SphereCollider>().ToList();
        }

        /// <summary>
        /// After each physics step: a trigger that begins to overlap another collider sends
        /// OnTriggerEnter to the scripts of both objects, once per overlap.
        /// </summary>
        internal static void Step()
        {
            var now = new HashSet<(Collider, Collider)>();
            List<SphereCollider> colliders = Colliders();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            // Only OnTriggerEnter is sent and no Rigidbody is needed; Unity also
                            // sends OnTriggerStay and OnTriggerExit, and reports trigger contacts
                            // only when one of the pair has a Rigidbody.
                            Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
                            Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
                        }
                    }
                }
            }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.All().OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var direction = new Vector3((2f * pos.x / Screen.width - 1f) * tan * Screen.width / Screen.height, (2f * pos.y / Screen.height - 1f) * tan, 1f);
            // The ray starts at the camera's position; Unity's ray starts on the camera's near
            // clip plane.
            return new Ray(transform.position, transform.rotation * direction);
        }
    }
}
