/*
 * Picks a radius for any 2D collider by its concrete type, passing polygons and boxes on to their
 * own GetRadius extensions.
 */
using UnityEngine;

public static class Collider2DExtension
{
    public static float GetRadius(this Collider2D item)
    {
        if (item is CircleCollider2D)
            return ((CircleCollider2D)item).radius;
        else if (item is PolygonCollider2D)
            return ((PolygonCollider2D)item).GetRadius();
        else if (item is BoxCollider2D)
            return ((BoxCollider2D)item).GetRadius();
        else
        {
            // Any other collider type logs an error and falls back to a radius of 1.
            Debug.LogError("Don't support GetRadius type:" + item.GetType());
            return 1;
        }
    }
}
