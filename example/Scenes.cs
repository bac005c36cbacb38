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
    }
}
