// Stand-in for xLua's LuaException, handing on to NLua: what a Lua error (or a C# exception raised inside Lua) becomes on the C# side.
using System;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }

        public LuaException(string message, Exception innerException) : base(message, innerException)
        {
        }

        // Turns NLua's exception into ours: Lua's own message, or the message of the C# exception
        // that a C# method called from Lua threw (kept as InnerException).
        internal static LuaException From(NLua.Exceptions.LuaException e)
        {
            Exception cause = e.InnerException;
            NLua.Exceptions.LuaScriptException script = e as NLua.Exceptions.LuaScriptException;
            if (script != null && script.IsNetException && cause != null)
            {
                while (cause is System.Reflection.TargetInvocationException && cause.InnerException != null)
                {
                    cause = cause.InnerException;
                }

                return new LuaException(cause.Message, cause);
            }

            return new LuaException(e.Message, e);
        }
    }
}
