// Stand-in for the Unity engine (not available here): value types and math helpers, with only the
// members that the game's scripts and its host call.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * System.Math.Clamp(t, 0, 1);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static Vector2 operator *(float d, Vector2 a) => a * d;
    }

    /// <summary>
    /// Holds a rotation as its Euler angles, which is all the scripts read of it.
    /// </summary>
    public struct Quaternion
    {
        Vector3 angles;

        /// <summary>
        /// In Unity a default Quaternion is all zeros and not the identity; in this stub both are
        /// zero angles, so a Transform's unset rotation already acts as identity.
        /// </summary>
        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angles = new Vector3(x, y, z) };

        // Each angle in 0..360, as Unity reports it.
        public Vector3 eulerAngles => new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public static float Cos(float f) => (float)System.Math.Cos(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }
}
