// The scenes, in build order, built from the game's own classes and views (the Unity scene files
// are not part of the code).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public const string Launch = "LaunchLevel";

    public static void RegisterAll()
    {
        SceneManager.Register(Launch, () =>
        {
            GameObject main = new GameObject("GameMain");
            new GameObject("NetworkLoading").AddComponent<UI_NetworkLoading>().transform.SetParent(main.transform);
            main.AddComponent<GameMain>();
            new GameObject("GameLogin").AddComponent<PolyClient.GameLogin>();
        });
        SceneManager.Register("LoginLevel", () => new GameObject("GameLogin").AddComponent<PolyClient.GameLogin>());
        SceneManager.Register("MainLevel", () =>
        {
            GameObject menu = new GameObject("MainMenu");
            menu.AddComponent<MainMenuManager>();
            new GameObject("Scroll View").AddComponent<ScrollRect>().transform.SetParent(menu.transform);
        });
        SceneManager.Register(PlayerData.GetBattleLevelName(), () =>
        {
            // The helper is first, so leaving the level destroys it while the game it reports on is
            // still there; it wakes once the game exists (Unity makes all scene objects, then wakes).
            GameObject helper = new GameObject("MonoHelper");
            helper.SetActive(false);
            helper.AddComponent<MonoHelper>();
            new GameObject("PolyGameSample").AddComponent<PolyGameSample>();
            helper.SetActive(true);
        });
        SceneManager.Register(PlayerData.GetCatLevelName(), () =>
        {
            new GameObject("UITopCanvas");
            new GameObject("SpawnSprite").AddComponent<SpawnSprite_CatUI>();
        });
        SceneManager.Register("ColorNumberLevel", () => Object.Instantiate(Resources.Load<GameObject>("ColorNumber/ColorNumberLevel")));
        SceneManager.Register("FinishLevel", () =>
        {
            // As the Lua FinishCtrl opens the finish screen: 3 hearts won, 7 of 10 before.
            GameObject view = (GameObject)LuaFramework.LuaHelper.GetResManager().LoadAssetByAssetName("UI/Finish/FinishPanel", ".prefab", "Assets/Content/Prefabs/AB_Prefab", "");
            RedHeartFlyAnimCtrl.iRedHeartStart = 7;
            RedHeartFlyAnimCtrl.iRedHeartEnd = 10;
            RedHeartFlyAnimCtrl.iTotal = 10;
            Object.Instantiate(view).GetComponent<RedHeartFlyAnimCtrl>().PlayFlyCupAnimEvent(3);
        });
        // The sphere mode: its view (inactive until its targets are in), two targets and a camera.
        SceneManager.Register("SphereLevel", () =>
        {
            new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            GameObject game = Object.Instantiate(Resources.Load<GameObject>("SphereLevel"));
            foreach (int id in new[] { 100001, 100002 })
            {
                PolyMeshTarget target = new GameObject("PolyMeshTarget" + id).AddComponent<PolyMeshTarget>();
                target.polyMeshTargetID = id;
                target.polyMeshGenerator = (PolyMeshGenerator)LuaFramework.LuaHelper.GetResManager().LoadAssetByAssetName("Modelpgm/" + id, ".asset", "Assets/Content/Art/AB_Raw", "");
                game.GetComponent<PolyGameSample_Sphere>().polyMeshTargets.Add(target);
            }
            game.SetActive(true);
        });
    }
}
