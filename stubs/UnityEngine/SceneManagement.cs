// Stand-in for Unity's scene management (UnityEngine.SceneManagement): the host registers each
// scene as a builder in build order; loading one clears the scene (keeping DontDestroyOnLoad
// objects), makes it the active scene and runs its builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active = new Scene { name = "", buildIndex = -1 };

        // The host's part: adds a scene to the build list (its index is the registration order);
        // registering a name again replaces its builder.
        public static void Register(string name, Action build)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) scenes.Add(new KeyValuePair<string, Action>(name, build));
            else scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        public static int sceneCountInBuildSettings { get { return scenes.Count; } }

        public static Scene GetActiveScene() { return active; }

        internal static string NameOf(int buildIndex) { return buildIndex >= 0 && buildIndex < scenes.Count ? scenes[buildIndex].Key : null; }

        public static void LoadScene(string sceneName)
        {
            int index = scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' is not in the build list");
            else LoadScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine("[scene] load " + scenes[sceneBuildIndex].Key);
            Engine.ClearScene();
            active = new Scene { name = scenes[sceneBuildIndex].Key, buildIndex = sceneBuildIndex };
            scenes[sceneBuildIndex].Value();
        }
    }

    public static class SceneUtility
    {
        // "Assets/Scenes/<name>.unity", or "" for an index outside the build list.
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            string name = SceneManager.NameOf(buildIndex);
            return name == null ? "" : "Assets/Scenes/" + name + ".unity";
        }
    }
}
