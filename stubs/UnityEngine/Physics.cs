// Stand-in for Unity's physics (UnityEngine): no simulation; the queries test colliders by their world bounds; rigidbodies and colliders hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        // The queries test the enabled colliders of active objects by their world bounds (a box, sphere, capsule or mesh as
        // its bounding box), keep those on the mask's layers and return hits nearest first. The calls here use the global
        // trigger setting, which in Unity hits triggers by default, so triggers are found too.

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = new RaycastHit[1];
            bool hit = Cast(origin, 0f, direction, hits, maxDistance, layerMask) > 0;
            hitInfo = hits[0];
            return hit;
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask) =>
            Cast(ray.origin, 0f, ray.direction, results, maxDistance, layerMask);

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask) =>
            Cast(origin, radius, direction, results, maxDistance, layerMask);

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            Collider[] found = Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius)
                .OrderBy(c => c.bounds.SqrDistance(position)).Take(results.Length).ToArray();
            found.CopyTo(results, 0);
            return found.Length;
        }

        private static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        // A ray (radius 0) or a sphere swept along the direction, against each box grown by the radius. A ray that starts
        // inside a collider does not hit it; a sphere that overlaps one at the start hits it at distance 0, as in Unity.
        private static int Cast(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                Vector3 min = b.min - Vector3.one * radius, max = b.max + Vector3.one * radius;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-6f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1f;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    if (Mathf.Min(t1, t2) > near)
                    {
                        near = Mathf.Min(t1, t2);
                        axis = i;
                    }
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (far < 0f || near > far || near > maxDistance) continue;
                if (near < 0f && radius <= 0f) continue;
                var normal = new Vector3();
                normal[axis] = -Mathf.Sign(dir[axis]);
                hits.Add(near < 0f
                    ? new RaycastHit { distance = 0f, point = Vector3.zero, normal = -dir, collider = c }
                    : new RaycastHit { distance = near, point = origin + dir * near, normal = normal, collider = c });
            }
            RaycastHit[] nearest = hits.OrderBy(h => h.distance).Take(results.Length).ToArray();
            nearest.CopyTo(results, 0);
            return nearest.Length;
        }
    }

    public struct Ray
    {
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get => m_Direction;
            set => m_Direction = value.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collision
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal Bounds WorldBounds(Vector3 localCenter, Vector3 localSize) => WorldBounds(transform, localCenter, localSize);

        // World bounds of a local box: its center moved into the world, its size scaled by the object's scale.
        internal static Bounds WorldBounds(Transform transform, Vector3 localCenter, Vector3 localSize)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 size = Vector3.Scale(localSize, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            return new Bounds(transform.TransformPoint(localCenter), size);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds => WorldBounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds => WorldBounds(center, Vector3.one * (radius * 2f));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        public override Bounds bounds
        {
            get
            {
                float d = radius * 2f, h = Mathf.Max(height, d);
                return WorldBounds(center, direction == 0 ? new Vector3(h, d, d) : direction == 1 ? new Vector3(d, h, d) : new Vector3(d, d, h));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        public override Bounds bounds => sharedMesh != null ? WorldBounds(sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds;
    }

    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers; the other slots are named through Host (SetLayerName).
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        internal static void SetLayerName(int layer, string layerName) => s_Names[layer] = layerName ?? "";

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_Names, layerName);
        }
    }
}
