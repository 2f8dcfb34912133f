// Stand-in for xLua's LuaDLL.Lua (its binding of the Lua C API), handing on to KeraLua: the calls the generated wrap makes.
using System;

namespace XLua.LuaDLL
{
    public static class Lua
    {
        public static int lua_gettop(IntPtr L)
        {
            return KeraLua.Lua.FromIntPtr(L).GetTop();
        }

        // A string or number as text; null for anything else.
        public static string lua_tostring(IntPtr L, int index)
        {
            return KeraLua.Lua.FromIntPtr(L).ToString(index, false);
        }

        public static int xlua_tointeger(IntPtr L, int index)
        {
            return (int)KeraLua.Lua.FromIntPtr(L).ToInteger(index);
        }

        // Used as `return luaL_error(L, message);` in a registered function: rather than unwind
        // native Lua frames across managed ones, it pushes the error mark and the message and
        // returns their count; the guard Utils put around the function raises the Lua error.
        public static int luaL_error(IntPtr L, string message)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            state.GetField(KeraLua.LuaRegistry.Index, "xlua_error_mark");
            state.PushString(message);
            return 2;
        }
    }
}
