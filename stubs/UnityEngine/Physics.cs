// Stand-in for the Unity engine (UnityEngine): LayerMask with the project's named layers, Bounds,
// 2D/3D box colliders, and Physics2D/Physics queries over the enabled colliders of active objects in
// the loaded scenes. A collider's box is its offset/size scaled by the transform's lossyScale around its
// position (rotation ignored). Hits at the same distance go to the lowest z (the nearest to the cameras).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Layer names and masks come from the fixed name table, where a null entry or an out-of-range
    /// layer reads as an empty name. Each query keeps only enabled colliders on active objects
    /// whose layer bit is set in the mask. It then tests the world box that the collider's bounds
    /// property returns, with a point test or the slab ray test, and keeps the closest hit.
    /// </summary>
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        static readonly string[] names = {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "BgObj", "UpObj",
        };

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { m_Mask = value }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] ?? "" : ""; }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
        }

        public Vector3 size { get { return extents * 2f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 point)
        {
            return Mathf.Abs(point.x - center.x) <= extents.x && Mathf.Abs(point.y - center.y) <= extents.y && Mathf.Abs(point.z - center.z) <= extents.z;
        }

        /// <summary>Slab test; distance 0 when the ray starts inside.</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            distance = 0f;
            Vector3 ro = ray.origin, rd = ray.direction, bmin = min, bmax = max;
            float[] os = { ro.x, ro.y, ro.z }, ds = { rd.x, rd.y, rd.z }, los = { bmin.x, bmin.y, bmin.z }, his = { bmax.x, bmax.y, bmax.z };
            for (int i = 0; i < 3; ++i)
            {
                float o = os[i], d = ds[i], lo = los[i], hi = his[i];
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        protected virtual Vector2 BoxSize { get { return Vector2.zero; } }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var p = transform.position;
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), new Vector3(BoxSize.x * s.x, BoxSize.y * s.y, 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        protected override Vector2 BoxSize { get { return size; } }
    }

    public class Collider : Behaviour
    {
        protected virtual Vector3 BoxCenter { get { return Vector3.zero; } }
        protected virtual Vector3 BoxSize { get { return Vector3.zero; } }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var c = BoxCenter;
                var size = BoxSize;
                return new Bounds(transform.position + new Vector3(c.x * s.x, c.y * s.y, c.z * s.z), new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        protected override Vector3 BoxCenter { get { return center; } }
        protected override Vector3 BoxSize { get { return size; } }
    }

    /// <summary>
    /// This struct has no implicit bool conversion, unlike Unity's RaycastHit2D, which converts to
    /// true on a hit. A miss here is the default struct, whose collider is null.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The enabled 2D colliders on active objects of the layers in the mask, nearest (lowest z) first.</summary>
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
                .OrderBy(c => c.transform.position.z);
        }

        static Bounds Flat(Bounds b) { return new Bounds(new Vector3(b.center.x, b.center.y, 0f), new Vector3(b.size.x, b.size.y, 0f)); }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var p = new Vector3(point.x, point.y, 0f);
            return Colliders(layerMask).FirstOrDefault(c => Flat(c.bounds).Contains(p));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(direction.x, direction.y, 0f));
            var best = new RaycastHit2D();
            foreach (var c in Colliders(layerMask))
            {
                float d;
                if (Flat(c.bounds).IntersectRay(ray, out d) && d <= distance && (best.collider == null || d < best.distance))
                {
                    var p = ray.GetPoint(d);
                    best = new RaycastHit2D { collider = c, distance = d, point = new Vector2(p.x, p.y) };
                }
            }
            return best;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// A ray that starts inside a collider's box hits it here at distance 0, because
        /// IntersectRay reports 0 for an origin inside the box. Unity's Physics.Raycast, by
        /// contrast, does not detect colliders that contain the ray's origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                float d;
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.bounds.IntersectRay(ray, out d) && d <= maxDistance && (hitInfo.collider == null || d < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return hitInfo.collider != null;
        }
    }
}
