using System;
using LuaFramework;
using UnityEngine;

/// <summary>
/// The battle level's game. In Start it loads the selected puzzle's model with the player's saved
/// pieces into a PolyMeshTarget and raises OnInitOk. With no puzzle selected the target has id 0
/// and no model.
/// </summary>
public class PolyGameSample : MonoBehaviour
{
    public Action OnInitOk;
    private PolyMeshTarget currentTarget;

    void Start()
    {
        PlayerData playerData = PlayerData.GetInstance();
        int id = playerData.GetCurrentSelectedJigsawID();
        currentTarget = new GameObject("PolyMeshTarget" + id).AddComponent<PolyMeshTarget>();
        currentTarget.transform.SetParent(transform, false);
        currentTarget.polyMeshTargetID = id;
        if (id != 0)
        {
            currentTarget.polyMeshGenerator = (PolyMeshGenerator)LuaHelper.GetResManager().LoadAssetByAssetName("Modelpgm/" + id, ".asset", "Assets/Content/Art/AB_Raw", "");
            currentTarget.assembledIDList.AddRange(playerData.GetTargetMeshIDAssembledList(id));
        }
        if (OnInitOk != null)
        {
            OnInitOk();
        }
    }

    public PolyMeshTarget GetCurrentTargetMesh()
    {
        return currentTarget;
    }

    public void SaveJigsawData()
    {
        PlayerData.GetInstance().AddToPlayerOwnedJigsaw(currentTarget.polyMeshTargetID, currentTarget.assembledIDList);
    }

    /// <summary>
    /// Cheat: places every piece and saves the progress.
    /// </summary>
    public void TestFinishSection()
    {
        currentTarget.TestAutoFinishAssembled();
        SaveJigsawData();
    }

    /// <summary>
    /// Cheat: places every piece, saves the puzzle as finished, gives its hearts once and opens
    /// the finish view.
    /// </summary>
    public void TestFinish()
    {
        int id = currentTarget.polyMeshTargetID;
        if (id == 0)
        {
            return;
        }
        currentTarget.TestAutoFinishAssembled();
        PlayerData playerData = PlayerData.GetInstance();
        playerData.AddToPlayerOwnedJigsaw(id, currentTarget.assembledIDList, true);
        playerData.GivePrizeToPlayer(id, DataManager.GetArtBookHeartCount(id));
        Util.CallMethod("FinishCtrl", "TestOpenFinish", true);
    }
}
