// Stand-in for Unity's physics queries: axis-aligned box colliders sized by |lossyScale|,
// OverlapBox, and BoxCast swept against the colliders of a layer mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min { get { return transform.TransformPoint(center) - extents; } }
        internal Vector3 max { get { return transform.TransformPoint(center) + extents; } }
        Vector3 extents
        {
            get { Vector3 s = transform.lossyScale; return Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) / 2; }
        }
    }

    public static class Physics
    {
        static IEnumerable<BoxCollider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<BoxCollider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>
        /// Orientation is ignored and colliders are axis-aligned here, unlike Unity, which rotates
        /// both boxes.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            return Colliders(~0).Where(c => Sweep(c, center, halfExtents, Vector3.zero, 0)).ToArray();
        }

        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask)
        {
            // Unlike Unity's BoxCast, a collider that the box already overlaps at the start counts
            // as a hit here.
            return Colliders(layerMask).Any(c => Sweep(c, center, halfExtents, direction.normalized, maxDistance));
        }

        /// <summary>Whether the box moved from center along direction for up to distance meets the collider.</summary>
        static bool Sweep(BoxCollider c, Vector3 center, Vector3 half, Vector3 direction, float distance)
        {
            float from = 0, to = distance;
            Vector3 min = c.min - half, max = c.max + half;
            float[] o = { center.x, center.y, center.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                from = Math.Max(from, Math.Min(t1, t2));
                to = Math.Min(to, Math.Max(t1, t2));
            }
            return from <= to;
        }
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new layer here, where Unity returns -1.
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }
    }
}
