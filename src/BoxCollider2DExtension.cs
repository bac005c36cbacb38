/*
 * Gives a box collider's radius as half its larger side: size (4, 2) gives 2.
 */
using System.Linq;
using UnityEngine;

public static class BoxCollider2DExtension
{
    public static float GetRadius(this BoxCollider2D item)
    {
        return Mathf.Max(item.size.x, item.size.y) / 2;
    }
}
