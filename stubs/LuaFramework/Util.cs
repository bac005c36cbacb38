// Stand-in for the Lua framework's Util: network state, the data folders, md5, and CallMethod,
// which is the Lua UI layer: it logs "[lua] Module.Func(args)" and answers one nil. The "Game"
// controller's OnBattleLevelToBeUnloaded also switches to the named level.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace LuaFramework
{
    public class Util
    {
        // The host may turn it off.
        public static bool NetAvailable { get; set; } = true;

        // Downloaded content: a folder under persistentDataPath, ending with '/'.
        public static string DataPath
        {
            get { return Directory.CreateDirectory(Application.persistentDataPath + "/Data").FullName + "/"; }
        }

        // Content shipped with the game.
        public static string AppContentPath() { return Application.dataPath + "/Content/"; }

        public static string md5(string source) { return Hex(MD5.HashData(Encoding.UTF8.GetBytes(source))); }

        public static string md5file(string file)
        {
            using (FileStream fs = File.OpenRead(file)) return Hex(MD5.HashData(fs));
        }

        static string Hex(byte[] hash) { return Convert.ToHexString(hash).ToLowerInvariant(); }

        public static object[] CallMethod(string module, string func, params object[] args)
        {
            Console.WriteLine("[lua] " + module + "." + func + "(" + Args(args) + ")");
            if (module == "Game" && func == "OnBattleLevelToBeUnloaded")
                LuaHelper.GetResManager().LoadLevel((string)args[0]);
            return new object[] { null };
        }

        internal static string Args(object[] args)
        {
            return args == null ? "" : string.Join(", ", Array.ConvertAll(args, a => a == null ? "nil" : a.ToString()));
        }
    }
}
