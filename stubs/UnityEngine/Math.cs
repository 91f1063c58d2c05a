// Stand-in for the Unity 4 engine, not the engine: the vector, rotation, colour and maths types
// with only the members that the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float pfX, float pfY) { x = pfX; y = pfY; }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator *(Vector2 pv2Vector, float pfScale) { return new Vector2(pv2Vector.x * pfScale, pv2Vector.y * pfScale); }
        public static implicit operator Vector3(Vector2 pv2Vector) { return new Vector3(pv2Vector.x, pv2Vector.y, 0f); }
        public static implicit operator Vector2(Vector3 pv3Vector) { return new Vector2(pv3Vector.x, pv3Vector.y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float pfX, float pfY, float pfZ) { x = pfX; y = pfY; z = pfZ; }

        public static Vector3 operator +(Vector3 pv3First, Vector3 pv3Second) { return new Vector3(pv3First.x + pv3Second.x, pv3First.y + pv3Second.y, pv3First.z + pv3Second.z); }
        public static Vector3 operator -(Vector3 pv3First, Vector3 pv3Second) { return new Vector3(pv3First.x - pv3Second.x, pv3First.y - pv3Second.y, pv3First.z - pv3Second.z); }

        public static Vector3 Lerp(Vector3 pv3From, Vector3 pv3To, float pfT)
        {
            pfT = Mathf.Clamp01(pfT);
            return new Vector3(pv3From.x + (pv3To.x - pv3From.x) * pfT, pv3From.y + (pv3To.y - pv3From.y) * pfT, pv3From.z + (pv3To.z - pv3From.z) * pfT);
        }

        public override string ToString()
        {
            // Unity prints one decimal place (F1); this prints one or two, so 0.44 shows as 0.44,
            // not 0.4.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.0#}, {1:0.0#}, {2:0.0#})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float pfR, float pfG, float pfB, float pfA) { r = pfR; g = pfG; b = pfB; a = pfA; }
    }

    public static class Mathf
    {
        public static float Clamp01(float pfValue) { return Math.Max(0f, Math.Min(1f, pfValue)); }

        public static float Lerp(float pfFrom, float pfTo, float pfT) { return pfFrom + (pfTo - pfFrom) * Clamp01(pfT); }

        public static float MoveTowards(float pfCurrent, float pfTarget, float pfMaxDelta)
        {
            if (Math.Abs(pfTarget - pfCurrent) <= pfMaxDelta) return pfTarget;
            return pfCurrent + Math.Sign(pfTarget - pfCurrent) * pfMaxDelta;
        }

        public static float Sin(float pfAngle) { return (float)Math.Sin(pfAngle); }
    }
}
