/*
 * Extension methods that return a changed copy of a Unity vector: the Set methods replace one
 * component and the Add methods offset one. Vector2 and Vector3 are structs, so each method works
 * on its own copy of the argument. The caller's vector stays unchanged unless the result is
 * assigned back, as in pos = pos.SetY(0).
 */
using UnityEngine;

namespace Code.Common.Extensions
{
    public static class VectorExtensions
    {
        public static Vector3 SetX(this Vector3 v, float x)
        {
            v.x = x;
            return v;
        }

        public static Vector3 SetY(this Vector3 v, float y)
        {
            v.y = y;
            return v;
        }

        public static Vector3 SetZ(this Vector3 v, float z)
        {
            v.z = z;
            return v;
        }

        public static Vector2 SetX(this Vector2 v, float x)
        {
            v.x = x;
            return v;
        }

        public static Vector2 SetY(this Vector2 v, float y)
        {
            v.y = y;
            return v;
        }

        /// <summary>
        /// Example: new Vector3(1, 2, 3).AddX(0.5f) returns (1.5, 2, 3).
        /// </summary>
        public static Vector3 AddX(this Vector3 v, float xDelta)
        {
            v.x += xDelta;
            return v;
        }

        public static Vector3 AddY(this Vector3 v, float yDelta)
        {
            v.y += yDelta;
            return v;
        }

        public static Vector2 AddX(this Vector2 v, float xDelta)
        {
            v.x += xDelta;
            return v;
        }

        public static Vector2 AddY(this Vector2 v, float yDelta)
        {
            v.y += yDelta;
            return v;
        }
    }
}
