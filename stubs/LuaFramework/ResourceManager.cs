// Stand-in for the Lua framework's ResourceManager (asset loading): raw files are read from the
// Content folder that ships beside the build (Application.dataPath).
using System.IO;
using UnityEngine;

namespace LuaFramework
{
    public partial class ResourceManager : MonoBehaviour
    {
        /// <summary>The file Content/path+ext as a TextAsset; null when there is none.</summary>
        public Object LoadRawAsset(string path, string ext)
        {
            string file = Application.dataPath + "/Content/" + path + ext;
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
        }
    }
}
