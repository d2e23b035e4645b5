/*
 * Static vector helpers: linear interpolation with and without clamping, a 2D vector from an
 * angle, Heron-formula triangle area, and direction-only equality.
 */
using UnityEngine;

namespace DRARITEC.Unity
{
    public static class VectorUtils
    {
        public const float VectorEqualityEpsilon = 0.001f;

        //linear interpolation
        public static Vector3 Linear(float v, float x1, float x2, Vector3 y1, Vector3 y2)
        {
            // Maps v from [x1,x2] to [y1,y2] without clamping: v=5, x1=0, x2=10, y1=(0,0,0),
            // y2=(10,0,0) gives (5,0,0), and v=15 extrapolates to (15,0,0).
            return (y2 - y1) * (v - x1) / (x2 - x1) + y1;;
        }

        public static Vector3 LinearClamp(float v, float x1, float x2, Vector3 y1, Vector3 y2)
        {
            // The fraction is clamped to 0..1, so v=15 in that example yields y2.
            return (y2 - y1) * Mathf.Clamp01((v - x1) / (x2 - x1)) + y1;;
        }

        public static Vector2 MakeByAngle(float angle, float magnitude = 1)
        {
            // angle is in radians, as Mathf.Cos and Mathf.Sin take it.
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * magnitude;
        }

        public static float TriangleArea(Vector2 pt1, Vector2 pt2, Vector2 pt3)
        {
            //length sides of triangle
            float a = (pt2 - pt1).magnitude;
            float b = (pt3 - pt2).magnitude;
            float c = (pt1 - pt3).magnitude;

            //search half perimeter
            float hp = (a + b + c) * 0.5f;

            //return triangle square by Heron's formula
            return Mathf.Sqrt(hp * (hp - a) * (hp - b) * (hp - c));
        }

        public static bool Equals(Vector3 v, Vector3 other, float epsilon) {
            // Compares directions only: (1,0,0) equals (5,0,0) because both normalize to the same
            // unit vector.
            return Vector3.Dot(v.normalized, other.normalized) >= 1.0f - epsilon;
        }

        public static bool Equals(Vector3 v, Vector3 other) {
            return Equals(v, other, VectorEqualityEpsilon);
        }
    }
}
