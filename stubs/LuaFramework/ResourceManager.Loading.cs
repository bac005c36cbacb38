// Stand-in for the Lua framework's ResourceManager, loading part: views (.prefab) and .asset files
// are JSON under the Content folder that UnityEngine.Resources' loader turns into GameObjects or
// ScriptableObjects; art (textures, particle systems) is a blank placeholder named after its path.
// Levels are switched here, raising onLoadLevel first. Nothing loads asynchronously.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LuaFramework
{
    public partial class ResourceManager : MonoBehaviour
    {
        public class SAssetLoadingAsyncTask
        {
            public string AssetName;
        }

        public event Action onLoadLevel;

        public List<SAssetLoadingAsyncTask> AssetsLoadingTasks { get; } = new List<SAssetLoadingAsyncTask>();

        // The bundle that holds an asset: its path without extension, lower case, '/' as '_'
        // ("UI/Icon/a.png" is "ui_icon_a").
        public string GetResourceFileName(string path)
        {
            return Path.ChangeExtension(path, null).Replace('/', '_').ToLowerInvariant();
        }

        // The file <dataPath>/<root without "Assets/">/<assetName><ext>, read by the Resources
        // loader; a missing view is a blank object named after the asset, a missing .asset null.
        public UnityEngine.Object LoadAssetByAssetName(string assetName, string ext, string root, string bundle)
        {
            if (root.StartsWith("Assets/")) root = root.Substring("Assets/".Length);
            string file = Application.dataPath + "/" + root + "/" + assetName + ext;
            Type type = ext == ".prefab" ? typeof(GameObject) : typeof(UnityEngine.Object);
            if (File.Exists(file)) return Resources.FromJson(File.ReadAllText(file), type, Path.GetFileName(assetName));
            Debug.LogWarning("[res] no file " + file);
            return ext == ".prefab" ? Blank(assetName) : null;
        }

        public GameObject GetParticleSystem(string path) { return Blank(path); }

        public Texture2D GetTexture2D(string path) { return new Texture2D { name = path }; }

        // An empty view, kept out of the scene like a loaded one.
        static GameObject Blank(string name) { return (GameObject)Resources.FromJson("{}", typeof(GameObject), name); }

        internal void LoadLevel(string level)
        {
            if (onLoadLevel != null) onLoadLevel();
            SceneManager.LoadScene(level);
        }
    }
}
