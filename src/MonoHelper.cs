/*
 * Forwards Unity lifecycle messages to public Action fields that other code subscribes to, and
 * reports the start and end of a level to PriviFenSDKUtils. Awake subscribes OnInitOk to the
 * scene's PolyGameSample. When that event fires with a nonzero target ID, the level's group is
 * looked up, a start report is sent and special FPS recording begins. Update adds frame time to
 * runTime while the app has focus. ReportLevel then sends that duration as a victory or a defeat
 * on quit or destroy.
 */
using UnityEngine;

public class MonoHelper : MonoBehaviour
{
    /// <summary>
    /// Returns the cached instance, else a MonoHelper found in the scene, else one added to a new
    /// GameObject; because Awake also sets the cache, the most recently awakened component becomes
    /// the instance.
    /// </summary>
    public static MonoHelper Instance
    {
        get
        {

            if (null == _monoHelper)
            {
                _monoHelper = FindObjectOfType(typeof(MonoHelper)) as MonoHelper;
                if (null == _monoHelper)
                {
                    GameObject g = new GameObject();
                    _monoHelper = g.AddComponent<MonoHelper>();
                }
                return _monoHelper;
            }
            return _monoHelper;
        }
    }
    PlayerData PD;
    PolyGameSample polyGame;
    int groupId;
    bool IsEnterFinished;
    bool IsEnterNull;
    public bool IsReseted;
    bool isPause = false;
    bool isFocus = false;
    public float runTime;
    static MonoHelper _monoHelper;

    private void Awake()
    {
        _monoHelper = this;

        PD = PlayerData.GetInstance();
        // A PolyGameSample must exist in the scene when this runs, because it is used straight
        // away to subscribe to its init event.
        polyGame = FindObjectOfType(typeof(PolyGameSample)) as PolyGameSample;

        polyGame.OnInitOk += OnInitOk;
    }
    void OnInitOk()
    {
        // A target ID of 0 means no level was entered; IsEnterNull then also stops ReportLevel
        // from sending anything.
        IsEnterNull = 0 == polyGame.GetCurrentTargetMesh().polyMeshTargetID;
        if (IsEnterNull)
            return;
        groupId = LuaFramework.DataManager.GetArtBookGroupByArtBookID(polyGame.GetCurrentTargetMesh().polyMeshTargetID);
        IsEnterFinished = PD.IsFinishedByID(polyGame.GetCurrentTargetMesh().polyMeshTargetID);
        PelvoRiaFPSTool.Instance.StartRecordSpecialFPS();
        PriviFenSDKUtils.Instance.ReportLevel("1.0", polyGame.GetCurrentTargetMesh().polyMeshTargetID, groupId, PriviFenSDKUtils.ReportType.Start, 0);
    }
    private void OnApplicationFocus(bool focus)
    {
        // isFocus is what gates runTime in Update, so time spent without focus is not counted.
        isFocus = focus;

        if (onApplicationFocus != null)
            onApplicationFocus(focus);
    }
    private void OnApplicationPause(bool pause)
    {
        if (onApplicationPause != null)
            onApplicationPause(pause);
        isPause = pause;
    }

    /// <summary>
    /// Both quit and destroy call ReportLevel; the level is reported by whichever comes first.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (onApplicationQuit != null)
            onApplicationQuit();
        ReportLevel();
    }
    /// <summary>
    /// Skips the report when no level was entered or when the game, player data, mesh target or SDK
    /// is missing. Otherwise it sends a defeat if the level is unfinished and was not reset, and a
    /// victory in every other case.
    /// </summary>
    private void ReportLevel()
    {
        if (IsEnterNull)
            return;
        if (PD == null || polyGame == null)
            return;
        PolyMeshTarget meshTarget = polyGame.GetCurrentTargetMesh();
        if (meshTarget == null)
            return;
        PriviFenSDKUtils cplaySDK = PriviFenSDKUtils.Instance;
        if (cplaySDK == null)
            return;
        int iLevelId = meshTarget.polyMeshTargetID;
        if (!PD.IsFinishedByID(iLevelId) && !IsReseted)
        {
            // runTime is truncated and raised to at least 1 second: 0.4 s reports 1 and 12.9 s
            // reports 12.
            cplaySDK.ReportLevel("1.0", iLevelId, groupId, PriviFenSDKUtils.ReportType.Defeat, ((int)runTime < 1) ? 1 : (int)runTime);
        }
        else
        {//成功
            cplaySDK.ReportLevel("1.0", iLevelId, groupId, PriviFenSDKUtils.ReportType.Victory, ((int)runTime < 1) ? 1 : (int)runTime);
        }
        // Reported once: a quit is followed by the destroy.
        IsEnterNull = true;
    }

    private void OnBecameInvisible()
    {
        if (onBecameVisible != null)
            onBecameVisible(false);
    }

    private void OnBecameVisible()
    {
        if (onBecameVisible != null)
            onBecameVisible(true);
    }

    private void OnDestroy()
    {
        if (onDestroy != null)
            onDestroy();
        ReportLevel();
    }

    private void OnDisable()
    {
        if (onEnable != null)
            onEnable(false);
    }

    private void OnEnable()
    {
        if (onEnable != null)
            onEnable(true);
        // Enabling assumes focus and clears IsReseted, but runTime is not reset here and keeps
        // counting from its current value.
        isPause = false;
        isFocus = true;
        IsReseted = false;
    }

    private void Update()
    {
        // Subscribers run before runTime grows, so within one frame they still see the previous
        // total.
        if (onUpdate != null)
            onUpdate();
        if (isFocus)
            runTime += Time.deltaTime;
    }

    private void LateUpdate()
    {
        if (onLateUpdate != null)
            onLateUpdate();
    }

    /// <summary>
    /// Each hook is invoked only when it is non-null, so subscribers can attach with += and leave
    /// any hook unset.
    /// </summary>
    public System.Action onDestroy;
    public System.Action onUpdate;
    public System.Action onLateUpdate;
    /// <summary>
    /// onEnable receives true from OnEnable and false from OnDisable; onBecameVisible works the
    /// same way for visible and invisible.
    /// </summary>
    public System.Action<bool> onEnable;
    public System.Action<bool> onBecameVisible;
    public System.Action onApplicationQuit;
    public System.Action<bool> onApplicationPause;
    public System.Action<bool> onApplicationFocus;
}
