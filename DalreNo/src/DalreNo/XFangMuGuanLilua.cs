/*
 * Hosts a Lua script as the behaviour of a Unity component on the shared xLua environment. Awake
 * runs the script inside a private table, binds its named functions to delegates and calls its
 * awake; Start, Update and OnDestroy then call the bound functions. The EventBase2Lua overrides
 * forward task and collision events to the script, and the Base methods let the script run the
 * inherited handling. Scene references in the Data region reach the script through self.
 */
using UnityEngine;
using XLua;
namespace DalreNo
{
    [LuaCallCSharp]
    public class XFangMuGuanLilua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        /// <summary>
        /// Static, so all instances of this class share one timer and at most one of them ticks the
        /// environment per interval.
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
        public CollisionEvent2 SheepTrigger;
        public CollisionEvent TaskStartTrigger;
        public Rigidbody SheepRigidbody;
        public GameObject SheepOutside;
        public GameObject SheepOutway;
        public GameObject SheepInside;
        public MeshRenderer YellowBottom;
        public Animation sheep1move;
        public Animation sheep2move;
        public Animation sheep3move;
        #endregion
        void Awake()
        {
            luaEnv = LuaManager.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // Reads of names missing from scriptEnv fall through to the globals, while assignments
            // stay in scriptEnv, so each instance keeps its own script functions.
            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            // Set before the injections, so an injection named self replaces it, and a repeated
            // injection name keeps the last value. injections must not be null; an empty array
            // just adds nothing.
            scriptEnv.Set("self", this);
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }

            luaEnv.DoString(luaScript.text, "XFangMuGuanLi", scriptEnv);

            // A function the script does not define binds as null, which every caller below checks
            // before calling.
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
            // Example: lastGCTime 3.0 and Time.time 4.2 give 1.2 > 1, so Tick runs and lastGCTime
            // becomes 4.2; at 5.1 the gap is 0.9 and nothing runs.
            if (Time.time - XFangMuGuanLilua.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                XFangMuGuanLilua.lastGCTime = Time.time;
            }
        }

        /// <summary>
        /// ondestroy runs while the table and delegates still exist; afterwards the delegates are
        /// dropped and the table disposed, but the shared luaEnv is not disposed here.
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
        /// When the script lacks a handler, each override does nothing at all; the inherited
        /// behaviour runs only if the script calls the matching Base method.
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
        /// Lets the script run the inherited start handling that the TaskStartRun override
        /// replaces, followed by SetSignActive(false).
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
        /// The flag reaches the script as its decimal string, e.g. 1 becomes "1", because the Lua
        /// function is bound as Action&lt;string&gt;.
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
