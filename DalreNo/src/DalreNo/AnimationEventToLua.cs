/*
 * Runs a Lua script as a Unity component. On Awake it gives the script its own table that falls
 * back to the shared globals, puts self and the injected GameObjects in it, runs the script there
 * and pulls out the functions the script defined. Unity's Start, Update and OnDestroy then call
 * the matching Lua functions. The public Float, String and Object methods pass a single value on
 * to the script's float, string or object function, and any function the script leaves out is
 * skipped.
 */
using UnityEngine;
using XLua;
using System;
using UnityEngine.UI;

namespace DalreNo
{
    [LuaCallCSharp(XLua.GenFlag.No)]
    public class AnimationEventToLua : Translatable
    {

        public TextAsset luaScript;

        public Injection[] injections;
        /// <summary>
        /// Static, so every instance of this class shares one timestamp, and the Lua environment is
        /// ticked about once per second however many instances run.
        /// </summary>
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;

        Action luaStart;
        Action luaUpdate;
        Action luaOnDestroy;
        Action<float> luaFloat;
        Action<string> luaString;
        Action<UnityEngine.Object> luaObject;
        LuaTable scriptEnv;
        LuaEnv luaEnv;

        void Awake()
        {
            
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
             scriptEnv = luaEnv.NewTable();


            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            // Names not found in scriptEnv are read from the globals, while the script's own
            // assignments stay in scriptEnv. Disposing meta afterwards releases only the C#
            // reference to it.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            // Injections are set after self, so an injection named self replaces it. Of two
            // injections with the same name, the later one wins.
            scriptEnv.Set("self", this);
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }

            luaEnv.DoString(luaScript.text, "AnimationEventToLua", scriptEnv);

            // These are read only after DoString has run, since the functions exist only once the
            // script has defined them. A name the script never defined gives null.
            Action luaAwake = scriptEnv.Get<Action>("awake");
            scriptEnv.Get("start", out luaStart);
            scriptEnv.Get("update", out luaUpdate);
            scriptEnv.Get("ondestroy", out luaOnDestroy);

            scriptEnv.Get("float", out luaFloat);
            scriptEnv.Get("string", out luaString);
            scriptEnv.Get("object", out luaObject);

            if (luaAwake != null)
            {
                luaAwake();
            }
              
        }

        void Start()
        {
            if (luaStart != null)
            {
                luaStart();
            }
        }

        void Update()
        {
            if (luaUpdate != null)
            {
                luaUpdate();
            }
            // The comparison is strict: with lastGCTime 2.4, a Time.time of 3.4 does not tick but
            // 3.5 does.
            if (Time.time - lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                lastGCTime = Time.time;
            }
        }

        void OnDestroy()
        {
            if (luaOnDestroy != null)
            {
                luaOnDestroy();
            }
            luaOnDestroy = null;
            luaUpdate = null;
            luaStart = null;
            luaFloat = null;
            luaString = null;
            luaObject = null;
            // The Lua ondestroy runs first, while the table is still alive. The delegates are
            // cleared before the table is disposed.
            scriptEnv.Dispose();
            injections = null;
        }

        /// <summary>
        /// A single float, string or Object parameter matches what a Unity animation event can pass
        /// to a method.
        /// </summary>
        public void Float(float f)
        {
            if (luaFloat != null)
            {
                luaFloat(f);
            }
        }

        public void String(string s)
        {
            if (luaString != null)
            {
                luaString(s);
            }
        }

        public void Object(UnityEngine.Object o)
        {
            if (luaObject != null)
            {
                luaObject(o);
            }
        }
    }

    [Serializable]
    public class Injection
    {
        public string name;
        public UnityEngine.GameObject value;
    }
}
