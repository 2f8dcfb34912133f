// Stand-in for xLua's LuaTable, handing on to NLua: a reference to a Lua table with typed Get and Set.
using System;

namespace XLua
{
    public class LuaTable : IDisposable
    {
        internal readonly NLua.LuaTable Table;
        internal readonly LuaEnv Env;

        internal LuaTable(NLua.LuaTable table, LuaEnv env)
        {
            Table = table;
            Env = env;
        }

        // t[key] (metamethods apply) converted to T; nil gives default(T); a Lua function asked as a
        // delegate type gives a delegate that calls it.
        public T Get<T>(string key)
        {
            return (T)Env.ConvertTo(Env.GetField(Table, key), typeof(T));
        }

        public void Get<TKey, TValue>(TKey key, out TValue value)
        {
            value = (TValue)Env.ConvertTo(Env.GetField(Table, key), typeof(TValue));
        }

        // t[key] = value (metamethods apply).
        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            Env.SetField(Table, key, value);
        }

        public void SetMetaTable(LuaTable metaTable)
        {
            Env.SetMetaTable(Table, metaTable == null ? null : metaTable.Table);
        }

        public void Dispose()
        {
            Table.Dispose();
        }
    }
}
