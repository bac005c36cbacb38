// Stand-in for the Lua framework's LuaHelper: hands out the framework's managers, each made on an
// object of its own the first time it is asked for.
using UnityEngine;

namespace LuaFramework
{
    public static class LuaHelper
    {
        static ResourceManager resManager;

        public static ResourceManager GetResManager()
        {
            if (resManager == null)
            {
                resManager = new GameObject("ResourceManager").AddComponent<ResourceManager>();
            }
            return resManager;
        }
    }
}
