// Stand-in for the game engine's math types: vectors, quaternions (Euler order Z, X, Y as the
// engine's), colours, rectangles, rays, bounds, layer masks, Mathf and Random.
using System;

namespace UnityEngine {

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
    public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    // Equal when nearer than 1e-5, as the engine compares vectors.
    public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944e-11f; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
    public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
    public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
    public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                              a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                              a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                              a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

    // A zero or unnormalised quaternion (as `new Quaternion(0,0,0,0)`) becomes a rotation.
    internal Quaternion Unit() {
        float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
        return n < 1e-6f ? identity : new Quaternion(x / n, y / n, z / n, w / n);
    }

    public static Quaternion Euler(float x, float y, float z) {
        return Axis(new Quaternion(0f, 1f, 0f, 0f), y) * Axis(new Quaternion(1f, 0f, 0f, 0f), x) * Axis(new Quaternion(0f, 0f, 1f, 0f), z);
    }

    public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

    static Quaternion Axis(Quaternion a, float deg) {
        double h = deg * Math.PI / 360.0;
        float s = (float)Math.Sin(h);
        return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
    }

    public Vector3 eulerAngles {
        get {
            float m02 = 2f * (x * z + w * y), m22 = 1f - 2f * (x * x + y * y), m12 = 2f * (y * z - w * x);
            float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
            float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - w * y);
            double ex = Math.Asin(Math.Clamp(-m12, -1f, 1f)), ey = Math.Atan2(-m20, m00), ez = 0;
            if (Math.Abs(m12) < 0.99999f) {
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            }
            return new Vector3(Deg(ex), Deg(ey), Deg(ez));
        }
    }

    static float Deg(double r) {
        float d = (float)(r * 180.0 / Math.PI) % 360f;
        return d < 0f ? d + 360f : d;
    }
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1f) { }
    public static Color white { get { return new Color(1f, 1f, 1f); } }
    public static Color black { get { return new Color(0f, 0f, 0f); } }
    public static Color green { get { return new Color(0f, 1f, 0f); } }
    public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }
}

public struct Rect {
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    public Vector3 GetPoint(float d) { return origin + direction * d; }
}

public struct RaycastHit {
    public Vector3 point;
    public float distance;
    public Collider collider;
    /// <summary>
    /// This stub always gives the collider's transform. Unity gives the attached Rigidbody's
    /// transform when the collider has one.
    /// </summary>
    public Transform transform { get { return collider == null ? null : collider.transform; } }
}

public struct Bounds {
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
}

public struct LayerMask {
    public int value;
    public static implicit operator int(LayerMask m) { return m.value; }
    public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
}

public static class Mathf {
    public const float Infinity = float.PositiveInfinity;
    public static float Abs(float f) { return Math.Abs(f); }
    public static int Abs(int i) { return Math.Abs(i); }
    public static int Min(int a, int b) { return Math.Min(a, b); }
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static float Floor(float f) { return (float)Math.Floor(f); }
    public static float Ceil(float f) { return (float)Math.Ceiling(f); }
    public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
}

public static class Random {
    public static int Range(int min, int max) { return max <= min ? min : System.Random.Shared.Next(min, max); }
}
}
