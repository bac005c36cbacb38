/*
 * Holds the player's saved state in one protobuf UserData message, writes it to a file under the
 * persistent data path, and offers the game's read and change operations on it through a singleton
 * that Awake sets. Changes only mark a save as pending through SaveLocal; Update writes it once
 * per frame, and OnApplicationActive(false) writes it at once when the app goes to the background.
 * LoadFromServer can replace the whole message with the server's copy, and UpdateForLogin then
 * grants items, recounts hearts and runs the daily reset. Update also runs the cat travel timer,
 * the deferred sound switch and the purchase throttle. Cat-food drops come from
 * PreGenerateCatPiece, which spends per-level piece counts first on auto-get items of unlocked
 * groups and then on random per-level pools stored in the message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Google.Protobuf;
using LuaFramework;
using AGF;
using PolyClient;
using LuaInterface;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class PlayerData : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run and returned by GetInstance; before any Awake it is null, and
    /// a later instance does not replace it, though it still loads its own copy of the data.
    /// </summary>
    static PlayerData playerData;
    // player related

    private UserData InnerData;

    // game UI related

    private int selectedJigsawID;
    private int selectedJigsawGroupID;
    /// <summary>
    /// Taken from IsFinishedByID when an item is clicked, and not updated as pieces are placed
    /// afterwards.
    /// </summary>
    private bool curSelectedJigsawIsFinished;
    public int currentWeatherID = 0;
    public DateTime weatherChangeTime;


    public static Vector3 GamePlayerWireframeInitPos = new Vector3(-2.7f, 0.0f, 0.0f);

    /// <summary>
    /// Invoked by onDelegateCallCatBack with the recall action when a recall brings the cat home at
    /// once.
    /// </summary>
    public OnCallCatBackHome delageteCallCatHome;
    public Action delageteEnterCatScence;
    public Action delageteLeaveCatScence;
    public Action delageteOnCatLeaveHome;
    public Action delageteOnCatReturnHome;
    /// <summary>
    /// Pending-save flag. SaveLocal sets it, Update clears it and writes, so any number of changes
    /// in one frame lead to a single file write.
    /// </summary>
    private bool bNeedSave = false;
    public System.Action<int> onJigsawItemClick;
    /// <summary>
    /// Deferred background-sound request: 1 resumes, -1 pauses, 0 means nothing pending. Only the
    /// last request made before the next Update takes effect.
    /// </summary>
    private int soundRequest = 0;

    /// <summary>
    /// Switches set by the ShowMain console command; EnterLevel reads canEnterFinish to choose
    /// which jigsaw to enter.
    /// </summary>
    public static bool canSpawnMain = true;
    public static bool canSpawnMainBar = true;
    public static bool canSpawnFinish = true;
    public static bool canEnterFinish = true;

    /// <summary>
    /// Groups granted through AddOwnedGroup, kept in memory only and never saved; the UI reads and
    /// clears it through GetNewBooks, ClearNewGetBook and RemoveNewGetBookByID.
    /// </summary>
    private List<int> newGetBookList = new List<int>();
    private string ChoosedButtonName = string.Empty;

    /// <summary>
    /// Kept so the next ad request can take the previous request's handler off the ad manager's
    /// event before adding its own.
    /// </summary>
    private System.Action rewardVideoHandler;
    private System.Action interstitialClosedHandler;

    /// <summary>
    /// Purchase throttle: BuyIAPItem sets IAPTime to IAPInterval and clears CanIAP, and Update
    /// counts IAPTime down by frame time, so with an interval of 1 a second purchase tap within one
    /// second is ignored.
    /// </summary>
    private float IAPTime = 0;
    private float IAPInterval = 1;
    private bool CanIAP = true;


    

    public static PlayerData GetInstance()
    {
        return playerData;
    }

    /// <summary>
    /// Gives out the live message, not a copy, so changes made through it are written only when
    /// something calls SaveLocal.
    /// </summary>
    public UserData innerUserData {
        get {
            return InnerData;
        }
    }

    /// <summary>
    /// An empty UserData is created first so InnerData is never null when there is no save file;
    /// LoadLocal then replaces it if the file parses.
    /// </summary>
    void Awake()
    {
        InnerData = new UserData();
        if (playerData == null)
        {
            playerData = this;
        }
        LoadLocal();
        LocalNotificationManager.CleanNotification();
        LocalNotificationManager.RegisterIOSNotification();
    }

    /// <summary>
    /// The save is "playerdata.dat" in the persistent data folder, and DoSaveLocal writes the same
    /// path with ".tmp" appended before moving it over.
    /// </summary>
    string GetPlayerDataFilePath() {
        return Application.persistentDataPath + "/" + "playerdata.dat";
    }

    /// <summary>
    /// Only schedules the write; the file changes on the next Update, or at once when
    /// OnApplicationActive reports the app going inactive.
    /// </summary>
    public virtual void SaveLocal() {
        bNeedSave = true;
    }

    private void DoSaveLocal() {
        try {
            // The data is written to a temporary file that then replaces the save, so a failed
            // write leaves the last good save, and the save stays pending for the next frame.
            string path = GetPlayerDataFilePath();
            using (Stream file = File.Open(path + ".tmp", FileMode.Create)) {
                InnerData.WriteTo(file);
            }
            File.Move(path + ".tmp", path, true);
        } catch(Exception) {
            bNeedSave = true;
        }
    }

	/// <summary>
	/// When no file exists InnerData stays as it is. Only a protobuf parse error is caught; other
	/// I/O exceptions from opening the file reach the caller.
	/// </summary>
	public virtual void LoadLocal()
	{
        string path = GetPlayerDataFilePath();
        if (File.Exists(path)) {
            try {
                using (Stream file = File.OpenRead(path)) {
                    InnerData = UserData.Parser.ParseFrom(file);
                    // AfterConstruction runs on every freshly parsed message, here and in
                    // LoadFromServer, before the data is used.
                    InnerData.AfterConstruction();
                }
            } catch (InvalidProtocolBufferException) {
                // A file that cannot be read (a cut-off save) counts as none, so ConditionalInit
                // sets the data up again.
                InnerData = new UserData();
                File.Delete(path);
            }
        }
    }

    /// <summary>
    /// Setup runs only when no save file is on disk. Because SaveLocal is deferred, the file
    /// appears only after the next Update. InitSpirit and GetCallCatBackInfo each create their part
    /// of the data when it is missing.
    /// </summary>
    public void ConditionalInit() {
        string path = GetPlayerDataFilePath();
        if (!File.Exists(path))
        {
            innerUserData.InitData();
            InitSpirit();
            GetCallCatBackInfo();
            SaveLocal ();
        }
    }

    /// <summary>
    /// The "data" value is a base64 protobuf UserData. Without that key nothing changes, and a bad
    /// base64 string or bad protobuf throws to the caller.
    /// </summary>
    public void LoadFromServer(SimpleJson.JsonObject result, bool bForce) {
        if (result.ContainsKey("data")) {
            byte[] data = System.Convert.FromBase64String(result["data"].ToString());
            UserData serverData = UserData.Parser.ParseFrom(data);
            serverData.AfterConstruction();
            UnityEngine.Debug.LogFormat("server.userid:{0}, local userid:{1}, bForce;{2}, GetCachedMsgCount():{3}", serverData.UserId, GetUserID(), bForce, PolyClient.AccountBook.Instance.GetCachedMsgCount());
            // The server copy wins when forced, when AccountBook has no cached messages waiting,
            // or when it belongs to another user; otherwise the local data is kept and only the
            // message key below is synced.
            if (bForce || (PolyClient.AccountBook.Instance.GetCachedMsgCount() == 0) || (serverData.UserId != GetUserID())) {
                InnerData = serverData;
                UpdateCatNotifyTime();
                SaveLocal();
            }
            // Runs whether or not the data was replaced, with the message key of whichever copy is
            // now current.
            PolyClient.AccountBook.Instance.EnsureMsgKey(InnerData.MsgKey);
        }
    }

    /// <summary>
    /// CatGoHomeTime is in seconds and the helper takes milliseconds, so a value of 3600 is passed
    /// as 3600000. Zero means the cat is not travelling and no notification time is set.
    /// </summary>
    public void UpdateCatNotifyTime() {
        long catGoHome = InnerData.CatGoHomeTime;
        if (catGoHome > 0) {
            FW_SystemSetting.Instance.SetNeedNotificationTime(GameUtil.ServerTimeStampToDateTime(catGoHome * 1000));
        }
    }

    /// <summary>
    /// Joins the serialized bytes of each owned jigsaw in list order, base64-encodes them, and
    /// appends the diamond and spirit counts before taking the MD5, so reordering the jigsaws
    /// changes the hash. With no jigsaws, 5 diamonds and 12 spirits the input is "512".
    /// </summary>
    public string GetPlayerDataHash() {
        byte[] subDatas = null;
        foreach (JigsawData itemData in InnerData.OwnedJigsaw) {
            byte[] curDatas = itemData.ToByteArray();
            if (subDatas == null) {
                subDatas = curDatas;
            } else {
                subDatas = subDatas.Concat(curDatas).ToArray();
            }
        }
        string tempStr;
        if (subDatas == null) {
            tempStr = string.Format("{0}{1}", GetDiamondCount(), GetSpiritCount());
        } else {
            tempStr = string.Format("{0}{1}{2}", Convert.ToBase64String(subDatas), GetDiamondCount(), GetSpiritCount());
        }
        string rsp = LuaFramework.Util.md5(tempStr);
        return rsp;
    }

    /// <summary>
    /// Registers the debug console commands; each handler gets the command's arguments as strings
    /// and returns the text shown as the reply.
    /// </summary>
    void Start()
    {
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Finish", Finish, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("FinishSection", FinishSection, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("AutoDone", AutoDone, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("GivePiece", GivePiece, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("SpawnWeather", SpawnWeather, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("SetScrollRect", SetScrollRect, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("TestBuy", TestBuy, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("TestLoad", TestLoadAssetFile, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("TestAddContent", TestAddContent, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("AddGroup", AddGroup, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("AddHeart", AddHeart, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ResetHeart", ResetHeart, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Banner", TestShowBanner, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("SetAdmin", SetAdmin, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("GetData", GetData, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("SetWebMode", SetWebMode, false);        
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("AllCollect", AllCollect, false);        
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Spawn", Spawn, false);

        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ID", ShowID, false);        
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ClearCat", ClearCat, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("TestCrash", TestCrash, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("OpenWeb", OpenWeb, false);

        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ChangeLang", ChangeLang, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Version", ShowVersion, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ShowAsyncTask", ShowAsyncTask, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Pop", Pop, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("PopAll", PopAll, false);

        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("QueryArtbook", QueryArtbook, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("TestSuite", TestSuite, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Log", ShowLog, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ShowDownload", ShowDownload, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ScoreGame", ScoreGame, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ScoreGame1", ScoreGame1, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ScoreGame2", ScoreGame2, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ScoreGame3", ScoreGame3, false);

        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("DebugPiece", DebugPiece, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("SendMessage", SendMessage, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ResetCallCatBack", ResetCallCatBack, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("AddBell", AddBell, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ClearBell", ClearBell, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("AddSprite", AddSprite, false);

        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Dump", Dump, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("Compare", Compare, false);

        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("EnterLevel", EnterLevel, false);
        ConsoleCommandsRepository.Instance.RegisterLocalGameCommand("ShowMain", ShowMain, false);
    }

    /// <summary>
    /// All four flags change only when at least four arguments are given; an argument of 1 sets
    /// true, any other number false, and text that is not a number makes Convert.ToInt32 throw.
    /// </summary>
    string ShowMain(params string[] param)
    {
        if (param.Length > 3)
        {
            canSpawnMain = System.Convert.ToInt32(param[0])==1;
            canSpawnMainBar = System.Convert.ToInt32(param[1]) == 1;
            canSpawnFinish = System.Convert.ToInt32(param[2]) == 1;
            canEnterFinish = System.Convert.ToInt32(param[3]) == 1;
        }
        return "OK";
    }
    /// <summary>
    /// Uses the active scene's build index unless one is given. An index not below the build scene
    /// count yields "No This level". For the battle scene a jigsaw is entered first, then the Lua
    /// Game.OnBattleLevelToBeUnloaded call is made with the scene name.
    /// </summary>
    string EnterLevel(params string[] param)
    {

        int buildIndex = SceneManager.GetActiveScene().buildIndex;
        if (param.Length > 0)
        {
            buildIndex = System.Convert.ToInt32(param[0]);
        }
        string goLevelName = GetNameByBuildIndex(buildIndex);
        if (goLevelName != null)
        {
	        UnityEngine.Debug.Log("GoToLevel:" + goLevelName);
            if (goLevelName == GetBattleLevelName())
            {
                if (canEnterFinish)
                {
                    EnterJigsaw(100001, 100000);
                }
                else {
                    EnterJigsaw(106091, 106090);
                }
            }
            Util.CallMethod("Game", "OnBattleLevelToBeUnloaded", goLevelName);
        }
        else
        {
            return "No This level";
        }
        return "OK";
    }

    /// <summary>
    /// The scene name is the file name of its build path without extension, so
    /// "Assets/Scenes/CatLevel.unity" gives "CatLevel".
    /// </summary>
    string GetNameByBuildIndex(int index) {
        if (index < SceneManager.sceneCountInBuildSettings) {
            string path = SceneUtility.GetScenePathByBuildIndex(index);
            string name = Path.GetFileNameWithoutExtension(path);
            return name;
        }
        return null;
    }

    string AddSprite(params string[] param) {
        int ival = 100;
        if(param.Length > 0) {
            ival = System.Convert.ToInt32(param[0]);
        }
        AddSpiritCount(ival);
        return "OK";
    }
    string ShowAsyncTask(params string[] param) {
        List<ResourceManager.SAssetLoadingAsyncTask> list = LuaHelper.GetResManager().AssetsLoadingTasks;
        UnityEngine.Debug.Log("all async count " + list.Count);
        for (int i = list.Count - 1; i >= 0; i--) {
            UnityEngine.Debug.Log(list[i].AssetName);
        }
        return "OK";
    }
    string ChangeLang(params string[] param) {
        string sval = string.Empty;
        if(param.Length > 0) {
            sval = param[0];
            LangUtil.GetInstance().UpdateLangs(sval);
        }
        return "OK";
    }
    /// <summary>
    /// Replaces the whole collection list with one unviewed entry per art book group, collected
    /// time 0. No save is scheduled here, so the change reaches the file with the next SaveLocal
    /// from elsewhere.
    /// </summary>
    string AllCollect(params string[] param) {
        int[] grpIds = DataManager.GetAllArtBookGroup();
        innerUserData.CollectionData.Clear();
        foreach (int id in grpIds) {
            CollectionData item = new CollectionData();
            item.BViewed = false;
            item.IThemeId = System.Convert.ToUInt32(id);
            item.ICollectedTime = 0;
            innerUserData.CollectionData.Add(item);
        }
        return "OK";
    }

    string GetData(params string[] param) {
        Singleton<PlannerReadDataHelp>.Instance.AddData(); 
        return "OK";
    }

    string SetAdmin(params string[] param) {
        TestSetAdmin();
        return "OK";
    }

    /// <summary>
    /// Sets the admin flag locally, schedules a save and sends GM command 1 to the server; GetAdmin
    /// reads the flag back as nonzero.
    /// </summary>
    public void TestSetAdmin()
    {
        innerUserData.IsAdmin = 1;
        SaveLocal();
        PolyClient.ClientApp.Instance.GmCommand(1);
    }

    public bool GetAdmin() {
        return innerUserData.IsAdmin != 0;
    }

    string AddHeart(params string[] param) {
        int ival = 0;
        if(param.Length > 0) {
            ival = System.Convert.ToInt32(param[0]);
        }
        AddHeartCount(ival);
        return "OK";
    }

    string ResetHeart(params string[] param) {
        int ival = 0;
        if(param.Length > 0) {
            ival = System.Convert.ToInt32(param[0]);
        }
        ResetHeartCount(ival);
        return "OK";
    }

    string RemoveGroup(params string[] param) {
        int ival = 0;
        if(param.Length > 0) {
            ival = System.Convert.ToInt32(param[0]);
        }
        innerUserData.AddOwnedGroup(ival);
        return "OK";
    }
    string AddGroup(params string[] param) {
        int ival = 0;
        if(param.Length > 0) {
            ival = System.Convert.ToInt32(param[0]);
        }
        innerUserData.AddOwnedGroup(ival);
        return "OK";
    }

    string TestAddContent(params string[] param) {
        int ival = 0;
        if(param.Length > 0) {
            ival = System.Convert.ToInt32(param[0]);
        }
        return "OK";
    }

    string TestLoadAssetFile(params string[] param) {
        string modelName = string.Empty;
        if(param.Length > 0) {
            modelName = param[0];
        }
        UnityEngine.Debug.Log(modelName);
        UnityEngine.Object res = LuaHelper.GetResManager().LoadAssetByAssetName ("Modelpgm/" + modelName, ".asset", "Assets/Content/Art/AB_Raw", "");
        PolyMeshGenerator item = (PolyMeshGenerator)res;
        UnityEngine.Debug.Log(item._sourceMesh.name);
        return "OK";
    }

    /// <summary>
    /// float.Parse follows the current culture's decimal separator; the value goes to the main
    /// menu's vertical scroll position.
    /// </summary>
    string SetScrollRect(params string[] param) {
        float val = 0;
        if(param.Length > 0) {
            val = float.Parse(param[0]);
        }
        MainMenuManager item = FindObjectOfType<MainMenuManager>();
        item.SetVerticalNormalizedPosition(val);
        return "OK";
    }

    string AutoDone(params string[] param) {
        PolyGameSample gameSample = GetGameSampleFromScene();
        if(gameSample != null) {
            gameSample.GetCurrentTargetMesh().TestAutoFinishAssembled();
        }
        return "OK";
    }

    string Finish(params string[] param) {
        PolyGameSample gameSample = GetGameSampleFromScene();
        if(gameSample != null) {
            gameSample.TestFinish();
        }
        return "OK";
    }

    string FinishSection(params string[] param) {
        PolyGameSample gameSample = GetGameSampleFromScene();
        if(gameSample != null) {
            gameSample.TestFinishSection();
        }
        return "OK";
    }

    /// <summary>
    /// Defaults to jigsaw 100001 with no pieces, which still creates the jigsaw entry with an empty
    /// assembled list.
    /// </summary>
    string GivePiece(params string[] param) {
        int jigsawID = 100001;
        int pieceCount = 0;
        if(param.Length >= 1) {
            jigsawID = System.Convert.ToInt32(param[0]);
        }
        if(param.Length >= 2) {
            pieceCount = System.Convert.ToInt32(param[1]);
        }
        // Marks pieces 0 to pieceCount − 1 as assembled.
        innerUserData.UpdateUserOwnedJigsaw(jigsawID, new List<int>(Enumerable.Range(0, pieceCount)));
        return "OK";
    }

    /// <summary>
    /// Needs at least one argument, the product ID passed to the store manager.
    /// </summary>
    string TestBuy(params string[] param) {
        IAPButtonStoreManager.Instance.InitiatePurchase(param[0]);
        return "OK";
    }
    
    string SpawnWeather(params string[] param) {
        WeatherManager.GetInstance().CreateEffect();
        return "OK";
    }

    /// <summary>
    /// The first argument is the banner size and the second its position, each cast to the ad
    /// manager's enum; missing ones default to 0.
    /// </summary>
    string TestShowBanner(params string[] param) {
        int posStatus = 0;
        int sizeStatus = 0;
        if(param.Length >= 1) {
            sizeStatus = System.Convert.ToInt32(param[0]);
        }
        if(param.Length >= 2) {
            posStatus = System.Convert.ToInt32(param[1]);
        }
        BELNERENAdmobManager.Instance.RequestBanner((BELNERENAdmobManager.BannerViewSize)(sizeStatus), (BELNERENAdmobManager.BannerViewPostion)(posStatus), false);
        return "OK";
    }

    string SetWebMode(params string[] param) {
        if(param.Length >= 1) {
            bool bMode = System.Convert.ToInt32(param[0]) == 1;
            ClientApp.Instance.SetWebMode(bMode);
        }
        return "OK";
    }

    string Spawn(params string[] param) {
        int idx = 0;
        if(param.Length > 0) {
            idx = System.Convert.ToInt32(param[0]);
        }
        SpawnSprite_CatUI item = FindObjectOfType<SpawnSprite_CatUI>();
        if(item != null) {
            item.ServerSpawn(idx);
        }
        return "OK";
    }

    string ShowID(params string[] param) {
        return string.Format("id:{0}, BELNERENNativeUtil.id:{1}, CMPlaySDKUtils.id:{2}", GetUserID(), BELNERENNativeUtil.Instance.GetDeviceId(), CMPlaySDKUtils.Instance.getDeviceId());
    }
    string ClearCat(params string[] param) {
        SetCatData(0, 0);
        return "OK";
    }
    string TestCrash(params string[] param) {
        throw new Exception("test crash");
    }
    /// <summary>
    /// Argument 1 loads tos.html from Util.DataPath, 2 from the app content path, and anything else
    /// or no argument loads the remote page.
    /// </summary>
    string OpenWeb(params string[] param) {
        GameObject res =  LuaHelper.GetResManager().LoadAssetByAssetName ("UI/Main/UniWebView", ".prefab", "Assets/Content/Prefabs/AB_Prefab", "") as GameObject;
        GameObject item = GameObject.Instantiate(res);
        UniWebView webView = item.GetComponent<UniWebView>();
        string whichUrl = "https://www.studio.example/protocol/site/tos.html";
        if (param.Length > 0)
        {
            if (System.Convert.ToInt32(param[0]) == 1)
            {
                whichUrl = Path.Combine("file://" + Util.DataPath, "tos.html");
            }
            else if (System.Convert.ToInt32(param[0]) == 2)
            {
                whichUrl = Path.Combine("file://" + Util.AppContentPath(), "tos.html");
            }
        }
        string msg = "url:" + whichUrl;
        AGF.Logger.Instance.Log(msg);
        UnityEngine.Debug.Log(msg);
        webView.Load(whichUrl, false);
        return "OK";
    }

    string ShowVersion(params string[] param) {
        return GetVersionStr();
    }

    /// <summary>
    /// Calls an Android activity method through JNI on the UI thread; it relies on the Android
    /// player classes being present.
    /// </summary>
    string Pop(params string[] param) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");    
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                jo.Call ("requestPhotoPermission");
            }));
        return "OK";
    }

    string PopAll(params string[] param) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");    
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                jo.Call ("requestAllPermission");
            }));
        return "OK";
    }

    string QueryArtbook(params string[] param) {
        PolyClient.ClientApp.Instance.HttpGameRequest(24, null, null, null);
        return "OK";
    }
    string TestSuite(params string[] param) {
        BELNERENAdmobManager.Instance.ShowMediationTestSuite();
        return "OK";
    }
    string ShowLog(params string[] param) {
        Reporter.getInstance().enabled = true;
        Reporter.getInstance().doShow();
        return "OK";
    }
    string ShowDownload(params string[] param) {
        string result = UnitySingleton<DownloadManager>.Instance.ShowDownload();
        return result;
    }
    string ScoreGame(params string[] param) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call ("ScoreGame");
        return "OK";
    }

    string ScoreGame1(params string[] param) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call ("ScoreGame");
        return "OK";
    }
    string ScoreGame2(params string[] param) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call ("ScoreGame");
        return "OK";
    }
    string ScoreGame3(params string[] param) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call ("ScoreGame");
        return "OK";
    }

    /// <summary>
    /// Logs how many pieces of the selected jigsaw are assembled next to the configured triangle
    /// count, plus the assembled piece IDs joined by commas.
    /// </summary>
    string DebugPiece(params string[] param) {
        int count = GetTargetMeshIDAssembledList(selectedJigsawID).Count;
        int triCount = DataManager.GetTotalTriangleCountByID(selectedJigsawID);
        List<int> pieces = GetTargetMeshIDAssembledList(selectedJigsawID);
        List<string> strpieces = pieces.ConvertAll<string>((int src) => { return src.ToString(); });
        string strpiece = string.Join(",", strpieces.ToArray());
        string msg = string.Format("id:{0}, meshCount:{1}, configCount:{2}, pieces:{3}", selectedJigsawID, count, triCount, strpiece);
        UnityEngine.Debug.Log(msg);
        return msg;
    }
    string SendMessage(params string[] param) {
        LocalNotificationManager.SendNotification(10);
        return "OK";
    }
    string ResetCallCatBack(params string[] param) {
        ResetCallBackInfo();
        return "OK";
    }
    string AddBell(params string[] param) {
        // Needs two integer arguments: the bell ID and how many to add.
        AddCallCatBell(int.Parse(param[0]), int.Parse(param[1]));
        return "OK";
    }
    string ClearBell(params string[] param) {
        ClearBell();
        return "OK";
    }

    string Dump(params string[] param) {
        string name = "dump";
        if (param.Length > 0) {
            name = param[0];
        }
        Util.CallMethod("MainGame", "Dump", name);
        return "OK";
    }

    string Compare(params string[] param) {
        if (param.Length >= 2) {
            string from = param[0];
            string to = param[1];
            Util.CallMethod("MainGame", "CompareDump", from, to);
        }
        return "OK";
    }


    /// <summary>
    /// Pending saves are written first, then the deferred sound request, the cat timer and the
    /// purchase throttle run, once per frame.
    /// </summary>
    void Update()
	{
        // The flag is cleared before the write, so a failed write sets it again and the save is
        // tried on the next frame.
        if (bNeedSave) {
            bNeedSave = false;
            DoSaveLocal();
        }


        // Applying the sound switch here lets PlayBackSound be called from any code path while the
        // sound manager is touched only from Update.
        if (soundRequest == -1)
        {
            LuaHelper.GetSoundManager().PauseBackSound(true);
            soundRequest = 0;
        }
        else if (soundRequest == 1)
        {
            LuaHelper.GetSoundManager().PauseBackSound(false);
            soundRequest = 0;
        }
        TickCat();
        // IAPTime falls by each frame's duration; at 60 frames per second an interval of 1 reopens
        // purchases after about 60 frames.
        if (!CanIAP)
        {
            IAPTime -= Time.deltaTime;
            if (IAPTime <= 0)
            {
                CanIAP = true;
            }
        }
	}

    /// <summary>
    /// Seconds during which TickCat must not query the server about the cat; onDelegateCallCatBack
    /// sets it to 30 after a recall that does not end the trip.
    /// </summary>
    float delayQueryCat = 0;

    /// <summary>
    /// The delay counts down every frame, even outside the game, but the travel check runs only
    /// while the client is in game.
    /// </summary>
    void TickCat() {
        if (delayQueryCat > 0) {
            delayQueryCat -= Time.deltaTime;
        }
        if (!PolyClient.ClientApp.Instance.GetInGame()) {
            return;
        }
        if (IsCatTravelling()) {
            double curTime = GameUtil.GetUtcTime();
            if (curTime >= InnerData.CatGoHomeTime) {
                // The go-home time is pushed an hour past now, so the check fires at most once an
                // hour while the result is pending; with CatGoHomeTime 1000 and now 1005 it
                // becomes 4605.
                InnerData.CatGoHomeTime = Convert.ToUInt32(curTime) + 3600;
                SaveLocal();
                // With all cat tutorials done and no delay, the server is asked for the cat's
                // state; otherwise the trip ends locally with the food kept, which makes
                // CanClaimCat true.
                if (HasFinishAllCatTutorial() && delayQueryCat <= 0) {
                    PolyClient.ClientApp.Instance.QueryCat();
                } else {
                    SetCatData(InnerData.CurrentCatFood, 0);
                }
            }
        }
    }

    /// <summary>
    /// Records the selection, caches whether it is finished, and stores the group ID as the last
    /// entered item, and also as the last cat or story item depending on the group type.
    /// </summary>
    public void OnJigsawItemClick(int clickedItemID, int groupID) {
        UnityEngine.Debug.Log("clicked item id " + clickedItemID);
        selectedJigsawID = clickedItemID;
        selectedJigsawGroupID = groupID;
        curSelectedJigsawIsFinished = IsFinishedByID(selectedJigsawID);
        FW_SystemSetting.Instance.SetLastEnterItemID(selectedJigsawGroupID);
        if (DataManager.IsCatGroup(selectedJigsawGroupID)) {
            FW_SystemSetting.Instance.SetLastEnterCatItemID(selectedJigsawGroupID);
        } else {
            FW_SystemSetting.Instance.SetLastEnterStoryItemID(selectedJigsawGroupID);
        }
    }

    public void ResetSelectID() {
        selectedJigsawID = 0;
        selectedJigsawGroupID = 0;
    }

    public int GetLastOpenMainItemGroupID() {
        return selectedJigsawGroupID;
    }

    public int GetLastOpenMainItemID() {
        return selectedJigsawID;
    }

    /// <summary>
    /// Does nothing before the tutorial is finished. A finished jigsaw opens the finish screen
    /// through Lua; an unfinished one starts the DLC download chain and the banner ad.
    /// </summary>
    public void OnBattleLevelLoaded()
    {
        if (!HasFinishTutorial())
            return;
        if (onJigsawItemClick != null)
        {
            onJigsawItemClick(selectedJigsawID);
        }
        if (IsFinishedByID(selectedJigsawID))
        {
            Util.CallMethod("FinishCtrl", "TestOpenFinish", false);
        }
        else {
            AutoDownloadDlc();
            ShowBannerAd(selectedJigsawID);
        }
    }

    // jigsaw puzzle related
    public List<int> GetTargetMeshIDAssembledList(int meshTargetID)
    {
        // Linear search of the owned jigsaws; a jigsaw not owned gives a new empty list, so Count
        // is 0 and adding to it changes nothing stored.
        foreach (JigsawData itemData in InnerData.OwnedJigsaw)
        {
            if (itemData.IJigsawID == meshTargetID)
            {
                return itemData.GetTargetMeshIDAssembledList();
            }
        }

        return new List<int>();
    }

    // persistent player state
    public void AddToPlayerOwnedJigsaw(int id, List<int> assembledID, bool bFinish = false)
    {
        // ID 0 is ignored. The server is told and a save scheduled only when UpdateUserOwnedJigsaw
        // reports a change, and it is sent the stored assembled list, not the argument.
        UnityEngine.Debug.Log("AddToPlayerOwnedJigsaw" + assembledID.Count);
        if (id == 0)
        {
            return;
        }
        if (innerUserData.UpdateUserOwnedJigsaw(id, assembledID))
        {
            JigsawData itemData = innerUserData.GetJigsawDataByID(id);
            PolyClient.ClientApp.Instance.AddToPlayerOwnedJigsaw(id, itemData.AssembledIDList, bFinish);
            SaveLocal();
        }
    }

    // set persistent player state
    public void UnlockOwnedJigsawByID(int id, bool bAuto, LuaInterface.LuaFunction func)
    {
        // An empty list creates the jigsaw entry. If UpdateUserOwnedJigsaw reports no change, the
        // Lua function is disposed without being called. With bAuto it is called with true
        // locally; otherwise the server unlock takes it over.
        List<int> assembledList = new List<int>();
        if (innerUserData.UpdateUserOwnedJigsaw(id, assembledList))
        {
            if (bAuto)
            {
                if (func != null)
                {
                    func.Call(true);
                }
            }
            else {
                PolyClient.ClientApp.Instance.UnlockArtbook(id, func);
                // UnlockArtbook calls and disposes it.
                func = null;
            } 
            SaveLocal();
        }
        // The Lua function is disposed here unless it was handed to UnlockArtbook.
        if (func != null)
        {
            func.Dispose();
        }
    }

    public int GetCurrentSelectedJigsawID()
    {
        return selectedJigsawID;
    }

    public bool GetCurrentSelectedJigsawIsFinished() {
        return curSelectedJigsawIsFinished;
    }

    public PolyGameSample GetGameSampleFromScene()
	{
		return FindObjectOfType<PolyGameSample>();
	}

	// jigsaw puzzle state
	public void ResetTargetAssembledData(int inMeshID)
	{
        // The server is told and a save scheduled only when the local list was actually cleared.
        if (innerUserData.CleanAssembledIDListByID(inMeshID))
        {
            PolyClient.ClientApp.Instance.CleanAssembledIDListByID(inMeshID);
            SaveLocal();
        }
	}

	// these items are not affected by JigsawData resetting	
    public void AddHeartCount(int inCount)
	{
        innerUserData.AddHeartCount(inCount);
		SaveLocal();
	}
    public void ResetHeartCount(int inCount)
    {
        innerUserData.ResetHeartCount(inCount);
        SaveLocal();
    }

	public int GetHeartCount()
	{
        return innerUserData.GetHeartCount();
	}

	public void AddSpiritCount(int inCount)
	{
        innerUserData.AddSpiritCount(inCount);
		SaveLocal();
	}

    public int GetInitSpriteCount()
    {
        return innerUserData.GetInitSpriteCount();
    }

	public int GetSpiritCount()
	{
        return innerUserData.GetSpiritCount();
	}

	/// <summary>
	/// Checks before deducting: with 10 spirits a cost of 3 leaves 7 and returns true, while a cost
	/// of 11 returns false and changes nothing.
	/// </summary>
	public bool CostSpirite(int inCount)
	{
        if (innerUserData.GetSpiritCount() >= inCount)
        {
            innerUserData.AddSpiritCount(-inCount);
            SaveLocal();

            return true;
        }

		return false;
	}

	public void SetJigsawHasDone(int inID)
	{
        innerUserData.SetJigsawHasDone(inID);
        SaveLocal();
    }

	/// <summary>
	/// An unowned jigsaw counts as not done.
	/// </summary>
	public bool GetHasDone(int inID)
	{
        JigsawData itemData = innerUserData.GetJigsawDataByID(inID);
        if (itemData != null) {
            return itemData.HasDoneOnce;
        }
		return false;
	}

    public long GetBirthTime() {
        return 0;
    }

	/// <summary>
	/// The HasDoneOnce flag limits the heart reward and the server's finish report to the first
	/// completion of each jigsaw.
	/// </summary>
	public void GivePrizeToPlayer(int inID, int heartCount)
	{
		if(!GetHasDone(inID))
		{
			AddHeartCount(heartCount);
			SetJigsawHasDone(inID);
            PolyClient.ClientApp.Instance.FinishJigsaw(inID, heartCount);
		}
	}

	public static string GetBattleLevelName()
	{
		return "TestSimpleTriangle";
    }

    public static string GetCatLevelName() {
        return "CatLevel";
    }

    // application preference
    public void SetChooseButton(string buttonName) {
        // An empty name is ignored and the previous choice kept.
        if (buttonName != string.Empty)
        {
            ChoosedButtonName = buttonName;
        }
    }

    public string GetCurrenChooseButton() {
        return ChoosedButtonName;
    }

    /// <summary>
    /// Finished means the assembled count has reached the configured triangle count: 24 of 24 is
    /// finished, 23 of 24 is not. A jigsaw whose configured count is 0 counts as finished even when
    /// not owned.
    /// </summary>
    public bool IsFinishedByID(int inID) {
        return GetTargetMeshIDAssembledList(inID).Count >= DataManager.GetTotalTriangleCountByID(inID);
    }

	public int GetHaveAssembledPieceCount(int inID) {
		return GetTargetMeshIDAssembledList(inID).Count;
	}

    /// <summary>
    /// Returns true when an ad was shown or skipped, false when no rewarded video was ready. With
    /// type 1 and an ad-free status the reward is given at once without an ad.
    /// </summary>
    public bool WatchAds(int id, int type, LuaFunction func) {
        Debug.Log("@@@WatchAds");
        if ((type == 1) && ShouldSkipAd()) {
            WatchAdsReward(id, type, func);
            return true;
        }
        bool bCallback = true;
        //callback
        if (BELNERENAdmobManager.Instance.IsRewardedVideoReady()) {
            // Only this request's handler stays on the ad manager's event: the one an earlier
            // request left (its video closed without a reward) is taken off first. The bCallback
            // flag makes each request reward only once, even if the event fires again.
            BELNERENAdmobManager.Instance.onRewardVideoReward -= rewardVideoHandler;
            rewardVideoHandler = ()=>{
                if (bCallback) {
                    bCallback = false;
                    SDKIntergrationManager.Instance.TrackEventNameOnly("video");
                    // The reward is handed to ClientApp.RunFunc, which receives a callback that
                    // grants it; WatchAdsReward runs only from that callback.
                    PolyClient.ClientApp.Instance.RunFunc(null, param=>{
                        UnityEngine.Debug.Log("@@@onRewardVideoReward");
                        WatchAdsReward(id, type, func);
                    });
                }
            };
            BELNERENAdmobManager.Instance.onRewardVideoReward += rewardVideoHandler;
            BELNERENAdmobManager.Instance.ShowRewardedVideoAd(type, id, 0, 0);
            return true;
        } else {
            // With no video ready a localized message box is shown and the show call is still
            // made, but no handler is added, so this request gives no reward.
            Util.CallMethod("MessageBoxYesCtrl", "PopMessageBox", LangUtil.GetInstance().Localize("当前无可用的广告"), "UITopCanvas");
            BELNERENAdmobManager.Instance.ShowRewardedVideoAd(type, id, 0, 0);
            return false;
        }
    }

    /// <summary>
    /// ID 1 goes to the server, which takes over the Lua function; any other ID calls it with true
    /// and disposes it here.
    /// </summary>
    private void WatchAdsReward(int id, int type, LuaFunction func) {
        Debug.Log("@@@WatchAdsReward");
        if (id == 1) {
            PolyClient.ClientApp.Instance.WatchAdvertisement(id, type, func);
        } else if (func != null) {
            func.Call(true);
            func.Dispose();
        }
    }

    /// <summary>
    /// With an ad-free status the callback runs at once and no ad is shown. Otherwise the callback
    /// runs when a ready ad closes, or straight away when none was ready.
    /// </summary>
    public void WatchInterstitialAd(int id, int type, System.Action func)
    {
        UnityEngine.Debug.LogFormat("WatchInterstitialAd, id:{0}, tyoe:{1}", id, type);

        if (ShouldSkipAd())
        {
            if (func != null)
            {
                func();
            }
            return;
        }

        // Passes 1 to the ad manager when the jigsaw is already finished, 0 otherwise.
        int remindCatBack = IsFinishedByID(id) ? 1 : 0;
        if (BELNERENAdmobManager.Instance.IsInterstitialReady())
        {
            UnityEngine.Debug.Log("IsInterstitialReady");
            // The last ad's handler is taken off, and the flag makes this one run only once.
            BELNERENAdmobManager.Instance.onInterstitialAdClosed -= interstitialClosedHandler;
            if (func != null)
            {
                bool bCallback = true;
                interstitialClosedHandler = () =>
                {
                    if (!bCallback)
                    {
                        return;
                    }
                    bCallback = false;
                    UnityEngine.Debug.Log("onInterstitialAdClosed call func");
                    SDKIntergrationManager.Instance.TrackEventNameOnly("interstitial");
                    func();
                };
                BELNERENAdmobManager.Instance.onInterstitialAdClosed += interstitialClosedHandler;
            }
            BELNERENAdmobManager.Instance.ShowInterstitialAd(type, id, remindCatBack, 0);
        }
        else
        {
            // The show call is made even without a ready ad, and the callback is not held back for
            // it.
            BELNERENAdmobManager.Instance.ShowInterstitialAd(type, id, remindCatBack, 0);
            if (func != null)
            {
                UnityEngine.Debug.Log("RequestInterstitialAd call func");
                func();
            }
        }
    }

    /// <summary>
    /// Wraps the Lua function so it is called once and then disposed when the interstitial flow
    /// finishes.
    /// </summary>
    public void WatchInterstitialAdInLua(int id, int type, LuaFunction func) {
        WatchInterstitialAd(id, type, ()=>{
            if (func != null) {
                func.Call();
                func.Dispose();
            }
        });
    }

    /// <summary>
    /// No banner is shown to ad-free players; the jigsaw ID is passed along with the ad request.
    /// </summary>
    private void ShowBannerAd(int jigsawID)
    {
        Debug.Log("ShowBannerAd");
        if (ShouldSkipAd())
        {
            return;
        }
        BELNERENAdmobManager.Instance.ShowBannerView(1, jigsawID, 0, 0);
    }

    public void CloseBannerAd()
    {
        Debug.Log("CloseBannerAd");
        BELNERENAdmobManager.Instance.HiddenBannerView();
    }

    /// <summary>
    /// Only records the request; Update applies it on the next frame.
    /// </summary>
    public void PlayBackSound(bool bPlay)
    {
        if (bPlay)
        {
            soundRequest = 1;
        }
        else
        {
            soundRequest = -1;
        }
    }

    public void AddWatchAdsCount(int id) {
        innerUserData.AddWatchAdsCount(id);
        SaveLocal();
    }

    public void ConsumeWatchAdsCount(int id) {
    }

    public int GetWatchAdsCount(int id) {
        return innerUserData.GetWatchAdsCount(id);
    }

    public void AddPurchaseSpriteCount(int id) {
        innerUserData.AddPurchaseSpriteCount(id);
        SaveLocal();
    }

    public void ResetPurchaseSpriteCount() {
        innerUserData.ResetPurchaseSpriteCount();
        SaveLocal();
    }

    public int GetPurchaseSpriteCount(int id) {
        return innerUserData.GetPurchaseSpriteCount(id);
    }

    /// <summary>
    /// A new list, so adding or removing entries does not touch the stored data, but the entries
    /// are the stored objects and changing them does.
    /// </summary>
    public List<CollectionData> getCollectionDataIds() {
        List<CollectionData> result = new List<CollectionData>(innerUserData.CollectionData);
        return result;
    }

    public bool HasCollectioned(int id) {
        foreach (CollectionData collection in innerUserData.CollectionData) {
            if (collection.IThemeId == id) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only the first entry with the theme ID is changed and saved; an unknown ID changes nothing.
    /// </summary>
    public void SetCollectionViewd(int iThemeId, bool bViewed) {
        for (int i = 0; i < innerUserData.CollectionData.Count; ++i) {
            if (innerUserData.CollectionData[i].IThemeId == iThemeId) {
                innerUserData.CollectionData[i].BViewed = bViewed;
                SaveLocal();
                break;
            }
        }
    }
    /// <summary>
    /// Adds an unviewed entry with collected time 0 only when the theme is not yet collected, and
    /// tells no one; AutoFinishCollection relies on this to collect each finished group once.
    /// </summary>
    public void SendMsgCollectionNewTheme(int iThemeId) {
        if (!IsCollectedPoster(iThemeId)) {
            CollectionData item = new CollectionData();
            item.IThemeId = System.Convert.ToUInt32(iThemeId);
            item.BViewed = false;
            item.ICollectedTime = 0;
            innerUserData.CollectionData.Add(item);
            SaveLocal();
        }
    }

    public bool IsCollectedPoster(int iThemeId) {
        bool bFound = false;
        for (int i = 0; i < innerUserData.CollectionData.Count; ++i) {
            if (innerUserData.CollectionData[i].IThemeId == iThemeId) {
                bFound = true;
                break;
            }
        }
        return bFound;
    }

    /// <summary>
    /// Marks the first matching entry viewed, tells the server and saves; an uncollected theme does
    /// nothing.
    /// </summary>
    public void SendMsgSaveCollectionTheme(int iThemeId) {
        for (int i = 0; i < innerUserData.CollectionData.Count; ++i) {
            if (innerUserData.CollectionData[i].IThemeId == iThemeId) {
                innerUserData.CollectionData[i].BViewed = true;
                PolyClient.ClientApp.Instance.ViewCollection(iThemeId);
                SaveLocal();
                break;
            }
        }
    }

    public bool HasOwnedGroup(int inGroupID)
    {
        return innerUserData.HasOwnedGroup(inGroupID);
    }

    /// <summary>
    /// Also records the group in the in-memory new-book list, without duplicates, for the UI to
    /// show.
    /// </summary>
    public void AddOwnedGroup(int inGroupID)
    {
        if (!newGetBookList.Contains(inGroupID))
        {
            newGetBookList.Add(inGroupID);
        }
        innerUserData.AddOwnedGroup(inGroupID);
        SaveLocal();
    }

    /// <summary>
    /// Grants the group without adding it to the new-book list; login and VIP grants use this path.
    /// </summary>
    public void AddOwnedGroupForVipGet(int inGroupID) {
        innerUserData.AddOwnedGroup(inGroupID);
        SaveLocal();
    }

    /// <summary>
    /// The live list is returned, so callers see later additions and removals.
    /// </summary>
    public List<int> GetNewBooks()
    {
        return newGetBookList;
    }

    public void ClearNewGetBook()
    {
        newGetBookList.Clear();
    }

    public void RemoveNewGetBookByID(int GID)
    {
        if (newGetBookList.Contains(GID))
        {
            Debug.Log("remove target item id pop " + GID);
            newGetBookList.Remove(GID);
        }
    }

    public void UnlockArtbookGroup(int inGroupID, LuaFunction func) {
        PolyClient.ClientApp.Instance.UnlockArtbookGroup(inGroupID, func);
    }

    public void EnterJigsaw(int itemId, int groupId) {
        PolyClient.ClientApp.Instance.EnterJigsaw(itemId, groupId);
    }

    public bool HasArtBookPiece(int artBookID) {
        return innerUserData.HasArtBookPiece(artBookID);
    }

    public int GetDiamondCount() {
        return innerUserData.GetDiamondCount();
    }

    /// <summary>
    /// The count is cast to uint before it is added to the stored total.
    /// </summary>
    public void AddDiamondCount(int addCount) {
        innerUserData.AddDiamondCount((uint)addCount);
        SaveLocal();
    }

    /// <summary>
    /// The save is scheduled before the SDK report of the spent amount is sent.
    /// </summary>
    public void ConsumeDiamond(int consumeCount) {
        innerUserData.ConsumeDiamond((uint)consumeCount);

        SaveLocal();
        
        CMPlaySDKUtils.Instance.ReportConsumDiamond(consumeCount);
    }

    public void AddOwnedArtBookPiece(int artBookID, int addCount) {
        innerUserData.AddOwnedArtBookPiece(artBookID, addCount);
        SaveLocal();
    }

    /// <summary>
    /// Adds the pieces and makes sure the item's group is owned, which also records the group as a
    /// new book.
    /// </summary>
    public void UnlockByPiece(int artBookID, int addCount) {
        AddOwnedArtBookPiece(artBookID, addCount);
        int grpId = DataManager.GetArtBookGroupByArtBookID(artBookID);
        AddOwnedGroup(grpId);
    }


    public void ConsumeOwnedArtBookPiece(int artBookID) {
        innerUserData.ConsumeOwnedArtBookPiece(artBookID);
        SaveLocal();
    }

    public int GetOwnedArtBookPieceCount(int artBookID) {
        return innerUserData.GetOwnedArtBookPieceCount(artBookID);
    }

    public bool HasJigsawByID(int inID) {
        return innerUserData.HasJigsawByID(inID);
    }

    public bool GetOwnedArtBookPiecePreview(int artBookID) {
        return innerUserData.GetOwnedArtBookPiecePreview(artBookID);
    }

    /// <summary>
    /// The server is told only when the flag changed and is now true; a save is scheduled either
    /// way.
    /// </summary>
    public void SetOwnedArtBookPiecePreview(int artBookID, bool bPreview) {
        Debug.Log(" to set preview  " + artBookID + " : " + bPreview);
        bool bUpdate = innerUserData.SetOwnedArtBookPiecePreview(artBookID, bPreview);
        if (bUpdate && bPreview) {
            PolyClient.ClientApp.Instance.PreviewArtBookPiece(artBookID);
        }
        SaveLocal();
    }

    public void OpenCatCtrl() {
        PolyClient.ClientApp.Instance.EnterSpirit();
    }

    /// <summary>
    /// Without a network a no-connection message is shown. The one-second throttle starts even when
    /// the store manager is missing or refuses the purchase; the loading dialog and full-screen
    /// shade appear only when the purchase was started.
    /// </summary>
    public void BuyIAPItem(string productID) {
        if (Util.NetAvailable)
        {
            if (!CanIAP)
            {
                return;
            }
            IAPTime = IAPInterval;
            CanIAP = false;
            if (IAPButtonStoreManager.Instance != null && IAPButtonStoreManager.Instance.InitiatePurchase(productID)) {
                PlatformLoadingDialog.GetInstance().ShowLoadingDialog(null);
                Util.CallMethod("CtrlManager", "OpenFullShade");
            }
        }
        else
        {
            PopNoNet();
        }
    }

    /// <summary>
    /// Diamonds and spirits go to their counters, IDs from GoldBellID to BronzeBellID inclusive are
    /// bells, and any other ID is ignored.
    /// </summary>
    public void AddToPlayerByInIDAndCount(int id, int count) {
        if (id == UserData.DiamondID) {
            AddDiamondCount(count);
        } else if (id == UserData.SpiritID) {
            AddSpiritCount(count);
        } else if (id >= UserData.GoldBellID && id <= UserData.BronzeBellID) {
            AddCallCatBell(id, count);
        }
    }

    /// <summary>
    /// Both "foodId" and "time" must be present, or nothing changes.
    /// </summary>
    public void SetCatData(SimpleJson.JsonObject data) {
        if (data.ContainsKey("foodId") && data.ContainsKey("time")) {
            uint foodId = Convert.ToUInt32(data["foodId"]);
            uint catTime = Convert.ToUInt32(data["time"]);
            SetCatData(foodId, catTime);
        }
    }

    public void SetCatData(uint foodId, uint time) {
        innerUserData.CurrentCatFood = foodId;
        innerUserData.CatGoHomeTime = time;
        SaveLocal();
    }

    /// <summary>
    /// Cat state comes from two fields: food set with a go-home time means travelling, food with
    /// time 0 means ready to claim, both 0 means ready to feed. Food 0 with a time set matches
    /// none, and UpdateForCatTime clears that at login.
    /// </summary>
    public bool IsCatTravelling() {
        return innerUserData.CurrentCatFood > 0 && innerUserData.CatGoHomeTime != 0;
    }

    public bool CanClaimCat() {
        return innerUserData.CurrentCatFood > 0 && innerUserData.CatGoHomeTime == 0;
    }

    public bool CanFeedCat() {
        return innerUserData.CurrentCatFood == 0 && innerUserData.CatGoHomeTime == 0;
    }

    private bool bCatInMainLevel = false;
    public bool GetIsCatInMainLevel() {
        return bCatInMainLevel;
    }
    public void SetIsCatInMainLevel(bool bInMainLevel) {
        bCatInMainLevel = bInMainLevel;
    }

    /// <summary>
    /// VIP status only checks that an expiry time is set; this code does not compare it with the
    /// current time.
    /// </summary>
    public bool IsWeekVip() {
        return innerUserData.Vip1ExpireTime != 0;
    }

    public bool IsMonthVip() {
        return innerUserData.Vip2ExpireTime != 0;
    }

    public bool IsYearVip() {
        return innerUserData.Vip3ExpireTime != 0;
    }

    /// <summary>
    /// True when goods 210013 is in the first-buy list.
    /// </summary>
    public bool IsVIP0() {
        int goodID = 210013;
        return GetHasBuy(goodID);
    }

    public bool ShouldSkipAd() {
        return IsVip() || IsVIP0();
    }

    /// <summary>
    /// The longest active tier wins. Expiry seconds are turned into milliseconds for the date
    /// helper and shown in the current culture's short date format.
    /// </summary>
    public string GetVipEndTime() {
        if (IsYearVip()) {
            return DateWidget.ConvertLongDateTime(innerUserData.Vip3ExpireTime * 1000L).ToString("d");
        } else if (IsMonthVip()) {
            return DateWidget.ConvertLongDateTime(innerUserData.Vip2ExpireTime * 1000L).ToString("d");
        } else if (IsWeekVip()) {
            return DateWidget.ConvertLongDateTime(innerUserData.Vip1ExpireTime * 1000L).ToString("d");
        } else {
            return LangUtil.GetInstance().Localize("未激活");
        }
    }

    public bool IsVip() {
        return IsWeekVip() || IsMonthVip() || IsYearVip();
    }
    public bool HasTryVip() {
        return IsVip();
    }

    /// <summary>
    /// When BuyShopItem returns false the Lua function is disposed here; otherwise the purchase
    /// callback calls it with the result and disposes it.
    /// </summary>
    public void BuySpiritItem(int id, LuaFunction func) {
        bool result = PolyClient.ClientApp.Instance.BuyShopItem(id, PurchaseType.Spirit, (bool bSuccess, SimpleJson.JsonObject jsResult) => {
            if (func != null) {
                func.Call(bSuccess);
                func.Dispose();
            }
        });
        if (!result && func != null) {
            func.Dispose();
        }
    }

    /// <summary>
    /// Spirit taps are counted locally and sent in one batch by FlushSpirit.
    /// </summary>
    int spiritClickCount = 0;
    public void ClickSpirit() {
        ++spiritClickCount;
    }

    /// <summary>
    /// Sends the batched taps with the current spirit total and next spawn time, then resets the
    /// counter; nothing is sent when there were no taps.
    /// </summary>
    public void FlushSpirit() {
        if(spiritClickCount > 0) { 
            PolyClient.ClientApp.Instance.ClickSpirit(spiritClickCount, InnerData.PlayerSpiritInfo.TotalCount, InnerData.PlayerSpiritInfo.NextSpawnTime);
            spiritClickCount = 0;
        }
    }

    public void SetUsedFirstCharge(bool bUsed) {
        innerUserData.SetUsedFirstCharge(bUsed);
        SaveLocal();
    }

    public bool GetUsedFirstCharge() {
        return innerUserData.GetUsedFirstCharge();
    }

    /// <summary>
    /// Each product ID is stored at most once, and the first-buy list is what GetHasBuy checks.
    /// </summary>
    public void AddFirstBuy(int id) {
        if (!InnerData.FirstBuyIds.Contains(id)) {
            InnerData.FirstBuyIds.Add(id);
            SaveLocal();
        }
    }

    public bool GetHasBuy(int id) {
        return InnerData.FirstBuyIds.Contains(id);
    }

    /// <summary>
    /// Starts two download chains, one for images and one for wireframes, both starting from group
    /// 0.
    /// </summary>
    public void AutoDownloadDlc() {
        if (Util.NetAvailable) {
            LocalPatchInfo localPatch = LocalPatchInfo.GetInstance();
            if (localPatch.ShouldDownloadDlc()) {
                int groupId = 0;
                DownloadImageInfo(localPatch, groupId);
                DownloadWireframeInfo(localPatch, groupId);
            }
        }
    }

    /// <summary>
    /// Downloads one file at a time: the next name may move groupId forward through the ref, its
    /// completion records the finish for that group, and the search goes on from the following
    /// group until no name is returned.
    /// </summary>
    void DownloadImageInfo(LocalPatchInfo localPatch, int groupId) {
        string downloadImage = localPatch.GetNextDlcImageName(ref groupId);
        if (downloadImage != null) {
            DownloadManager.Instance.AddTaskByName(downloadImage, ()=>{
                localPatch.UpdateFinishCount(groupId, 0);
                DownloadImageInfo(localPatch, groupId + 1);
            }, 3);
        }
    }


    void DownloadWireframeInfo(LocalPatchInfo localPatch, int groupId) {
        string downloadWireframe = localPatch.GetNextDlcWireframeInfo(ref groupId);
        if (downloadWireframe != null) {
            DownloadManager.Instance.AddTaskByName(downloadWireframe, ()=>{
                localPatch.UpdateFinishCount(groupId, 1);
                DownloadWireframeInfo(localPatch, groupId + 1);
            }, 3);
        }
    }

    public bool HasFinishTutorial() {
        return innerUserData.HasFinishTutorial();
    }

    /// <summary>
    /// The server is told first, then the flag is set locally and saved.
    /// </summary>
    public void SetFinishTutorial() {
        PolyClient.ClientApp.Instance.FinishTutorial();
        innerUserData.SetFinishTutorial();
        SaveLocal();
    }

    public bool HasFinishAllCatTutorial() {
        return innerUserData.HasFinishAllCatTutorial();
    }

    public bool HasFinishFeedCatTutorial() {
        return innerUserData.HasFinishFeedCatTutorial();
    }

    public bool HasFinishCatFirstTutorial() {
        return innerUserData.HasFinishCatFirstTutorial();
    }

    /// <summary>
    /// Ignored once every cat tutorial step is finished, so a finished state is not sent again.
    /// </summary>
    public void SetFinishCatTutorial(int value) {
        if (HasFinishAllCatTutorial()) {
            return;
        }
        innerUserData.SetFinishCatTutorial(value);
        SaveLocal();
        PolyClient.ClientApp.Instance.SetFinishCatTutorial(value);
    }

    /// <summary>
    /// None of the popped-group methods schedule a save; their changes reach the file with the next
    /// save from elsewhere.
    /// </summary>
    public void AddPopedGroup(int groupID) {
        if (!HasPopedGroup(groupID)) {
            innerUserData.AddPopedGroup(groupID);
        }
    }

    public bool HasPopedGroup(int groupID) {
        return innerUserData.HasPopedGroup(groupID);
    }

    public void RemovePopedGroup(int groupID) {
        innerUserData.RemovePopedGroup(groupID);
    }

    public List<int> GetPopedGroup() {
        return innerUserData.GetPopedGroup();
    }

    /// <summary>
    /// Each ID is added at most once, and a save is scheduled only for a new one.
    /// </summary>
    public void AddBuyJigsaw(int id) {
        if (HasBoughtJigsaw(id)) {
            return;
        }
        InnerData.BuyJigsawList.Add(id);
        SaveLocal ();
    }

    public bool HasBoughtJigsaw(int id) {
        foreach (int item in InnerData.BuyJigsawList) {
            if (item == id) {
                return true;
            }
        }
        return false;
    }

    public bool HasLocalData() {
        int count = InnerData.GetOwnedJigsawCount();
        return count > 0;
    }

    public bool HasNet() {
        return true;
    }

    public bool IsNetAvailable() {
        return true;
    }

    public void PopNoNet() {
        PopNoNet("UITopCanvas");
    }

    public void PopNoNet(string defaultCanvas) {
        Util.CallMethod("MessageBoxYesCtrl", "PopMessageBox", LangUtil.GetInstance().Localize("与服务器的连接断开请稍后重试"), defaultCanvas);
    }

    /// <summary>
    /// iOS devices and the macOS editor open the iOS store page; every other platform opens the
    /// Android store page.
    /// </summary>
    public void PopToUpdate() {
        string url;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor) {
            url = "https://itunes.apple.com/app/idYOUR_APP_ID";
        } else {
            url = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
        }
        Application.OpenURL(url);
    }
    /// <summary>
    /// Wraps the Lua function so it is called once and disposed when the download finishes.
    /// </summary>
    public void DownloadResource(string path, LuaFunction func) {
        DownloadResource(path, ()=>{
            if (func != null) {
                func.Call();
                func.Dispose();
            }
        });
    }

    private void DownloadResource(string path, Action func) {
        UnitySingleton<DownloadManager>.Instance.AddTask(path, func, 3);
    }

    public void UpdateSpiritInfo(SimpleJson.JsonObject result) {
    }

    /// <summary>
    /// Catches up on spawns that fell due while the app was closed. With 1 per spawn, 300 seconds
    /// apart, a cap of 10, 7 spirits and the next spawn due 650 seconds ago, three rounds give 10
    /// and stop, with the next spawn time set to 0.
    /// </summary>
    public void UpdateSpiritInfo() {
        InitSpirit();
        if (InnerData.PlayerSpiritInfo.NextSpawnTime > 0) {
            int curTime = (int)GameUtil.GetUtcTime();
            uint maxCount = DataManager.GetCatConfig<uint>("maxSpawnCount");
            // A next spawn time of 0 means the cap was reached and spawning waits until
            // UpdateSpiritSpawnTime sets a new time.
            while (curTime - (int)InnerData.PlayerSpiritInfo.NextSpawnTime >= 0) {
                InnerData.PlayerSpiritInfo.TotalCount += DataManager.GetCatConfig<uint>("everySpawnCount");
                if (InnerData.PlayerSpiritInfo.TotalCount >= maxCount) {
                    InnerData.PlayerSpiritInfo.TotalCount = maxCount;
                    InnerData.PlayerSpiritInfo.NextSpawnTime = 0;
                    break;
                }
                InnerData.PlayerSpiritInfo.NextSpawnTime += DataManager.GetCatConfig<uint>("spawnSpriteTime");
            }
            SaveLocal();
        }
    }

    /// <summary>
    /// Only creates spirit info when none exists, starting at the configured count with the first
    /// spawn one interval from now.
    /// </summary>
    void InitSpirit() {
        if (InnerData.PlayerSpiritInfo == null) {
            InnerData.PlayerSpiritInfo = new SpiritInfo();
            InnerData.PlayerSpiritInfo.TotalCount = DataManager.GetCatConfig<uint>("initSprite");
            InnerData.PlayerSpiritInfo.NextSpawnTime = (uint)GameUtil.GetUtcTime() + DataManager.GetCatConfig<uint>("spawnSpriteTime");
        }
    }

    /// <summary>
    /// The new spawn time is counted from now, not from the previous spawn time.
    /// </summary>
    public void UpdateSpiritSpawnTime(uint time) {
        InnerData.PlayerSpiritInfo.NextSpawnTime = (uint)GameUtil.GetUtcTime() + time;
        SaveLocal();
    }

    /// <summary>
    /// Never goes below zero; with 0 spirits nothing changes and nothing is saved.
    /// </summary>
    public void UpdateTotalSpiritCount() {
        if (InnerData.PlayerSpiritInfo.TotalCount >= 1) {
            InnerData.PlayerSpiritInfo.TotalCount--;
            SaveLocal();
        }
    }
        

    /// <summary>
    /// The heart recount runs first because AutoGiveStarBonus grants furniture by heart total; the
    /// daily reset and cat time fix run last.
    /// </summary>
    public void UpdateForLogin() {
        AutoCalculateHeartCount();
        AutoFinishCollection();
        AutoGiveBook();
        AutoGiveLoginbonusBook();
        AutoGiveStarBonus();
        UpdatePopedGroup();
        UpdateDailyrefreshTime ();
        UpdateForCatTime();
    }

    void UpdatePopedGroup() {
        innerUserData.UpdatePopedGroup();
    }

    /// <summary>
    /// Grants each star bonus furniture unlocked at the current heart total that is not already
    /// owned.
    /// </summary>
    void AutoGiveStarBonus()
    {
        int[] starBonusIDs = DataManager.GetStarBonusIDByHeartCount(GetHeartCount());
        for(int i = 0; i < starBonusIDs.Length; i++)
        {
            if(!HasOwnedFurnitureByID(starBonusIDs[i]))
                AddFurniture(starBonusIDs[i]);
        }
    }

    /// <summary>
    /// Each login bonus ID is either a group, which is granted, or a jigsaw, whose group is granted
    /// and which is added with no pieces assembled; an ID that is neither is skipped.
    /// </summary>
    void AutoGiveLoginbonusBook()
    {
        int[] loginBonusBookIDs = DataManager.GetLoginBonusBookID();
        for(int i = 0; i < loginBonusBookIDs.Length; i++)
        {
            if(DataManager.IsGroupID(loginBonusBookIDs[i]))
            {
                AddOwnedGroupForVipGet (loginBonusBookIDs [i]);
            }
            else if(DataManager.IsJigsawID(loginBonusBookIDs[i]))
            {
                int groupID = DataManager.GetArtBookGroupID (loginBonusBookIDs [i]);
                AddOwnedGroupForVipGet (groupID);
                List<int> list = new List<int> ();
                AddToPlayerOwnedJigsaw (loginBonusBookIDs [i], list);
            }
        }
    }

    /// <summary>
    /// Rebuilds the heart total from completed jigsaws and overwrites the stored value: two done
    /// jigsaws worth 3 and 5 hearts give 8.
    /// </summary>
    void AutoCalculateHeartCount() {
        int bookHeart = 0;
        foreach (JigsawData itemData in InnerData.OwnedJigsaw) {
            if (itemData.HasDoneOnce) {
                int heartCount = DataManager.GetArtBookHeartCount(itemData.IJigsawID);
                bookHeart += heartCount;
            }
        }
        ResetHeartCount(bookHeart);
        Debug.Log("Reset heart count " + bookHeart);
    }

    /// <summary>
    /// Grants every configured starting group not yet owned, without marking it as new.
    /// </summary>
    void AutoGiveBook() {
        int[] initBookIDs = DataManager.GetAllCanGetBookIDs();
        for(int i = 0; i < initBookIDs.Length; i++) {
            if(!HasOwnedGroup(initBookIDs[i])) {
                AddOwnedGroupForVipGet(initBookIDs[i]);
            }
        }
    }

    /// <summary>
    /// Clears a leftover go-home time when no food is set, then refreshes the cat notification
    /// time.
    /// </summary>
    void UpdateForCatTime() {
        if (innerUserData.CurrentCatFood == 0 && innerUserData.CatGoHomeTime > 0) {
            innerUserData.CatGoHomeTime = 0;
            SaveLocal();
        }
        UpdateCatNotifyTime();
    }

    /// <summary>
    /// Judges each group once, using the two lists to skip groups already decided. A group counts
    /// as finished only when all its configured jigsaws are done, and is then added to the
    /// collection as an unviewed theme.
    /// </summary>
    void AutoFinishCollection() {
        List<int> unFinishList = new List<int>();
        List<int> finishGet = new List<int>();
        foreach (JigsawData itemData in InnerData.OwnedJigsaw) {
            int groupId = DataManager.GetArtBookGroupID(itemData.IJigsawID);
            if (unFinishList.IndexOf(groupId) >= 0 || finishGet.IndexOf(groupId) >= 0) {
                continue;
            }
            if (!itemData.HasDoneOnce) {
                unFinishList.Add(groupId);
                continue;
            }
            if (!CheckGroupFinish(groupId)) {
                unFinishList.Add(groupId);
            } else {
                finishGet.Add(groupId);
                SendMsgCollectionNewTheme(groupId);
            }
        }
    }

    /// <summary>
    /// A group with no configured items is never finished.
    /// </summary>
    public bool CheckGroupFinish(int groupId) {
        int[] itemIds = DataManager.GetArtBookIDsByArtBookGroupID(groupId);
        if (itemIds.Length == 0) {
            return false;
        }
        for (int i = 0; i < itemIds.Length; ++i) {
            if (!GetHasDone(itemIds[i])) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A stored time of 0 or one already passed triggers one reset and moves the time to the next
    /// day; missing several days still gives only one reset.
    /// </summary>
    void UpdateDailyrefreshTime()
    {
        if (innerUserData.DailyRefreshTime == 0 || GameUtil.GetUtcTime () >= innerUserData.DailyRefreshTime) {
            innerUserData.DailyRefreshTime = (uint)GameUtil.GetNextDayUtcTime ();
            ResetAllDailyItems ();
        }
    }

    /// <summary>
    /// Resets the daily spirit purchase counts, the call-cat-back usage counters and the user
    /// screening state.
    /// </summary>
    void ResetAllDailyItems()
    {
        ResetPurchaseSpriteCount ();
        ResetCallBackInfo ();
        UserScreeningHelper.Instance.DailyRset ();
    }

    //客户端预生成猫粮掉落基本逻辑
    public SimpleJson.JsonObject PreGenerateCatPiece(int foodId) {
        // This feed counts as one more than the stored feeds for the food, which picks the level
        // that gets one bonus piece. Pieces are granted while the drop is generated, and the reply
        // lists them for the server.
        int feedFoodCount = GetFeedCatCount(foodId) + 1;
        int additionLevel = DataManager.GetAdditionalCatLevel(foodId, feedFoodCount);
        List<int> ids = new List<int>();
        List<int> idCounts = new List<int>();
        List<int> allCounts = new List<int>();
        // One count per level from Common to Epic in order; the later i − 1 indexing relies on
        // Common being 1.
        for (int i = ArtbookLevel.Common; i <= ArtbookLevel.Epic; ++i) {
            int count = DataManager.GetCatFood<int>((int)innerUserData.CurrentCatFood, "produce" + i);
            if (additionLevel == i) {
                count += 1;
            }
            allCounts.Add(count);
        }
        // Auto-get items of unlocked groups take their pieces first, lowering the level counts,
        // and only what is left is drawn from the random pools.
        GetAutoGetPiece(ref ids, ref idCounts, ref allCounts);
        for (int i = ArtbookLevel.Common; i <= ArtbookLevel.Epic; ++i) {
            int levelCount = allCounts[i - 1];
            if (levelCount > 0) {
                GivePiece(i, levelCount, ref ids, ref idCounts);
            }
        }
        SimpleJson.JsonObject rsp = new SimpleJson.JsonObject();
        // The lists are copied here, so pieces added further down for attendance are not in "ids"
        // and "counts"; they go under their own keys.
        rsp["ids"] = new List<int>(ids);
        rsp["counts"] = new List<int>(idCounts);
        rsp["additionalLevel"] = additionLevel;
        
        //累计登录
        int attendancePerFeed = DataManager.GetCatFood<int>((int)innerUserData.CurrentCatFood, "Attendance");
        if (attendancePerFeed > 0) {
            int rareThreshold = DataManager.GetCatFood<int>((int)innerUserData.CurrentCatFood, "produce2Value");
            int epicThreshold = DataManager.GetCatFood<int>((int)innerUserData.CurrentCatFood, "produce3Value");
            List<int> extralIds = new List<int>();
            List<int> extralIdCounts = new List<int>();
            // A threshold is crossed when the value before this feed is below it and the value
            // after is at or above it: attendance 8, 3 per feed and a rare threshold of 10 gives
            // the rare bonus.
            if (innerUserData.CatAttendance < rareThreshold && innerUserData.CatAttendance + attendancePerFeed >= rareThreshold) {
                GivePiece(ArtbookLevel.Rare, DataManager.GetCatFood<int>((int)innerUserData.CurrentCatFood, "produce2Count"), ref extralIds, ref extralIdCounts);
            }
            if (innerUserData.CatAttendance < epicThreshold && innerUserData.CatAttendance + attendancePerFeed >= epicThreshold) {
                GivePiece(ArtbookLevel.Epic, DataManager.GetCatFood<int>((int)innerUserData.CurrentCatFood, "produce3Count"), ref extralIds, ref extralIdCounts);
            }
            // An Epic draw earlier in this call has already reset attendance to 0 inside
            // GivePiece, so this feed's amount is then counted from zero.
            innerUserData.CatAttendance += Convert.ToUInt32(attendancePerFeed);
            if (extralIds.Count > 0) {
                ids.AddRange(extralIds);
                idCounts.AddRange(extralIdCounts);
                rsp["attendanceIds"] = extralIds;
                rsp["attendanceCounts"] = extralIdCounts;
            }
        }
        return rsp;
    }

    //客户端领取猫粮掉落
    //有猫粮
    public SimpleJson.JsonObject ClientClaimCatPiece() {
        // The drop is generated, and its pieces granted, before the feed count is raised, so the
        // feed count used is the one before this claim plus one.
        SimpleJson.JsonObject rsp = PreGenerateCatPiece((int)innerUserData.CurrentCatFood);
        AddFeedCatCount((int)innerUserData.CurrentCatFood);
        List<int> ids = new List<int>();
        List<int> idCounts = new List<int>();

        // The base lists hold boxed ints taken from List<int>, so both Convert.ToInt32 and the
        // direct casts below read them.
        foreach (var val in rsp["ids"] as System.Collections.IEnumerable) {
            ids.Add(Convert.ToInt32(val));
        }
        foreach (var val in rsp["counts"] as System.Collections.IEnumerable) {
            idCounts.Add(Convert.ToInt32(val));
        }
        if (rsp.ContainsKey("attendanceIds")) {
            foreach (var val in rsp["attendanceIds"] as System.Collections.IEnumerable) {
                ids.Add((int)val);
            }
            foreach (var val in rsp["attendanceCounts"] as System.Collections.IEnumerable) {
                idCounts.Add((int)val);
            }
        }
        // The food ID is copied into the server reply before SetCatData clears it, so the reply
        // still names the food that was claimed.
        rsp["foodId"] = innerUserData.CurrentCatFood;
        SetCatData(0u, 0u);
        SaveLocal();
        SimpleJson.JsonObject pieces = new SimpleJson.JsonObject();
        pieces["ids"] = ids;
        pieces["counts"] = idCounts;
        SimpleJson.JsonObject result = new SimpleJson.JsonObject();
        result["pieces"] = pieces;
        rsp["time"] = PolyClient.ClientApp.Instance.GetClientUtcTime();
        result["serverJson"] = rsp;
        return result;
    }

    /// <summary>
    /// Draws pieces of one level from its pool and, when the pool runs short, refills it and draws
    /// again until the count is met, a refill adds nothing, or eleven refills have run.
    /// </summary>
    void GivePiece(int level, int count, ref List<int> ids, ref List<int> idCounts) {
        List<int> result = new List<int>();
        List<int> counts = new List<int>();

        GetPieceFromPool (level, count, ref result, ref counts);
        int ownCount = GetTotalCount(counts);

        int addLimit = 10;
        while(ownCount < count) {
            if(!GeneratePiecePool(level)) {
                Debug.Log("pool is empty for level:" + level);
                break;
            }
            GetPieceFromPool (level, count - ownCount, ref result, ref counts);
            ownCount = GetTotalCount(counts);
            if (addLimit-- <= 0) {
                break;
            }
        }

        // Every Epic draw resets attendance, whether it comes from the regular drop or from the
        // attendance bonus.
        if (level == ArtbookLevel.Epic) {
            innerUserData.CatAttendance = 0;
        }
        ids.AddRange (result);
        idCounts.AddRange (counts);
    }

    int GetTotalCount(List<int> counts) {
        int sum = 0;
        foreach (int val in counts) {
            sum += val;
        }
        return sum;
    }

    /// <summary>
    /// Picks random items from every pool of the level. Items with no unlock count or already full
    /// are dropped from the pool. Asking for 5 with an item needing 3 gives 3 and removes it; a
    /// next item needing 4 then gets 2 and stays.
    /// </summary>
    void GetPieceFromPool(int level, int count, ref List<int> ids, ref List<int> idCounts) {
        foreach (PoolInfo item in innerUserData.PiecesPools)
        {
            if(item.ILevel == level)
            {
                while (item.Pools != null && item.Pools.Count > 0 && count > 0)
                {
                    // GetRandomInRange leaves out its upper end, so any index of the pool can be
                    // drawn.
                    int rd = GameUtil.GetRandomInRange(0, item.Pools.Count);
                    int itemId = item.Pools[rd];
                    int unlockCount = DataManager.GetArtbookUnlockPieceCount(itemId);
                    if(unlockCount <= 0)
                    {
                        item.Pools.RemoveAt(rd);
                        continue ;
                    }

                    int itemCount = GetOwnedArtBookPieceCount(itemId);
                    int requireCount = unlockCount - itemCount;

                    if(requireCount <= 0)
                    {
                        item.Pools.RemoveAt(rd);
                        continue;
                    }
                    // When fewer pieces are left to give than the item needs, those are given
                    // and the item stays in the pool.
                    if(count < requireCount)
                    {
                        ids.Add(itemId);
                        idCounts.Add(count);
                        UnlockByPiece(itemId, count);
                        count = 0;
                    }
                    else {
                        ids.Add(itemId);
                        idCounts.Add(requireCount);
                        UnlockByPiece(itemId, requireCount);
                        count = count - requireCount;
                        item.Pools.RemoveAt(rd);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The pool size comes from config, for example "pool2Count" for level 2. A newbie pool is
    /// first filled from the newbie set of items.
    /// </summary>
    bool UpdatePool(ref PoolInfo item) {
        bool bAdd = false;
        string poolCountKey = string.Format("pool{0}Count", item.ILevel);
        int count = DataManager.GetCatConfig<int>(poolCountKey);
        List<int> result = GetNextPiecePool (item.ILevel, count, item.IsNewbie ? 1 : 0);
        if(result.Count > 0) {
            bAdd = true;
            item.Pools.AddRange(result);
        }

        // When the newbie set runs short, the flag is cleared for good and the shortfall is filled
        // from the general set.
        if(result.Count < count && item.IsNewbie) {
            //remove newbie filter for next pool  to exclude not-exist-in-pool data 
            int newbieLeft = count - result.Count;
            item.IsNewbie = false;
            List<int> second = GetNextPiecePool(item.ILevel, newbieLeft, 0);
            if(second.Count > 0) {
                bAdd = true;
                item.Pools.AddRange(second);
            }
        }

        return bAdd;
    }

    /// <summary>
    /// Refills the first pool of the level, or creates a newbie pool for it; the new pool is stored
    /// even when it got no items. Returns whether any item was added.
    /// </summary>
    bool GeneratePiecePool(int level) {
        bool bAdd = false;
        bool bExist = false;
        for (int i = 0; i < innerUserData.PiecesPools.Count; i++) {
            PoolInfo innerItem = innerUserData.PiecesPools[i];
            if(innerItem.ILevel == level)
            {
                bExist = true;
                bAdd = UpdatePool(ref innerItem);
                break;
            }
        }
        // A level without a pool gets one here, so the first draw for each level starts from the
        // newbie set.
        if(!bExist) {
            PoolInfo innerItem = new PoolInfo();
            innerItem.ILevel = level;
            innerItem.IsNewbie = true;
            bAdd = UpdatePool(ref innerItem);
            innerUserData.PiecesPools.Add(innerItem);
        }

        return bAdd;
    }

    List<int> GetNextPiecePool(int level, int count, int isNewbie) {
        int[] ids = DataManager.GetAllPieceInfos(level, isNewbie);
        List<int> validPool = new List<int>();
        foreach (int id in ids) {
            if (innerUserData.GetJigsawDataByID(id) != null || IsPieceFull(id)) {
                continue;
            }
            validPool.Add(id);
        }
        List<int> result = new List<int>();
        // Draws without replacement, so one refill never holds an item twice, and it stops early
        // when candidates run out.
        while (result.Count < count) {
            if (validPool.Count == 0) {
                break;
            }
            // GetRandomInRange leaves out its upper end, so Count lets every candidate be drawn.
            int rd = GameUtil.GetRandomInRange(0, validPool.Count);
            result.Add(validPool[rd]);
            validPool.RemoveAt(rd);
        }
        return result;
    }

    /// <summary>
    /// A group counts as unlocked for VIPs, when the heart total reaches its requirement, or once
    /// it is in the collection.
    /// </summary>
    bool IsOwnedGroupUnlock(int groupId) {
        if (IsVip()) {
            return true;
        }
        int needHeartCount = DataManager.GetUnlockHeartCount(groupId);
        if (GetHeartCount() >= needHeartCount) {
            return true;
        }
        if (HasCollectioned(groupId)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the owned groups in order and gives the remaining pieces of each unowned auto-get item
    /// in unlocked groups, up to what is left for that item's level. With level counts [2,1,0] and
    /// a level-1 item needing 3, it gives 2 and leaves [0,1,0].
    /// </summary>
    void GetAutoGetPiece(ref List<int> ids, ref List<int> idCounts, ref List<int> allCounts) {
        foreach (int groupId in innerUserData.OwnedJigsawGroup) {
            if (!IsOwnedGroupUnlock(groupId)) {
                continue;
            }
            int[] autoGetIds = DataManager.GetAutoGetPiecesInGroup(groupId);
            foreach (int itemId in autoGetIds) {
                if (innerUserData.GetJigsawDataByID(itemId) != null) {
                    continue;
                }

                int unlockCount = DataManager.GetArtbookUnlockPieceCount(itemId);
                int itemCount = GetOwnedArtBookPieceCount(itemId);
                int requireCount = unlockCount - itemCount;

                if (requireCount <= 0) {
                    continue;
                }
                int curItemLv = DataManager.GetGroupLevelByArtBookID(itemId);
                int lvCount = allCounts[curItemLv - 1];
                if (lvCount > 0) {
                    lvCount = Math.Min(lvCount, requireCount);
                    ids.Add(itemId);
                    idCounts.Add(lvCount);
                    UnlockByPiece(itemId, lvCount);
                    allCounts[curItemLv - 1] -= lvCount;
                    // Stops as soon as every level count is used up; a level that is empty only
                    // skips its own items.
                    if (allCounts[curItemLv - 1] <= 0 && IsListEmpty(allCounts)) {
                        return ;
                    }
                } else if (IsListEmpty(allCounts)) {
                    return ;
                }
            }
        }
    }

    /// <summary>
    /// True when no value is positive, including for an empty list.
    /// </summary>
    bool IsListEmpty(List<int> testList) {
        foreach (int item in testList) {
            if (item > 0) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// An item whose unlock count is 0 or less counts as full.
    /// </summary>
    bool IsPieceFull(int id) {
        int unlockCount = DataManager.GetArtbookUnlockPieceCount(id);
        return GetOwnedArtBookPieceCount(id) >= unlockCount;
    }

    public string GetUserID() {
        return innerUserData.UserId;
    }

    Coroutine ensureArtbookCo;
    /// <summary>
    /// Races a five-second timer against downloading the image files for the groups of the received
    /// items, and runs func from whichever finishes first; clearing ensureArtbookCo keeps the other
    /// path from calling it again.
    /// </summary>
    public void EnsureArtbookExist(SimpleJson.JsonObject data, Action<IList, IList> func) {
        ensureArtbookCo = StartCoroutine(EnsureFinishArtbook(data, func));

        IList ids = data["ids"] as IList;
        IList counts = data["counts"] as IList;
        if (ids != null && counts != null && ids.Count == counts.Count) {
            LocalPatchInfo localPatch = LocalPatchInfo.GetInstance();
            List<string> fileNames = new List<string>();
            for (int i = 0; i < ids.Count; ++i) {
                int itemId = System.Convert.ToInt32(ids[i]);
                int groupId = DataManager.GetArtBookGroupByArtBookID(itemId);
                string imageName = localPatch.GetDownloadImageNameByGroupId(groupId);
                if (imageName != null && fileNames.IndexOf(imageName) < 0) {
                    fileNames.Add(imageName);
                }
            }
            // With nothing to download the timer is stopped and func runs at once with the
            // received lists.
            if (fileNames.Count == 0) {
                if (ensureArtbookCo != null) {
                    StopCoroutine(ensureArtbookCo);
                    ensureArtbookCo = null;
                    if (func != null) {
                        func(ids, counts);
                    }
                }
            } else {
                foreach (string fileName in fileNames) {
                    // Each file removes its name when done, and only the last one to finish, with
                    // the timer still pending, calls func.
                    DownloadManager.Instance.AddTaskByName(fileName, ()=>{
                        fileNames.Remove(fileName);
                        if (fileNames.Count == 0 && ensureArtbookCo != null) {
                            StopCoroutine(ensureArtbookCo);
                            ensureArtbookCo = null;
                            if (func != null) {
                                func(ids, counts);
                            }
                        }

                    }, 3);
                }
            }
        }
    }

    System.Collections.IEnumerator EnsureFinishArtbook(SimpleJson.JsonObject data, Action<IList, IList> func) {
        yield return new WaitForSeconds(5);
        // The handle is cleared before func runs so later download completions see it as null and
        // do not call func a second time.
        ensureArtbookCo = null;
        if (func != null) {
            IList ids = data["ids"] as IList;
            IList counts = data["counts"] as IList;
            if (ids != null && counts != null && ids.Count == counts.Count) {
                func(ids, counts);
            }
        }
    }

    /// <summary>
    /// Adds ".html" unless the name already ends in "html", so "tos" opens "tos.html", and opens
    /// the page in the external browser.
    /// </summary>
    public void OpenWebView(string webName) {
        if (!webName.EndsWith("html")) {
            webName += ".html";
        }
        string url = "http://www.studio.example/protocol/site/" + webName;
        Application.OpenURL(url);
    }
    void OpenLocalWebPage(string webName) {
        GameObject res =  LuaHelper.GetResManager().LoadAssetByAssetName ("UI/Main/UniWebView", ".prefab", "Assets/Content/Prefabs/AB_Prefab", "") as GameObject;
        GameObject item = GameObject.Instantiate(res);
        UniWebView webView = item.GetComponent<UniWebView>();
        string whichUrl = Path.Combine("file://" + Util.DataPath, webName); 
        webView.Load(whichUrl, false);
    }

    /// <summary>
    /// Reads the version and build number from the AssetBundleManager_FW asset loaded from
    /// Resources.
    /// </summary>
    public string GetVersionStr() {
        AssetBundleManager res = Resources.Load<AssetBundleManager>("AssetBundleManager_FW");
        string result = string.Format("version:[{0}], build:[{1}]", res.buildVersionConfig.applicationVersion, res.buildVersionConfig.buildVersionNumber);
        return result;
    }

    public void ResetAllVipTime() {
        innerUserData.Vip1ExpireTime = 0;
        innerUserData.Vip2ExpireTime = 0;
        innerUserData.Vip3ExpireTime = 0;
        SaveLocal();
    }

    /// <summary>
    /// Type 1, 2 and 3 set the week, month and year VIP expiry; any other type changes and saves
    /// nothing.
    /// </summary>
    public void SetVipTime(int type, uint time) {
        if (type == 1) {
            innerUserData.Vip1ExpireTime = time;
        } else if (type == 2) {
            innerUserData.Vip2ExpireTime = time;
        } else if (type == 3) {
            innerUserData.Vip3ExpireTime = time;
        } else {
            return;
        }
        SaveLocal();
    }

    /// <summary>
    /// True for a VIP whose next chest claim time has passed; CanPlayVIPSlots uses the same test.
    /// </summary>
    public bool AllowPopPurchaseVIP() {
        return IsVip() && GameUtil.GetUtcTime() > GetNextVIPChestClaimTime();
    }

    public void ScoreCurrentGame() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call ("ScoreGame");
        FW_SystemSetting.Instance.SetScoreGame(true);
    }

    // notify player data that app is on foreground or background
    public void OnApplicationActive(bool bActive) {
        // When going inactive a pending save is written at once, since Update may not run again; a
        // failed write sets the flag again.
        if (!bActive && bNeedSave) {
            bNeedSave = false;
            DoSaveLocal();
        }
    }

    public bool UUIDIsEvenNumber() {
        LoginComponent loginComp = ClientApp.Instance.GetComponent<LoginComponent>();
        return loginComp.IsEven();
    }

    /// <summary>
    /// A stored index of 0 makes the login bonus data be recomputed before the index is read again.
    /// </summary>
    public int GetNextClaimIndex() {
        if (innerUserData.GetNextClaimIndex() == 0) {
            innerUserData.UpdateLoginBonusIndexData();
        }
        return innerUserData.GetNextClaimIndex();
    }

    public int GetLastClaimIndex() {
        return innerUserData.GetLastClaimIndex();
    }

    /// <summary>
    /// Moves to the next bonus index and claim time, saves, then tells the server about the claim.
    /// </summary>
    public void UpdateNextClaimIndex() {
        innerUserData.UpdateLoginBonusIndexData();
        innerUserData.UpdateNextClaimTime();
        SaveLocal();
        ClientApp.Instance.ClaimLoginBonus();
    }

    public double GetNextClaimTime() {
        return innerUserData.GetNextClaimTime();
    }

    public void UpdateNextVIPChestClaimTime() {
        innerUserData.UpdateNextVIPChestClaimTime();
        SaveLocal();
    }

    public bool CanPlayVIPSlots() {
        if (IsVip() && GameUtil.GetUtcTime() > GetNextVIPChestClaimTime()) {
            return true;
        }
        return false;
    }

    public double GetNextVIPChestClaimTime() {
        return innerUserData.GetNextVIPChestClaimTime();
    }

    public void SetCurChestBoxID(int id) {
        innerUserData.SetCurStarChestBoxID(id);
        SaveLocal();
    }

    /// <summary>
    /// Values below 1 read as box 1.
    /// </summary>
    public int GetCurChestBoxID() {
        if (innerUserData.GetCurStarChestBoxID() < 1) {
            return 1;
        }
        return innerUserData.GetCurStarChestBoxID();
    }

    public bool HasOwnedFurnitureByID(int id) {
        return innerUserData.HasFurniture(id);
    }

    public bool HasOwnedFurnitureInfoByIndex(int index) {
        return innerUserData.HasOwnedThisFurnitureInfoByIndex(index);
    }

    public void AddFurniture(int id) {
        innerUserData.AddFurniture(id);
        SaveLocal();
    }

    /// <summary>
    /// Unlike AddFurniture, this also tells the server about the unlock.
    /// </summary>
    public void UnlockFurniture(int id) {
        AddFurniture(id);
        PolyClient.ClientApp.Instance.UnlockFurniture(id);
    }

    public int GetCurFurnitureIDByIndex(int index) {
        return innerUserData.GetCurFurnitureIDByIndex(index);
    }

    public void UpdateFurnitureInfo(int index, int furnitureID) {
        innerUserData.UpdateFurnitureInfo(index, furnitureID);
        SaveLocal();
    }

    /// <summary>
    /// Gaining focus clears notifications; pausing or quitting schedules one with argument 0.
    /// </summary>
    void OnApplicationFocus(bool focus) {
        if(focus) {
            LocalNotificationManager.CleanNotification();
        }
    }

    void OnApplicationPause(bool pause) {
        if(pause) {
            LocalNotificationManager.SendNotification(0);
        }
    }

    void OnApplicationQuit() {
        LocalNotificationManager.SendNotification(0);
    }

    public void SetMsgKey(long key) {
        InnerData.MsgKey = key;
        SaveLocal();
    }

    public long GetMsgKey() {
        return InnerData.MsgKey;
    }

    // Call Cat Back Related
    public CallCatBackInfo GetCallCatBackInfo() {
        // Creates default info, with one gold bell and zero counters, when none exists or the
        // feed-cat tutorial is not finished, so any stored info is replaced on every call until
        // that tutorial is done.
        if(innerUserData.PCallCatBackInfo == null || !HasFinishFeedCatTutorial()) {
            CallCatBackInfo callCat = new CallCatBackInfo();
            callCat.IBellCount = 0;
            callCat.IUseDiamondTimes = 0;
            callCat.IUseVipTimes = 0;
            callCat.IUseAdsTimes = 0;
            callCat.IBronzeBellCount = 0;
            callCat.ISilverBellCount = 0;
            callCat.IGoldBellCount = 1;
            callCat.ICurWatchAdsTimes = 0;
            innerUserData.PCallCatBackInfo = callCat;
            SaveLocal();
        }
        return innerUserData.PCallCatBackInfo;
    }

    /// <summary>
    /// Each call to GetCallCatBackInfo can reset the info, so all three reads go through it.
    /// </summary>
    public int GetOwnedBellCount() {
        int sum = (int)(GetCallCatBackInfo().IBronzeBellCount + GetCallCatBackInfo().ISilverBellCount + GetCallCatBackInfo().IGoldBellCount);
        return sum;
    }

    /// <summary>
    /// Copies the usage counters and bell counts from the given info into the stored one;
    /// IBellCount is not copied. A null info changes nothing and is not sent.
    /// </summary>
    public void UpdateCallBackInfo(CallCatBackInfo info, int iAction, int iBellId) {
        if(info == null) return;
        CallCatBackInfo item = innerUserData.PCallCatBackInfo;
        item.IUseDiamondTimes = info.IUseDiamondTimes;
        item.IUseVipTimes = info.IUseVipTimes;
        item.IUseAdsTimes = info.IUseAdsTimes;
        item.IBronzeBellCount = info.IBronzeBellCount;
        item.ISilverBellCount = info.ISilverBellCount;
        item.IGoldBellCount = info.IGoldBellCount;
        item.ICurWatchAdsTimes = info.ICurWatchAdsTimes;
        if (item.IBronzeBellCount < 0) {
            item.IBronzeBellCount = 0;
        }
        if (item.ISilverBellCount < 0) {
            item.ISilverBellCount = 0;
        }
        if (item.IGoldBellCount < 0) {
            item.IGoldBellCount = 0;
        }
        SaveLocal();
        PolyClient.ClientApp.Instance.UpdateCallCatBackInfo(iAction, iBellId);
    }

    /// <summary>
    /// The daily reset clears the usage counters and IBellCount but keeps the bronze, silver and
    /// gold bell counts.
    /// </summary>
    public void ResetCallBackInfo() {
        CallCatBackInfo item = GetCallCatBackInfo();
        item.IUseDiamondTimes = 0;
        item.IUseVipTimes = 0;
        item.IUseAdsTimes = 0;
        item.IBellCount = 0;
        item.ICurWatchAdsTimes = 0;
        SaveLocal();
    }

    /// <summary>
    /// Finds how many seconds the recall takes off the trip: action 1 by bell, 2 by diamond use
    /// count, 3 for VIPs and 6 for ads; any other action takes off 0.
    /// </summary>
    public void onDelegateCallCatBack(int iAction, int iBellId) {
        CallCatBackInfo callCatInfo = innerUserData.PCallCatBackInfo;
        uint recallSeconds = 0;
        if(iAction == 1) {
            int[] bellIds = DataManager.GetAllCatBellIds();
            int[] bellTimes = DataManager.GetAllCatBelltimeConsumes();
            for (int i = 0; i < bellIds.Length; ++i) {
                if (iBellId == bellIds[i]) {
                    recallSeconds = Convert.ToUInt32(bellTimes[i]);
                }
            }
        } else if(iAction == 2) {
            // The key depends on the diamond uses so far: after 2 uses it reads
            // "DiamondRecall02time".
            recallSeconds = DataManager.GetCatConfig<uint>(string.Format("DiamondRecall0{0}time", callCatInfo.IUseDiamondTimes));
        } else if(iAction == 3) {
            recallSeconds = DataManager.GetCatConfig<uint>("VIPRecallTime");
        } else if(iAction == 6) {
            recallSeconds = DataManager.GetCatConfig<uint>("guanggaoRecallTime");
        }

        DateTime returnTime =  FW_SystemSetting.Instance.GetNeedNotificationTime();
        returnTime = returnTime.AddSeconds(-Convert.ToInt64(recallSeconds));
        // The return time is the notification time minus the recall. Due in 1800 seconds with a
        // 3600-second recall, the cat is home at once; with 600 seconds it returns in 1200 and the
        // go-home time drops by 600.
        if(returnTime < DateTime.Now) {
            FW_SystemSetting.Instance.SetNeedNotificationTime(DateTime.Now);
            InnerData.CatGoHomeTime = 0;
            if (delageteCallCatHome != null) {
                delageteCallCatHome(iAction);
            }
        } else {
            // The 30-second delay keeps TickCat from asking the server about the cat while the
            // shortened trip is still pending.
            delayQueryCat = 30;
            InnerData.CatGoHomeTime -= recallSeconds;
            FW_SystemSetting.Instance.SetNeedNotificationTime(returnTime);
        }
        SaveLocal ();
    }

    public void AddCallCatBell(int bellId, int num) {
        CallCatBackInfo callCatInfo = GetCallCatBackInfo();
        // A bell's place in the configured bell list picks its counter: first gold, second silver,
        // third bronze. An unknown ID changes nothing but still schedules a save, and a negative
        // count makes Convert.ToUInt32 throw.
        int[] bellIds = DataManager.GetAllCatBellIds();
        for (int i = bellIds.Length - 1; i >= 0; --i) {
            if (bellIds[i] == bellId) {
                switch(i + 1) {
                case 1:
                    callCatInfo.IGoldBellCount += Convert.ToUInt32(num);
                    break;
                case 2:
                    callCatInfo.ISilverBellCount += Convert.ToUInt32(num);
                    break;
                case 3:
                    callCatInfo.IBronzeBellCount += Convert.ToUInt32(num);
                    break;
                default:
                    break;
                }
            }
        }
        if (callCatInfo.IBronzeBellCount < 0) {
            callCatInfo.IBronzeBellCount = 0;
        }
        if (callCatInfo.ISilverBellCount < 0) {
            callCatInfo.ISilverBellCount = 0;
        }
        if (callCatInfo.IGoldBellCount < 0) {
            callCatInfo.IGoldBellCount = 0;
        }
        SaveLocal ();
    }

    /// <summary>
    /// Clears all bells and the current ad view count; no save is scheduled here.
    /// </summary>
    public void ClearBell() {
        CallCatBackInfo callCatInfo = GetCallCatBackInfo();
        callCatInfo.IBronzeBellCount = 0;
        callCatInfo.ISilverBellCount = 0;
        callCatInfo.IGoldBellCount = 0;
        callCatInfo.ICurWatchAdsTimes = 0;
    }

    /// <summary>
    /// Feed counts are stored as key and value pairs per food ID, and an unseen food reads as 0.
    /// </summary>
    int GetFeedCatCount(int foodId) {
        foreach (IntPair item in innerUserData.FeedFoodCounts) {
            if (item.Key == foodId) {
                return item.Value;
            }
        }
        return 0;
    }

    /// <summary>
    /// Raises the count for the food, or adds an entry with count 1 the first time it is fed.
    /// </summary>
    void AddFeedCatCount(int foodId) {
        foreach (IntPair item in innerUserData.FeedFoodCounts) {
            if (item.Key == foodId) {
                ++item.Value;
                SaveLocal();
                return;
            }
        }
        IntPair innerItem = new IntPair();
        innerItem.Key = foodId;
        innerItem.Value = 1;

        innerUserData.FeedFoodCounts.Add(innerItem);
        
        SaveLocal();
    }

    /// <summary>
    /// Grants the prize, moves the VIP chest claim time forward, then reports the chest and rate to
    /// the server.
    /// </summary>
    public void AddSlotGameReward(int chestId, int id, int totalCount, int rate) {
        AddToPlayerByInIDAndCount(id, totalCount);
        UpdateNextVIPChestClaimTime();
        PolyClient.ClientApp.Instance.ClaimSlotReward(chestId, rate);
    }
}
