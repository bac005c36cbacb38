/*
 * Takes the largest distance from the collider's local origin to any of its points as its radius,
 * so a collider with no points gives 0.
 */
using UnityEngine;

public static class PolygonCollider2DExtension
{
    public static float GetRadius(this PolygonCollider2D item)
    {
        float max = 0;
        for (int i = 0; i < item.points.Length; ++i)
        {
            float currentMag = item.points[i].magnitude;
            if (max < currentMag)
                max = currentMag;
        }
        return max;
    }
}
