// Stand-in for xLua's ObjectTranslator and ObjectTranslatorPool, handing on to NLua: moves values between a LuaEnv's Lua stack and C# for the generated wraps.
using System;
using System.Collections.Generic;
using XLua.LuaDLL;

namespace XLua
{
    public class ObjectTranslator
    {
        // The Lua half of Utils' registration, run once in each state and kept in the registry.
        // xlua_guard wraps a registered C# function: when it returns (error mark, message), as
        // LuaDLL.Lua.luaL_error makes it, the guard raises the message as a Lua error at the caller.
        // xlua_register_object makes the type's metatable (NLua's own, or a copy of System.Object's
        // while no object of the type has been pushed yet) look a key up in the wrap's methods and
        // getters (and an assignment in its setters) before NLua's reflection.
        // xlua_register_class puts the class table at CS.<full name>; the class it replaces stays
        // reachable through the table's __index.
        private const string Helpers = @"
local registry = debug.getregistry()
local pack, unpack = table.pack, table.unpack
local mark = {}
registry.xlua_error_mark = mark

registry.xlua_guard = function(f)
    return function(...)
        local results = pack(f(...))
        if results[1] == mark then
            error(results[2], 2)
        end
        return unpack(results, 1, results.n)
    end
end

registry.xlua_register_object = function(name, pattern, methods, getters, setters)
    local meta = registry[name]
    if meta == nil then
        meta = {}
        for k, v in pairs(registry[pattern]) do
            meta[k] = v
        end
        meta.cache = {}
        meta.__name = name
        registry[name] = meta
    end
    local index, newindex = meta.__index, meta.__newindex
    meta.__index = function(obj, key)
        local method = methods[key]
        if method ~= nil then
            return method
        end
        local getter = getters[key]
        if getter ~= nil then
            return getter(obj)
        end
        return index(obj, key)
    end
    meta.__newindex = function(obj, key, value)
        local setter = setters[key]
        if setter ~= nil then
            setter(obj, value)
        else
            newindex(obj, key, value)
        end
    end
end

registry.xlua_register_class = function(name, class)
    local path = {}
    for part in string.gmatch(name, '[^%.]+') do
        path[#path + 1] = part
    end
    local parent = CS
    for i = 1, #path - 1 do
        parent = parent[path[i]]
    end
    if type(parent) == 'table' then
        getmetatable(class).__index = parent[path[#path]]
        rawset(parent, path[#path], class)
    end
end
";

        private readonly LuaEnv env;
        private readonly NLua.Lua lua;
        // The C functions handed to Lua must live as long as the state.
        private readonly List<KeraLua.LuaFunction> functions = new List<KeraLua.LuaFunction>();

        internal ObjectTranslator(LuaEnv env, NLua.Lua lua)
        {
            this.env = env;
            this.lua = lua;
            // NLua makes a type's metatable when it first pushes an object of it; System.Object's
            // is the pattern for a wrapped type that has none yet.
            lua.Push(new object());
            lua.State.Pop(1);
            lua.DoString(Helpers, "xlua_register");
        }

        // Pushes o (C# objects as NLua userdata, LuaTable and LuaFunction as themselves) on L,
        // which may be a coroutine of the env's state.
        public void Push(IntPtr L, object o)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            lua.Push(LuaEnv.ToLua(o));
            if (state.Handle != lua.State.Handle)
            {
                lua.State.XMove(state, 1);
            }
        }

        // The value at index as NLua gives it: the C# object of a userdata, tables and
        // functions wrapped.
        public object FastGetCSObj(IntPtr L, int index)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            state.PushCopy(index);
            if (state.Handle != lua.State.Handle)
            {
                state.XMove(lua.State, 1);
            }

            return env.FromLua(lua.Pop());
        }

        // The value at index converted to type, as LuaTable.Get converts.
        public object GetObject(IntPtr L, int index, Type type)
        {
            return env.ConvertTo(LuaEnv.ToLua(FastGetCSObj(L, index)), type);
        }

        // Pushes func, guarded so that its luaL_error becomes a Lua error.
        internal void PushFunction(KeraLua.Lua state, lua_CSFunction func)
        {
            KeraLua.LuaFunction native = new KeraLua.LuaFunction(func);
            functions.Add(native);
            state.GetField(KeraLua.LuaRegistry.Index, "xlua_guard");
            state.PushCFunction(native);
            state.Call(1, 1);
        }
    }

    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        private readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (translators)
            {
                translators[L] = translator;
            }
        }

        internal void Remove(IntPtr L)
        {
            lock (translators)
            {
                translators.Remove(L);
            }
        }

        // The translator of the LuaEnv whose state L is (or is a coroutine of); null for a state
        // no LuaEnv owns.
        public ObjectTranslator Find(IntPtr L)
        {
            IntPtr main = KeraLua.Lua.FromIntPtr(L).MainThread.Handle;
            ObjectTranslator translator;
            lock (translators)
            {
                translators.TryGetValue(main, out translator);
            }

            return translator;
        }
    }
}
