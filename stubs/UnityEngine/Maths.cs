// Stand-in du moteur Unity (voir README.md) : vecteurs, quaternions, couleurs et fonctions mathématiques.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;

        public static float Abs(float _f) { return Math.Abs(_f); }
        public static int Abs(int _i) { return Math.Abs(_i); }
        public static float Sin(float _f) { return (float)Math.Sin(_f); }
        public static float Cos(float _f) { return (float)Math.Cos(_f); }
        public static float Tan(float _f) { return (float)Math.Tan(_f); }
        public static float Asin(float _f) { return (float)Math.Asin(_f); }
        public static float Acos(float _f) { return (float)Math.Acos(_f); }
        public static float Atan2(float _y, float _x) { return (float)Math.Atan2(_y, _x); }
        public static float Sqrt(float _f) { return (float)Math.Sqrt(_f); }
        public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
        public static float Floor(float _f) { return (float)Math.Floor(_f); }
        public static float Round(float _f) { return (float)Math.Round(_f, MidpointRounding.ToEven); }
        public static int RoundToInt(float _f) { return (int)Math.Round(_f, MidpointRounding.ToEven); }
        public static int FloorToInt(float _f) { return (int)Math.Floor(_f); }
        public static int CeilToInt(float _f) { return (int)Math.Ceiling(_f); }
        public static float Sign(float _f) { return _f >= 0f ? 1f : -1f; }
        public static float Min(float _a, float _b) { return _a < _b ? _a : _b; }
        public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }
        public static int Min(int _a, int _b) { return _a < _b ? _a : _b; }
        public static int Max(int _a, int _b) { return _a > _b ? _a : _b; }
        public static float Clamp(float _v, float _min, float _max) { return _v < _min ? _min : (_v > _max ? _max : _v); }
        public static int Clamp(int _v, int _min, int _max) { return _v < _min ? _min : (_v > _max ? _max : _v); }
        public static float Clamp01(float _v) { return Clamp(_v, 0f, 1f); }
        public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
        public static float LerpUnclamped(float _a, float _b, float _t) { return _a + (_b - _a) * _t; }
        public static float InverseLerp(float _a, float _b, float _v) { return _a != _b ? Clamp01((_v - _a) / (_b - _a)) : 0f; }
        public static float Repeat(float _t, float _length) { return Clamp(_t - Floor(_t / _length) * _length, 0f, _length); }

        // Bruit lisse dans [0, 1] : interpolation de valeurs pseudo-aléatoires sur une grille
        public static float PerlinNoise(float _x, float _y)
        {
            // Unity's PerlinNoise is gradient noise, so for the same coordinates this value noise
            // returns different numbers than Unity does.
            int x0 = FloorToInt(_x), y0 = FloorToInt(_y);
            float fx = _x - x0, fy = _y - y0;
            float sx = fx * fx * (3f - 2f * fx), sy = fy * fy * (3f - 2f * fy);
            float a = LerpUnclamped(Hash(x0, y0), Hash(x0 + 1, y0), sx);
            float b = LerpUnclamped(Hash(x0, y0 + 1), Hash(x0 + 1, y0 + 1), sx);
            return LerpUnclamped(a, b, sy);
        }

        private static float Hash(int _x, int _y)
        {
            uint h = (uint)(_x * 374761393 + _y * 668265263);
            h = (h ^ (h >> 13)) * 1274126177u;
            return ((h ^ (h >> 16)) & 0xFFFF) / 65535f;
        }
    }

    public static class Random
    {
        private static System.Random s_random = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, so value lies in [0, 1); Unity's Random.value can also
        /// return 1.
        /// </summary>
        public static float value { get { return (float)s_random.NextDouble(); } }
        /// <summary>
        /// Built on value, this never returns _max, while Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float _min, float _max) { return _min + (_max - _min) * value; }
        public static int Range(int _min, int _max) { return _max > _min ? s_random.Next(_min, _max) : _min; }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                } while (v.sqrMagnitude > 1f);
                return v;
            }
        }

    }

    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y) { x = _x; y = _y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() { this = normalized; }

        public static float Dot(Vector2 _a, Vector2 _b) { return _a.x * _b.x + _a.y * _b.y; }
        public static float Distance(Vector2 _a, Vector2 _b) { return (_a - _b).magnitude; }

        public static float Angle(Vector2 _from, Vector2 _to)
        {
            float d = Mathf.Sqrt(_from.sqrMagnitude * _to.sqrMagnitude);
            return d < 1e-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(_from, _to) / d, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static float SignedAngle(Vector2 _from, Vector2 _to)
        {
            float sign = Mathf.Sign(_from.x * _to.y - _from.y * _to.x);
            return Angle(_from, _to) * sign;
        }

        public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
        public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
        public static Vector2 operator -(Vector2 _a) { return new Vector2(-_a.x, -_a.y); }
        public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
        public static Vector2 operator *(float _d, Vector2 _a) { return new Vector2(_a.x * _d, _a.y * _d); }
        public static Vector2 operator /(Vector2 _a, float _d) { return new Vector2(_a.x / _d, _a.y / _d); }
        public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }
        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
        public override bool Equals(object _o) { return _o is Vector2 v && x == v.x && y == v.y; }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
    }

    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
        public Vector3(float _x, float _y) { x = _x; y = _y; z = 0f; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() { this = normalized; }

        public static float Magnitude(Vector3 _v) { return _v.magnitude; }
        public static float SqrMagnitude(Vector3 _v) { return _v.sqrMagnitude; }
        public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
        public static Vector3 Cross(Vector3 _a, Vector3 _b) { return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x); }
        public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
        public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) { _t = Mathf.Clamp01(_t); return _a + (_b - _a) * _t; }
        public static Vector3 ClampMagnitude(Vector3 _v, float _max) { return _v.sqrMagnitude > _max * _max ? _v.normalized * _max : _v; }
        public static Vector3 Project(Vector3 _v, Vector3 _n) { float s = Dot(_n, _n); return s < 1e-15f ? zero : _n * (Dot(_v, _n) / s); }
        public static Vector3 ProjectOnPlane(Vector3 _v, Vector3 _n) { return _v - Project(_v, _n); }

        public static float Angle(Vector3 _from, Vector3 _to)
        {
            float d = Mathf.Sqrt(_from.sqrMagnitude * _to.sqrMagnitude);
            return d < 1e-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(_from, _to) / d, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public static float SignedAngle(Vector3 _from, Vector3 _to, Vector3 _axis)
        {
            return Angle(_from, _to) * Mathf.Sign(Dot(_axis, Cross(_from, _to)));
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator *(float _d, Vector3 _a) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
        public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }
        public override bool Equals(object _o) { return _o is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
    }

    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

    }

    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            Vector3 u = new Vector3(_q.x, _q.y, _q.z);
            Vector3 t = 2f * Vector3.Cross(u, _v);
            return _v + _q.w * t + Vector3.Cross(u, t);
        }

        public static bool operator ==(Quaternion _a, Quaternion _b) { return Dot(_a, _b) > 0.999999f; }
        public static bool operator !=(Quaternion _a, Quaternion _b) { return !(_a == _b); }
        public override bool Equals(object _o) { return _o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

        public static float Dot(Quaternion _a, Quaternion _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w; }
        public static Quaternion Inverse(Quaternion _q) { return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w); }

        public Quaternion normalized
        {
            get
            {
                float m = Mathf.Sqrt(Dot(this, this));
                return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
            }
        }

        public static Quaternion AngleAxis(float _angle, Vector3 _axis)
        {
            Vector3 n = _axis.normalized;
            float h = _angle * Mathf.Deg2Rad * 0.5f;
            float s = Mathf.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
        }

        // Ordre de Unity : Z, puis X, puis Y
        public static Quaternion Euler(float _x, float _y, float _z)
        {
            return AngleAxis(_y, Vector3.up) * AngleAxis(_x, Vector3.right) * AngleAxis(_z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 _e) { return Euler(_e.x, _e.y, _e.z); }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward;
                Vector3 u = this * Vector3.up;
                float ex = Mathf.Asin(Mathf.Clamp(-f.y, -1f, 1f)) * Mathf.Rad2Deg;
                float ey, ez;
                if (Mathf.Abs(f.y) < 0.9999f)
                {
                    ey = Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg;
                    Vector3 r = this * Vector3.right;
                    ez = Mathf.Atan2(r.y, u.y) * Mathf.Rad2Deg;
                }
                else
                {
                    ey = Mathf.Atan2(-u.x * Mathf.Sign(-f.y), -u.z * Mathf.Sign(-f.y)) * Mathf.Rad2Deg;
                    ez = 0f;
                }
                return new Vector3(Mathf.Repeat(ex, 360f), Mathf.Repeat(ey, 360f), Mathf.Repeat(ez, 360f));
            }
            set { this = Euler(value); }
        }

        public static Quaternion LookRotation(Vector3 _forward, Vector3 _up)
        {
            Vector3 f = _forward.normalized;
            // A zero forward vector gives identity silently here; Unity also logs a message in
            // that case.
            if (f.sqrMagnitude < 1e-10f)
                return identity;
            Vector3 r = Vector3.Cross(_up, f);
            if (r.sqrMagnitude < 1e-10f)
                r = Vector3.Cross(Mathf.Abs(f.z) < 0.99f ? Vector3.forward : Vector3.right, f);
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            Quaternion q;
            if (trace > 0f)
            {
                float s = Mathf.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            else if (r.x > u.y && r.x > f.z)
            {
                float s = Mathf.Sqrt(1f + r.x - u.y - f.z) * 2f;
                q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            else if (u.y > f.z)
            {
                float s = Mathf.Sqrt(1f + u.y - r.x - f.z) * 2f;
                q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            else
            {
                float s = Mathf.Sqrt(1f + f.z - r.x - u.y) * 2f;
                q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
            }
            return q.normalized;
        }

        public static Quaternion LookRotation(Vector3 _forward) { return LookRotation(_forward, Vector3.up); }

        public static Quaternion FromToRotation(Vector3 _from, Vector3 _to)
        {
            Vector3 axis = Vector3.Cross(_from, _to);
            float angle = Vector3.Angle(_from, _to);
            if (axis.sqrMagnitude < 1e-12f)
            {
                if (angle < 90f)
                    return identity;
                axis = Vector3.Cross(_from, Mathf.Abs(_from.normalized.y) < 0.99f ? Vector3.up : Vector3.right);
            }
            return AngleAxis(angle, axis);
        }
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
        public Color(float _r, float _g, float _b) { r = _r; g = _g; b = _b; a = 1f; }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }

        public static Color Lerp(Color _a, Color _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
        }

        public static Color operator *(Color _c, float _f) { return new Color(_c.r * _f, _c.g * _f, _c.b * _f, _c.a * _f); }
        /// <summary>
        /// Channels are compared exactly, while Unity's Color equality treats colours within a
        /// small epsilon of each other as equal.
        /// </summary>
        public static bool operator ==(Color _a, Color _b) { return _a.r == _b.r && _a.g == _b.g && _a.b == _b.b && _a.a == _b.a; }
        public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }
        public override bool Equals(object _o) { return _o is Color c && c == this; }
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
    }

    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }

    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 _center, Vector3 _size) { center = _center; extents = _size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction.normalized; }
    }

    /// <summary>
    /// Holds the three TRS inputs as they were passed, not the four-by-four grid of floats that
    /// Unity's Matrix4x4 stores.
    /// </summary>
    public struct Matrix4x4
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;

        public static Matrix4x4 TRS(Vector3 _pos, Quaternion _rot, Vector3 _scale)
        {
            return new Matrix4x4 { position = _pos, rotation = _rot, scale = _scale };
        }
    }
}
