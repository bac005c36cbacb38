using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The puzzle being played: its jigsaw id, its model and the indices of the triangles placed.
/// </summary>
public class PolyMeshTarget : MonoBehaviour
{
    public int polyMeshTargetID;
    public PolyMeshGenerator polyMeshGenerator;
    public List<int> assembledIDList = new List<int>();

    /// <summary>
    /// Cheat: places every triangle of the model.
    /// </summary>
    public void TestAutoFinishAssembled()
    {
        if (polyMeshGenerator == null)
        {
            return;
        }
        foreach (PolyMeshGenerator.Triangle triangle in polyMeshGenerator._triangles)
        {
            if (!assembledIDList.Contains(triangle.index))
            {
                assembledIDList.Add(triangle.index);
            }
        }
    }
}
