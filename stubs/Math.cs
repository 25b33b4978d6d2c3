// Stand-in for the Unity engine: vectors, colours, quaternions, Bounds and Mathf.
// Rotations hand on to System.Numerics; Mathf.PerlinNoise is a real 2D gradient noise.
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2 : System.IEquatable<Vector2>
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public float sqrMagnitude => x * x + y * y;
        public static float Distance(Vector2 a, Vector2 b) => Mathf.Sqrt((a - b).sqrMagnitude);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public bool Equals(Vector2 other) => x == other.x && y == other.y;
        public override bool Equals(object other) => other is Vector2 v && Equals(v);
        public override int GetHashCode() => System.HashCode.Combine(x, y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x}, {y})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 N => new N.Vector3(x, y, z);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.N);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.N / d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        internal Quaternion(N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
        internal N.Quaternion N => new N.Quaternion(x, y, z, w);
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity turns about z, then x, then y: the same order as yaw, pitch and roll here.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(System.Numerics.Quaternion.CreateFromAxisAngle(System.Numerics.Vector3.Normalize(axis.N), angle * Mathf.Deg2Rad));
        public static Quaternion Inverse(Quaternion q) => new Quaternion(System.Numerics.Quaternion.Inverse(q.N));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.N * b.N);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(System.Numerics.Vector3.Transform(v.N, q.N));

        /// <summary>The angles of Euler that give this rotation, each in 0 to 360 degrees.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float sinX = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
                float ax = System.MathF.Asin(sinX), ay, az;
                if (System.MathF.Abs(sinX) < 0.99999f)
                {
                    ay = System.MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    az = System.MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                else
                {
                    ay = System.MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                    az = 0;
                }
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
            set { this = Euler(value.x, value.y, value.z); }
        }

        static float Degrees(float radians)
        {
            return (radians / Mathf.Deg2Rad % 360 + 360) % 360;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }

        /// <summary>The squared distance from point to the nearest point of the box, 0 inside it.</summary>
        public float SqrDistance(Vector3 point) =>
            System.Numerics.Vector3.Max(System.Numerics.Vector3.Abs(point.N - center.N) - extents.N, System.Numerics.Vector3.Zero).LengthSquared();
    }

    public static class Mathf
    {
        public const float PI = System.MathF.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180;
        public static float Sqrt(float f) => System.MathF.Sqrt(f);
        public static float Pow(float f, float p) => System.MathF.Pow(f, p);
        public static float Sin(float f) => System.MathF.Sin(f);
        public static float Cos(float f) => System.MathF.Cos(f);
        // A half goes to the even number, as Unity documents.
        public static int RoundToInt(float f) => (int)System.MathF.Round(f);
        public static int CeilToInt(float f) => (int)System.MathF.Ceiling(f);
        public static int Max(int a, int b) => System.Math.Max(a, b);
        public static int Min(int a, int b) => System.Math.Min(a, b);
        public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0;

        // A fixed shuffle of 0 to 255, doubled, so the same point always gives the same value.
        static readonly int[] permutation = MakePermutation();

        static int[] MakePermutation()
        {
            int[] p = new int[256];
            for (int i = 0; i < 256; i++) p[i] = i;
            new System.Random(256).Shuffle(p);
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(p, p));
        }

        /// <summary>Gradient noise on the plane, smooth and about 0 to 1; whole-number points give 0.5.</summary>
        public static float PerlinNoise(float x, float y)
        {
            float fx = System.MathF.Floor(x), fy = System.MathF.Floor(y);
            int cx = (int)fx & 255, cy = (int)fy & 255;
            x -= fx;
            y -= fy;
            float u = Fade(x), v = Fade(y);
            float bottom = Lerp(Gradient(permutation[permutation[cx] + cy], x, y), Gradient(permutation[permutation[cx + 1] + cy], x - 1, y), u);
            float top = Lerp(Gradient(permutation[permutation[cx] + cy + 1], x, y - 1), Gradient(permutation[permutation[cx + 1] + cy + 1], x - 1, y - 1), u);
            // The result is clamped to 0 to 1 here, while Unity's can fall slightly outside that
            // range. The values at a given point also differ from Unity's, since the permutation
            // is this stub's own shuffle.
            return Clamp01((Lerp(bottom, top, v) + 1) / 2);
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        // One of eight directions: the four diagonals and the four axes.
        static float Gradient(int hash, float x, float y) => (hash & 7) switch
        {
            0 => x + y, 1 => -x + y, 2 => x - y, 3 => -x - y,
            4 => x, 5 => -x, 6 => y, _ => -y,
        };
    }
}

namespace Unity.Mathematics
{
    // Stand-in for the Unity engine: Unity.Mathematics' quaternion, used where a Quaternion is wanted.
    public struct quaternion
    {
        UnityEngine.Quaternion value;
        public static quaternion identity => new quaternion { value = UnityEngine.Quaternion.identity };
        public static implicit operator UnityEngine.Quaternion(quaternion q) => q.value;
    }
}
