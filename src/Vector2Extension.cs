/*
 * Rotates 2D vectors and measures signed angles between them, with both operations working in
 * degrees.
 */
using UnityEngine;

public static class Vector2Extension
{
    public static Vector2 Rotate(this Vector2 v, float degress)
    {
        float angle = degress * Mathf.Deg2Rad;

        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);

        // Positive degrees rotate counterclockwise: (1, 0) rotated by 90 gives about (0, 1).
        return new Vector2(cos * v.x - sin * v.y, sin * v.x + cos * v.y);
    }

    public static float AngleTo(this Vector2 from, Vector2 to)
    {
        // Atan2 of the cross product over the dot product gives the signed angle from -180 to 180:
        // (1, 0) to (0, 1) gives 90.
        float dot = from.x * to.x + from.y * to.y;
        float det = from.x * to.y - from.y * to.x;
        return Mathf.Atan2(det, dot) * Mathf.Rad2Deg;
    }
}
