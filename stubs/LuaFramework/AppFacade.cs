// Stand-in for the Lua framework's AppFacade: the managers (ResourceManager, SoundManager,
// LuaManager) are components of one "GameManager" object kept across scenes; AddManager gives the
// one there, adding it on first use.
using UnityEngine;

public class AppFacade
{
    public static AppFacade Instance { get; } = new AppFacade();

    GameObject managers;

    public T AddManager<T>(string typeName) where T : Component
    {
        if (managers == null)
        {
            managers = new GameObject("GameManager");
            Object.DontDestroyOnLoad(managers);
        }
        T manager = managers.GetComponent<T>();
        return manager != null ? manager : managers.AddComponent<T>();
    }
}
