/*
 * Drives a Unity component from a Lua script running on the shared xLua environment, with its own
 * table of globals. Awake loads the script, wires its named functions to delegates and calls its
 * awake, after which Start, Update and OnDestroy forward to them. Task, reset and collision events
 * from EventBase2Lua, plus RoboLeave, go to the script, which can fall back to the inherited
 * handling through the Base methods. Fields in the Data region are there for the script to use via
 * self.
 */
using UnityEngine;
using XLua;
namespace DalreNo
{
    [LuaCallCSharp]
    public class XGuoZhiJiaGonglua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        /// <summary>
        /// One timer per class, not per instance; since it starts at 0, the first tick comes once
        /// Time.time passes 1 second.
        /// </summary>
        internal static float lastGCTime;
        internal const float GCInterval = 1f;

        private System.Action luaStart;
        private System.Action luaUpdate;
        private System.Action luaOnDestroy;
        private System.Action<CollisionEvent> luaCollide;
        private System.Action luaTaskStartRun;
        private System.Action<string> luaTaskSucess;
        private System.Action<string> luaTaskFiled;
        private System.Action luaResetEvent;
        private System.Action luaRoboLeave;
        private System.Action<string> luaSetTaskActive;
        private LuaTable scriptEnv;
        private LuaEnv luaEnv;
        #region Data
        public DalreNo.XCZXTaskControler Controler;
        public CarCollision Trigger;
        public CollisionEvent TaskStartTrigger;
        public GameObject ShowApple;
        [HideInInspector]
        public System.Collections.Generic.List<SensorBase> caidengs = new System.Collections.Generic.List<SensorBase>();
        [HideInInspector]
        public System.Collections.Generic.List<SensorBase> checkList = new System.Collections.Generic.List<SensorBase>();
        #endregion
        void Awake()
        {
            luaEnv = LuaManager.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // The metatable's __index points at the global table, so the script can read globals
            // while names it assigns stay in scriptEnv instead of reaching other scripts.
            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            // Only the C# handle is released; the metatable stays attached on the Lua side.
            meta.Dispose();

            scriptEnv.Set("self", this);
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }

            // The chunk runs with scriptEnv as its environment, so the functions it declares
            // become fields of scriptEnv; the name labels the chunk in Lua errors.
            luaEnv.DoString(luaScript.text, "XGuoZhiJiaGong", scriptEnv);

            // Any function name the script leaves undefined yields a null delegate, checked at
            // each call site.
            System.Action luaAwake = scriptEnv.Get<System.Action>("awake");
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
            // awake runs once the injections and the whole chunk are in place, and before Unity
            // calls Start.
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
            if (Time.time - XGuoZhiJiaGonglua.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                XGuoZhiJiaGonglua.lastGCTime = Time.time;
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
            luaCollide = null;
            luaTaskStartRun = null;
            luaTaskSucess = null;
            luaTaskFiled = null;
            luaResetEvent = null;
            luaRoboLeave = null;
            luaSetTaskActive = null;
            // The delegates are cleared first, so no C# field still points at a script function
            // once the table is disposed.
            scriptEnv.Dispose();
            injections = null;
        }

        #region ExtendAPI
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
        /// Exposed so the script can run the inherited start logic the TaskStartRun override
        /// replaces, then call SetSignActive(false).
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
        /// Without a settaskactive function in the script this does nothing; otherwise the int
        /// arrives as a string, e.g. 0 as "0".
        /// </summary>
        public void SetTaskActive(int flag)
        {
            if (luaSetTaskActive != null) {
                luaSetTaskActive(flag.ToString());
            }
        }

        #endregion
    }
}
