/*
 * Native Lua C-function signature in C#: takes a lua_State pointer and returns the count of pushed
 * results.
 */
using XLua;


namespace XLua.LuaDLL
{
	using System;
    using System.Runtime.InteropServices;


    [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
    public delegate int lua_CSFunction(IntPtr L);

}
