// Stand-in for xLua's marker attributes, handing on to NLua: NLua reaches C# by reflection, so these only mark code and change nothing.
using System;

namespace XLua
{
    // Marks a type or member whose code xLua could replace from Lua.
    public class HotfixAttribute : Attribute
    {
    }

    // Marks a type that Lua calls.
    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    // Marks a delegate or interface type (or a list of them) that C# uses to call Lua.
    public class CSharpCallLuaAttribute : Attribute
    {
    }

    // Marks a value type passed between C# and Lua without boxing.
    public class GCOptimizeAttribute : Attribute
    {
        public GCOptimizeAttribute(OptimizeFlag flag = OptimizeFlag.Default)
        {
        }
    }

    // Marks a static method that native Lua calls back.
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
