// Stand-in for the Unity engine: Rect, Bounds, Ray, RaycastHit, Plane and LayerMask.
using System;

namespace UnityEngine
{
    /// <summary>A 2D rectangle.</summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }

        public float y { get; set; }

        public float width { get; set; }

        public float height { get; set; }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where setting xMin or yMin moves that edge and
        /// keeps the opposite edge in place, and setting xMax or yMax changes width or height.
        /// </summary>
        public float xMin => x;

        public float yMin => y;

        public float xMax => x + width;

        public float yMax => y + height;

        public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

        public bool Contains(Vector3 point) => Contains((Vector2)point);

        public static bool operator ==(Rect lhs, Rect rhs) => lhs.Equals(rhs);

        public static bool operator !=(Rect lhs, Rect rhs) => !lhs.Equals(rhs);

        public override bool Equals(object other) => other is Rect r && Equals(r);

        public bool Equals(Rect other) => x == other.x && y == other.y && width == other.width && height == other.height;

        public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);

        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
    }

    /// <summary>An axis-aligned box.</summary>
    [Serializable]
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }

        public Vector3 extents { get; set; }

        public Vector3 size
        {
            get => extents * 2f;
            set => extents = value * 0.5f;
        }

        public Vector3 min => center - extents;

        public Vector3 max => center + extents;

        /// <summary>Whether the ray hits the box (slab test).</summary>
        public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);

        /// <summary>Whether the ray hits the box, and how far along the ray it enters it (0 from inside).</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 mn = min, mx = max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1E-8f)
                {
                    if (o < mn[i] || o > mx[i])
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (mn[i] - o) / d, t2 = (mx[i] - o) / d;
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax)
                {
                    return false;
                }
            }

            distance = Math.Max(tmin, 0f);
            return tmax >= 0f;
        }

        public override string ToString() => $"Center: {center}, Extents: {extents}";
    }

    /// <summary>A ray: origin and normalized direction.</summary>
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    /// <summary>What a raycast hit: the point and the collider.</summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Collider collider { get; set; }
    }

    /// <summary>A plane: normal and distance from the origin.</summary>
    public struct Plane
    {
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        public Vector3 normal { get; }

        public float distance { get; }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(normal, point) + distance;
    }

    /// <summary>
    /// Layer names. The project's layer settings are not here: a name that is not one of the built-in layers gets the
    /// first free user layer (8..31) the first time it is asked for, and keeps it.
    /// </summary>
    public struct LayerMask
    {
        private static readonly string[] LayerNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
            null, null, null, null };

        /// <summary>
        /// Unity gives -1 for any name that the project's layer settings don't define. Here such a
        /// name takes the lowest free layer from 8 up and keeps it, so -1 comes only for an empty
        /// name or once layers 8..31 are all named.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            lock (LayerNames)
            {
                int free = -1;
                for (int i = 0; i < LayerNames.Length; i++)
                {
                    if (LayerNames[i] == layerName)
                    {
                        return i;
                    }

                    if (free < 0 && i >= 8 && LayerNames[i] == null)
                    {
                        free = i;
                    }
                }

                if (free < 0 || string.IsNullOrEmpty(layerName))
                {
                    return -1;
                }

                LayerNames[free] = layerName;
                return free;
            }
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? LayerNames[layer] ?? string.Empty : string.Empty;
    }
}
