// Stand-in for the Lua runtime's LuaFunction: a Lua callback handed to C#. Here it wraps an
// optional C# callback; Call logs and runs it, Dispose is counted.
using System;

namespace LuaInterface
{
    public class LuaFunction : IDisposable
    {
        readonly Action<object[]> callback;

        public int DisposeCount { get; private set; }

        public LuaFunction(Action<object[]> callback = null) { this.callback = callback; }

        public void Call(params object[] args)
        {
            Console.WriteLine("[lua] function.Call(" + LuaFramework.Util.Args(args) + ")");
            if (callback != null) callback(args);
        }

        public void Dispose() { DisposeCount++; }
    }
}
