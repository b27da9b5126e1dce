// Stand-in for the Unity engine's physics queries and cameras. Each collider is a box around its
// object, aligned with the world axes: a BoxCollider its size, a CapsuleCollider its radius and
// height. Rays and OverlapSphere pass by triggers, as the engine's default mask passes the scripts'
// trigger volumes by, and a ray does not hit a collider it starts inside. Trigger messages are
// not computed here: the host hands them in.
// ScreenPointToRay is a plain mapping: the camera looks straight down, and a screen point (x, y)
// is the world point (x, z) one unit to a pixel.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract Vector3 half { get; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 half => size * 0.5f;
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override Vector3 half => new Vector3(radius, height / 2, radius);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Solid() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).Where(c => !c.isTrigger);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            var d = direction.normalized;
            foreach (var c in Solid())
            {
                // Slabs: the ray enters the box at the latest of its entries into the three axes.
                Vector3 p = c.transform.position, h = c.half;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    float lo = p[i] - h[i] - origin[i], hi = p[i] + h[i] - origin[i];
                    if (d[i] == 0)
                    {
                        if (lo > 0 || hi < 0) exit = -1;
                        continue;
                    }
                    float a = System.Math.Min(lo / d[i], hi / d[i]), b = System.Math.Max(lo / d[i], hi / d[i]);
                    if (a > enter) { enter = a; axis = i; }
                    exit = System.Math.Min(exit, b);
                }
                if (enter < 0 || enter >= exit || enter > hitInfo.distance) continue;
                var normal = new float[3];
                normal[axis] = d[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + d * enter, normal = new Vector3(normal[0], normal[1], normal[2]), distance = enter, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Solid().Where(c =>
        {
            Vector3 p = c.transform.position, h = c.half;
            var nearest = new Vector3(System.Math.Clamp(position.x, p.x - h.x, p.x + h.x),
                System.Math.Clamp(position.y, p.y - h.y, p.y + h.y), System.Math.Clamp(position.z, p.z - h.z, p.z + h.z));
            return Vector3.Distance(nearest, position) <= radius;
        }).ToArray();
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(new Vector3(position.x, transform.position.y, position.y), new Vector3(0, -1, 0));
    }
}
