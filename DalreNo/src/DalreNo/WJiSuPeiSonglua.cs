/*
 * Lets a Lua script drive this component. Awake runs the script in a private table whose lookups
 * fall back to the shared Lua globals, then caches the script's named functions as delegates.
 * Lifecycle calls and the overridden event methods each forward to the matching delegate, and do
 * nothing when the script left that function undefined. The Base* methods let the script call back
 * into the base-class behaviour that the overrides replace. OnDestroy releases the delegates and
 * the script table.
 */
namespace DalreNo
{
	using System;
	using XLua;
	using System.Collections.Generic;
	using UnityEngine;


	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public class WJiSuPeiSonglua : EventBase2Lua
	{
        public TextAsset luaScript;
        
        public Injection[] injections;
        
        /// <summary>
        /// Static, so every instance shares it: the one-second Tick throttle is global, and
        /// whichever instance first sees the interval pass does the Tick.
        /// </summary>
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1f;

        private Action luaStart;
        private Action luaUpdate;
        private Action luaOnDestroy;
        private Action<CollisionEvent> luaCollide;
        private Action luaTaskStartRun;
        private Action<string> luaTaskSucess;
        private Action<string> luaTaskFiled;
        private Action luaResetEvent;
        private Action luaRoboLeave;
        private Action<string> luaSetTaskActive;
       
        private LuaTable scriptEnv;
        
        private LuaEnv luaEnv;
        public WLJJTaskControler Controler;
        public GameObject HuoWu;
        public CollisionEvent TaskStartTrigger;
        public CollisionEvent HuoWuTrigger;
        public CollisionEvent JuMinQuTrigger;
        public Renderer bottom1;
        public Renderer bottom2;
        public BottomCollision TaskCube1;
        public BottomCollision TaskCube2;
        [HideInInspector]
        public List<SensorBase> caidengs = new List<SensorBase>();
        [HideInInspector]
        public List<SensorBase> checkList = new List<SensorBase>();
        public GameObject Sign2;
        public Material bottomyellow;
        public Material bottomgray;

        void Awake()
        {
            luaEnv =  SingletonObject<LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // The metatable's __index is luaEnv.Global, so names the script reads but doesn't
            // define resolve to globals, while its own assignments stay in scriptEnv. Disposing
            // meta only drops this C# handle, because scriptEnv still references it.
            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();
            
            // Exposes this component to the script as self, and each injection as a variable named
            // by its name field. A later injection with the same name overwrites an earlier one.
            scriptEnv.Set("self", this);
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }
            
            // Must run before the Get calls below, since the script's functions only exist in
            // scriptEnv once the chunk has executed.
            luaEnv.DoString(luaScript.text, "WJiSuPeiSong", scriptEnv);
            
            // A function the script doesn't define yields null, which is why every call site
            // checks for null before invoking.
            Action luaAwake = scriptEnv.Get<Action>("awake");
            scriptEnv.Get("start", out luaStart);
            scriptEnv.Get("update", out luaUpdate);
            scriptEnv.Get("ondestroy", out luaOnDestroy);
            scriptEnv.Get("collide", out luaCollide);
            scriptEnv.Get("taskstartrun", out luaTaskStartRun);
            scriptEnv.Get("tasksuccess", out luaTaskSucess);
            scriptEnv.Get("taskfiled", out luaTaskFiled);
            scriptEnv.Get("resetevent", out luaResetEvent);
            scriptEnv.Get("roboleave", out luaRoboLeave);
            scriptEnv.Get("settaskactive", out luaSetTaskActive);

            if (luaAwake != null)
            {
                luaAwake();
            }
        }

        // Use this for initialization
        void Start()
        {
            if (luaStart != null)
            {
                luaStart();
            }
        }
        
        // Update is called once per frame
        void Update()
        {
            if (luaUpdate != null)
            {
                luaUpdate();
            }
            // For example, with lastGCTime at 10.0, Tick runs on the first frame where Time.time
            // exceeds 11.0.
            if (Time.time - WJiSuPeiSonglua.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                WJiSuPeiSonglua.lastGCTime = Time.time;
            }
        }
        
        void OnDestroy()
        {
            if (luaOnDestroy != null)
            {
                luaOnDestroy();
            }
            // Clearing every cached delegate before disposing scriptEnv lets go of the C#
            // references held to the Lua functions.
            luaOnDestroy = null;
            luaUpdate = null;
            luaStart = null;
            luaCollide = null;
            luaTaskStartRun = null;
            luaTaskSucess = null;
            luaTaskFiled = null;
            luaResetEvent = null;
            luaRoboLeave = null;
            luaSetTaskActive = null;

            scriptEnv.Dispose();
            injections = null;
        }

        /// <summary>
        /// Each override below replaces the base behaviour entirely. The script reaches the base
        /// logic only through the matching Base* method.
        /// </summary>
        public override void Collide(CollisionEvent collisionEvent)
        {
            if (luaCollide != null)
            {
                luaCollide(collisionEvent);
            }
        }

        public override void TaskStartRun()
        {
            if (luaTaskStartRun != null)
            {
                luaTaskStartRun();
            }
        }

        public override void TaskSucess(string sucessMsg)
        {
            if (luaTaskSucess != null)
            {
                luaTaskSucess(sucessMsg);
            }

        }

        public override void TaskFiled(string filedMsg)
        {
            if (luaTaskFiled != null)
            {
                luaTaskFiled(filedMsg);
            }
        }

        public override void ResetEvent()
        {
            if (luaResetEvent != null)
            {
                luaResetEvent();
            }
        }

        public override void RoboLeave()
        {
            if (luaRoboLeave != null)
            {
                luaRoboLeave();
            }			
        }

        /// <summary>
        /// Called from the script to run the base start logic that TaskStartRun overrides, followed
        /// by SetSignActive(false).
        /// </summary>
        public void BaseTaskStartRun()
        {
            base.TaskStartRun();
            SetSignActive(false);
        }

        public void BaseTaskSuccess(string sucessMsg)
        {
            base.TaskSucess(sucessMsg);
        }

        public void BaseTaskFiled(string filedMsg)
        {
            base.TaskFiled(filedMsg);
        }

        public void BaseResetEvent()
        {
            base.ResetEvent();
        }


        /// <summary>
        /// Passes the flag to Lua as text, so 1 arrives as "1".
        /// </summary>
        public void SetTaskActive(int flag)
        {
            if (luaSetTaskActive != null)
            {
                luaSetTaskActive(flag.ToString());
            }
        }
    }
}
