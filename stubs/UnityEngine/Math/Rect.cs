// Stand-in for UnityEngine's Rect and Bounds (engine not available here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        float _x, _y, _w, _h;

        public Rect(float x, float y, float width, float height) { _x = x; _y = y; _w = width; _h = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
        public Rect(Rect source) : this(source._x, source._y, source._w, source._h) { }

        public float width { get => _w; set => _w = value; }
        public float height { get => _h; set => _h = value; }
        public Vector2 size { get => new Vector2(_w, _h); set { _w = value.x; _h = value.y; } }
        public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        /// <summary>
        /// With a negative width this gives the smaller edge; Unity's xMin returns the stored x,
        /// and its xMax returns x plus width.
        /// </summary>
        public float xMin { get => Math.Min(_x, _x + _w); set { float m = xMax; _x = value; _w = m - value; } }
        public float yMin { get => Math.Min(_y, _y + _h); set { float m = yMax; _y = value; _h = m - value; } }
        public float xMax { get => Math.Max(_x, _x + _w); set => _w = value - _x; }
        public float yMax { get => Math.Max(_y, _y + _h); set => _h = value - _y; }

        public static bool operator ==(Rect a, Rect b) => a._x == b._x && a._y == b._y && a._w == b._w && a._h == b._h;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public bool Equals(Rect o) => this == o;
        public override bool Equals(object o) => o is Rect r && this == r;
        public override int GetHashCode() => HashCode.Combine(_x, _y, _w, _h);
        public override string ToString() => $"(x:{_x:F2}, y:{_y:F2}, width:{_w:F2}, height:{_h:F2})";
    }

    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 _center, _extents;

        public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }

        public Vector3 min { get => _center - _extents; set => SetMinMax(value, max); }
        public Vector3 max { get => _center + _extents; set => SetMinMax(min, value); }

        public void SetMinMax(Vector3 mn, Vector3 mx) { _extents = (mx - mn) * 0.5f; _center = mn + _extents; }

        public static bool operator ==(Bounds a, Bounds b) => a._center == b._center && a._extents == b._extents;
        public static bool operator !=(Bounds a, Bounds b) => !(a == b);
        public bool Equals(Bounds o) => this == o;
        public override bool Equals(object o) => o is Bounds b && this == b;
        public override int GetHashCode() => HashCode.Combine(_center, _extents);
        public override string ToString() => $"Center: {_center}, Extents: {_extents}";
    }
}
