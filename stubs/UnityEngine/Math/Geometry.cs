// Stand-in for UnityEngine's Rect, Ray and Bounds (axis-aligned box).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public bool Equals(Rect o) => x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height);
        public override bool Equals(object o) => o is Rect r && Equals(r);
        public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
    }

    public struct Ray
    {
        Vector3 _dir;
        public Vector3 origin { get; set; }
        public Vector3 direction { get => _dir; set => _dir = value.normalized; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _dir = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + _dir * distance;
        public override string ToString() => string.Format("Origin: {0}, Dir: {1}", origin, _dir);
    }

    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, oa = o.min, ob = o.max;
            return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
        }
        // Slab test; distance is where the ray enters (negative when the origin is inside).
        public bool IntersectRay(Ray ray, out float distance)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction, a = min, b = max;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? a.x : i == 1 ? a.y : a.z, hi = i == 0 ? b.x : i == 1 ? b.y : b.z;
                if (Math.Abs(di) < 1e-12f) { if (oi < lo || oi > hi) { distance = 0; return false; } continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
            }
            distance = tmin;
            return tmax >= tmin && tmax >= 0;
        }

        public bool Equals(Bounds o) => center.Equals(o.center) && extents.Equals(o.extents);
        public override bool Equals(object o) => o is Bounds b && Equals(b);
        public override int GetHashCode() => center.GetHashCode() ^ (extents.GetHashCode() << 2);
        public override string ToString() => string.Format("Center: {0}, Extents: {1}", center, extents);
    }
}
