using UnityEngine;

/// <summary>
/// The cat screen's spirit slots. A spirit shows in a slot as a child object named "Spirit" plus
/// the slot index.
/// </summary>
public class SpawnSprite_CatUI : MonoBehaviour
{
    private int spiritCount;

    /// <summary>
    /// Shows a spirit in the slot, unless one is there, and tells the server how many are shown.
    /// </summary>
    public void ServerSpawn(int idx)
    {
        string spiritName = "Spirit" + idx;
        if (transform.Find(spiritName) != null)
        {
            return;
        }
        new GameObject(spiritName).transform.SetParent(transform, false);
        spiritCount++;
        PolyClient.ClientApp.Instance.SpawnSpirit(spiritCount);
    }
}
