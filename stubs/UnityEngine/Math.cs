// Stand-in for the Unity engine (not rebuilt): the value types of its API that src uses.
using System;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public float sqrMagnitude { get { return x * x + y * y; } }
    public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
    // A zero vector stays zero, as in Unity.
    public Vector2 normalized { get { return magnitude > 0 ? this / magnitude : this; } }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator *(float d, Vector2 a) { return a * d; }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    /// <summary>
    /// Unlike Unity, whose == also holds for vectors that differ only by a tiny rounding error,
    /// this compares exactly.
    /// </summary>
    public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
    public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
    public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
  }

  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y) : this(x, y, 0) {}
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

    public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
  }

  public struct Quaternion {
    /// <summary>
    /// Unity's identity is the quaternion (0, 0, 0, 1); this struct has no components at all.
    /// </summary>
    public static Quaternion identity { get { return new Quaternion(); } }
  }

  public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color red { get { return new Color(1, 0, 0, 1); } }
    public static Color black { get { return new Color(0, 0, 0, 1); } }

    /// <summary>
    /// Unity prints each component with three decimals; this prints the shortest form, so red gives
    /// RGBA(1, 0, 0, 1).
    /// </summary>
    public override string ToString() { return FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})"); }
  }

  /// <summary>
  /// A screen rectangle in GUI coordinates: origin at the top left, y growing downward.
  /// </summary>
  public struct Rect {
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) {
      this.x = x; this.y = y; this.width = width; this.height = height;
    }

    public bool Contains(Vector2 point) {
      return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }
  }

  public static class Mathf {
    public const float PI = (float)Math.PI;

    public static float Min(float a, float b) { return Math.Min(a, b); }
    public static float Cos(float f) { return (float)Math.Cos(f); }
    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Acos(float f) { return (float)Math.Acos(f); }
    public static float Round(float f) { return (float)Math.Round(f); }
  }
}
