/*
 * Runs a Lua script as a Unity component. Awake loads it, stores this component in its table as
 * ZMLuaEnv and binds the lifecycle functions. Start, Update, OnGUI and OnDestroy forward to those
 * functions when they are present, and Update also ticks the Lua environment.
 */
using System;
using System.IO;
using DalreNo;
using UnityEngine;
using XLua;
using XLuaTest;

//测试用的lua behaviour脚本加载
[LuaCallCSharp(GenFlag.No)]
public class ZMLuaBehaviour : MonoBehaviour {
	
	public string luaPath;

    internal static LuaEnv luaEnv = null;
    internal static float lastGCTime = 0;
    internal const float GCInterval = 1; //1 second 

    private Action<LuaTable> luaStart;
    private Action<LuaTable> luaUpdate;
    private Action<LuaTable> luaOnDestroy;
    private Action<LuaTable> luaOnGui;

    private LuaTable scriptEnv;

    void Awake()
    {
        SingletonObject<LuaManager>.instance.Init();
        luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
        string fileName = Path.GetFileName(luaPath);

        // The script must create a global table named after the path's last segment; for example,
        // luaPath UI/Main is required as Scripts/Lua/UI/Main and is then read as table Main.
        luaEnv.DoString(string.Format("require('Scripts/Lua/{0}')", luaPath), "script", scriptEnv);
        scriptEnv = SingletonObject<LuaManager>.instance.Global.Get<LuaTable>(fileName);
        scriptEnv.Set("ZMLuaEnv", this);

        var awake = scriptEnv.Get<Action>("awake");
        scriptEnv.Get("start", out luaStart);
        scriptEnv.Get("update", out luaUpdate);
        scriptEnv.Get("ondestroy", out luaOnDestroy);
        scriptEnv.Get("ongui", out luaOnGui);

        if (null != awake)
        {
            awake();
        }
    }

    // Use this for initialization
    void Start()
    {
        if (luaStart != null)
        {
            luaStart(scriptEnv);
        }
	}
	
	// Update is called once per frame
	void Update()
    {
        if (luaUpdate != null)
        {
            luaUpdate(scriptEnv);
        }

        // The last-tick time is shared across instances, so with the last tick at 0 and Time.time
        // at 1.2, one instance ticks and stores 1.2, and the others skip that frame.
        if (Time.time - LuaBehaviour.lastGCTime > GCInterval)
        {
            luaEnv.Tick();
            LuaBehaviour.lastGCTime = Time.time;
        }
    }

    void OnDestroy()
    {
        if (luaOnDestroy != null)
        {
            luaOnDestroy(scriptEnv);
        }

        // The delegates bound to Lua functions are dropped before the table reference is disposed.
        luaOnDestroy = null;
        luaUpdate = null;
        luaStart = null;
        luaOnGui = null;

        scriptEnv.Dispose();
    }

    void OnGUI()
    {
        if (null != luaOnGui)
        {
            luaOnGui(scriptEnv);
        }
    }
}
