// Stand-in for xLua's LuaFunction, handing on to NLua: a reference to a Lua function that C# calls.
using System;

namespace XLua
{
    public class LuaFunction : IDisposable
    {
        internal readonly NLua.LuaFunction Function;
        internal readonly LuaEnv Env;

        internal LuaFunction(NLua.LuaFunction function, LuaEnv env)
        {
            Function = function;
            Env = env;
        }

        // Calls the function; returns every value it returned (tables and functions wrapped).
        public object[] Call(params object[] args)
        {
            return Env.CallFunction(Function, args);
        }

        public void Action()
        {
            Env.CallFunction(Function, new object[0]);
        }

        public void Action<T>(T a)
        {
            Env.CallFunction(Function, new object[] { a });
        }

        public TResult Func<T, TResult>(T a)
        {
            object[] results = Env.CallFunction(Function, new object[] { a });
            return (TResult)Env.ConvertTo(results.Length > 0 ? results[0] : null, typeof(TResult));
        }

        public void Dispose()
        {
            Function.Dispose();
        }
    }
}
