/*
 * Holds float settings read from a JSON text asset with Unity's JsonUtility and shares them
 * through a lazily loaded static instance.
 */
using UnityEngine;

[System.Serializable]
public class JsonConfig
{
    public float StartScale = 1;
    public float StartAlpha = 1;
    public float FlashStartAlpha;
    public float ScaleChangeSpeed = 1;
    public float AlphaChangeSpeed = 1;
    public float MoveToTargetPositionSpeed;
    public float PieceMoveSpeed;
    public float HintCameraMoveSpeed;
    public float PieceDragScreenSpeed;
    public float HintMoveDeviationValue;
    public float ZOffset;
    public float MaxDragTime;
    public float ChangeAlphaTime = 1;
    public float ChangeScaleTime;
    public float FlashTime = 1;
    public float DelayChangeAlphaTime = 1;
    public float CameraScaleCoefficient;
    public float PieceScaleMoveSpeed;
    public float MaxXScale;
    public float MaxYScale;
    public float MinPieceArea;
    public float AdjacentPercent;

    /// <summary>
    /// The first access loads the asset and fills every public field whose name matches a JSON key;
    /// later accesses return the cached object.
    /// </summary>
    public static JsonConfig Instance
    {
        get
        {
            if (instance == null)
            {
                // With no resource manager yet, instance stays null, so this access returns null
                // and the next one tries loading again.
                LuaFramework.ResourceManager resMgr = LuaFramework.LuaHelper.GetResManager();
                if (resMgr != null)
                {
                    // The asset is looked up as configs/configdata with a .json extension and is
                    // read as plain text.
                    TextAsset jsonAsset = resMgr.LoadRawAsset("configs/configdata", ".json") as TextAsset;
                    instance = JsonUtility.FromJson<JsonConfig>(jsonAsset.text);
                }
            }
            return instance;
        }
    }

    private static JsonConfig instance = null;
}
