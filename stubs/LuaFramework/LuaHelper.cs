// Stand-in for the Lua framework's LuaHelper, LuaManager and SoundManager: the helper hands out the
// managers of AppFacade; the Lua VM and the sound player only log what they are asked.
using System;
using UnityEngine;

namespace LuaFramework
{
    public static class LuaHelper
    {
        public static ResourceManager GetResManager() { return AppFacade.Instance.AddManager<ResourceManager>("ResourceManager"); }
        public static SoundManager GetSoundManager() { return AppFacade.Instance.AddManager<SoundManager>("SoundManager"); }
    }

    public class LuaManager : MonoBehaviour
    {
        public void DoFile(string filename) { Console.WriteLine("[lua] DoFile(" + filename + ")"); }
    }

    public class SoundManager : MonoBehaviour
    {
        public void PlaySoundEffect(string name, string group) { Console.WriteLine("[sound] PlaySoundEffect(" + name + ", " + group + ")"); }
        public void PauseBackSound(bool pause) { Console.WriteLine("[sound] PauseBackSound(" + pause + ")"); }
    }
}
