/*
 * Lets a Lua script act as this Unity component's behaviour while sharing the xLua environment
 * held by LuaManager. In Awake the script executes inside a table of its own, its named functions
 * are bound to delegates and its awake is called; Start, Update and OnDestroy call the matching
 * functions afterwards. Overrides of EventBase2Lua hand task and collision events to the script,
 * and the Base methods give the script access to the inherited handling. Nothing in this class
 * uses the Data fields, including Lasttime; the script reaches them through self.
 */
using UnityEngine;
using XLua;
namespace DalreNo
{
    [LuaCallCSharp]
    public class XHuoQuNongYaolua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        /// <summary>
        /// Shared by every instance of this class, so several instances together still tick the
        /// environment at most once per interval.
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
        public CollisionEvent TaskStartTrigger;
        public GameObject ShowBucket;
        public GameObject[] Buckets;
        public float Lasttime;
        [HideInInspector]
        public System.Collections.Generic.List<SensorBase> caidengs = new System.Collections.Generic.List<SensorBase>();
        /// <summary>
        /// Both lists start empty and cannot be set from the Inspector, so any contents come from
        /// code at runtime.
        /// </summary>
        [HideInInspector]
        public System.Collections.Generic.List<SensorBase> checkList = new System.Collections.Generic.List<SensorBase>();
        #endregion
        void Awake()
        {
            luaEnv = LuaManager.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            // self is set first, so an injection named self overrides it; for repeated names the
            // last injection wins, and a null injections array would throw here.
            scriptEnv.Set("self", this);
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }

            // Functions the chunk defines land in scriptEnv rather than in the global table, which
            // is what lets the Get calls below find them.
            luaEnv.DoString(luaScript.text, "XHuoQuNongYao", scriptEnv);

            // Get returns null for any function the script does not define; every call site checks
            // before invoking.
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
            // With lastGCTime 0 at startup, Time.time 0.5 gives no tick and 1.01 does; each tick
            // moves lastGCTime to the current time.
            if (Time.time - XHuoQuNongYaolua.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                XHuoQuNongYaolua.lastGCTime = Time.time;
            }
        }

        /// <summary>
        /// ondestroy must run before the delegates are cleared and scriptEnv disposed, or the
        /// script could not clean up; luaEnv itself is not disposed here.
        /// </summary>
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
            scriptEnv.Dispose();
            injections = null;
        }

        #region ExtendAPI
        /// <summary>
        /// If collide is not defined, collisions are ignored and the inherited Collide never runs.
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
        /// The Base methods are the way back to EventBase2Lua's own handling, which the overrides
        /// no longer call; this one adds SetSignActive(false) after it.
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
        /// The script receives the flag as text, e.g. 3 as "3", matching its Action&lt;string&gt;
        /// binding.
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
