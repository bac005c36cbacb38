using System.Collections.Generic;
using UnityEngine;

public static class TransformDeepChildExtension
{
    /// <summary>
    /// The nearest descendant with this name, searched breadth first. Unless includeInactive is
    /// set, inactive children and everything under them are skipped.
    /// </summary>
    public static Transform FindDeepChildByName(this Transform parent, string name, bool includeInactive = false)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            Transform current = queue.Dequeue();
            for (int i = 0; i < current.childCount; i++)
            {
                Transform child = current.GetChild(i);
                if (!includeInactive && !child.gameObject.activeSelf)
                {
                    continue;
                }
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }
}

public static class TransformLayerExtension
{
    /// <summary>
    /// Puts the object and its whole hierarchy on the layer.
    /// </summary>
    public static void ChangeLayerOnSelfAndChildren(this Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            trans.GetChild(i).ChangeLayerOnSelfAndChildren(layer);
        }
    }
}
