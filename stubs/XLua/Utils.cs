// Stand-in for xLua's Utils registration helpers, handing on to KeraLua: what a generated wrap's __Register calls to give Lua a type's members.
using System;
using XLua.LuaDLL;

namespace XLua
{
    public static class Utils
    {
        // Stack slots of the tables BeginObjectRegister pushes, for RegisterFunc.
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;

        // Pushes the type's methods, getters and setters tables (the counts size them).
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int metaCount, int methodCount, int getterCount, int setterCount)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            state.CreateTable(0, methodCount);
            state.CreateTable(0, getterCount);
            state.CreateTable(0, setterCount);
        }

        // t[name] = func, t being the table at index.
        public static void RegisterFunc(IntPtr L, int index, string name, lua_CSFunction func)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            int table = state.AbsIndex(index);
            state.PushString(name);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(state, func);
            state.RawSet(table);
        }

        // Makes every object of type (however it reaches Lua) use the three tables, and pops them.
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer, lua_CSFunction csNewIndexer, Type baseType, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            if (csIndexer != null || csNewIndexer != null || baseType != null || arrayIndexer != null || arrayNewIndexer != null)
            {
                throw new NotSupportedException("indexers and base types are not registered by this stand-in: " + type);
            }

            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            int methods = state.AbsIndex(METHOD_IDX);
            state.GetField(KeraLua.LuaRegistry.Index, "xlua_register_object");
            state.PushString(type.AssemblyQualifiedName);
            state.PushString(typeof(object).AssemblyQualifiedName);
            state.PushCopy(methods);
            state.PushCopy(methods + 1);
            state.PushCopy(methods + 2);
            state.Call(5, 0);
            state.Pop(3);
        }

        // Pushes the class table; calling it calls creator.
        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int classFieldCount, int staticGetterCount, int staticSetterCount)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            state.CreateTable(0, classFieldCount);
            state.NewTable();
            if (creator != null)
            {
                state.PushString("__call");
                ObjectTranslatorPool.Instance.Find(L).PushFunction(state, creator);
                state.RawSet(-3);
            }

            state.SetMetaTable(-2);
        }

        // Puts the class table at CS.<type's full name> and pops it.
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            state.GetField(KeraLua.LuaRegistry.Index, "xlua_register_class");
            state.PushString(type.FullName.Replace('+', '.'));
            state.PushCopy(-3);
            state.Call(2, 0);
            state.Pop(1);
        }
    }
}
