// Engine stand-in (not the engine): the vector and number helpers the scripts call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        /// <summary>The angle in degrees between two directions, 0 to 180.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            var d = from.magnitude * to.magnitude;
            if (d < 1e-6f) return 0;
            var cos = (from.x * to.x + from.y * to.y + from.z * to.z) / d;
            return MathF.Acos(Math.Clamp(cos, -1f, 1f)) * 180f / MathF.PI;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        /// <summary>
        /// Unity prints all three components, but this prints only x and y, rounded to two places;
        /// adding 0f turns a rounded -0 into 0.
        /// </summary>
        public override string ToString() => $"({MathF.Round(x, 2) + 0f}, {MathF.Round(y, 2) + 0f})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class RectTransformUtility
    {
        /// <summary>Takes the point as it is: the stand-in has no projection.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector3 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            return true;
        }
    }
}
