/*
 * Runs a Lua script as the task logic of one component. Awake loads the script into a private Lua
 * table and caches its optional hook functions. After that, Unity's lifecycle callbacks and the
 * task overrides just forward to those hooks. The script sees the component as self and can call
 * back into the Base* methods for the inherited behaviour. All instances share one LuaEnv, ticked
 * at most about once a second through a static timer.
 */
using UnityEngine;

using XLua;

namespace DalreNo
{
    [LuaCallCSharp]
    public class WShiPinPeiSonglua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        /// <summary>
        /// Static, so all instances of this class share one timer and the shared environment is
        /// ticked once per interval, not once per instance.
        /// </summary>
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second 

        private System.Action luaStart;
        private System.Action luaUpdate;
        private System.Action luaOnDestroy;
        private System.Action<CollisionEvent> luaCollide;
        private LuaTable scriptEnv;
        private LuaEnv luaEnv;//all lua behaviour shared one luaenv only!
        public DalreNo.WLJJTaskControler Controler;
        public CollisionEvent TaskStartTrigger;
        public CollisionEvent Trigger1;
        public CollisionEvent Trigger2;
        public CollisionEvent Trigger3;

        void Awake()
        {
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            // Reads of names missing from scriptEnv fall through to the globals, while globals the
            // script assigns stay in scriptEnv.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            scriptEnv.Set("self", this);
            // self and the injections are set before the chunk runs so its top-level code can use
            // them; injections must not be null.
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }
            
            luaEnv.DoString(luaScript.text, "WShiPinPeiSong", scriptEnv);

            // Read only after DoString, since the functions exist only once the chunk has run; a
            // name the script leaves undefined yields null and that hook is skipped.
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
            // Example: lastGCTime 0 and Time.time 1.2 gives 1.2 > 1, so it ticks and stores 1.2;
            // the next tick waits until Time.time passes 2.2.
            if (Time.time - WShiPinPeiSonglua.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                WShiPinPeiSonglua.lastGCTime = Time.time;
            }
        }

        void OnDestroy()
        {
            if (luaOnDestroy != null)
            {
                luaOnDestroy();
            }
            // Lua ondestroy runs first, while the table is still usable; the delegates are then
            // dropped before scriptEnv is disposed.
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
        /// If the script defines no collide, nothing happens; the base implementation is not run as
        /// a fallback.
        /// </summary>
        public override void Collide(CollisionEvent collisionEvent)//碰撞具体任务逻辑
        {
            if (luaCollide != null)
            {
                luaCollide(collisionEvent);
            }
        }
        

        public override void TaskStartRun()//任务运行时逻辑
        {
            if (luaTaskStartRun != null)
            {
                luaTaskStartRun();
            }
        }
        public override void TaskSucess(string sucessMsg)//任务成功逻辑
        {
            if (luaTaskSucess != null)
            {
                luaTaskSucess(sucessMsg);
            }
        }
        public override void TaskFiled(string filedMsg)//任务失败逻辑
        {
            if (luaTaskFiled != null)
            {
                luaTaskFiled(filedMsg);
            }
        }
        public override void ResetEvent()//重置该场景逻辑
        {
            if (luaResetEvent != null)
            {
                luaResetEvent();
            }
        }
        public override void RoboLeave()//机器人离开检测触发时运行的逻辑
        {
            if (luaRoboLeave != null)
            {
                luaRoboLeave();
            }
        }

        private System.Action luaTaskStartRun;
        private System.Action<string> luaTaskSucess;
        private System.Action<string> luaTaskFiled;
        private System.Action luaResetEvent;
        private System.Action luaRoboLeave;

        #region 环境父类函数
        /// <summary>
        /// Calling the overrides would route back into Lua, so these give the script the inherited
        /// behaviour.
        /// </summary>
        public void BaseTaskStartRun()
        {
            base.TaskStartRun();
            SetSignActive(false);
        }
        public void BaseTaskSuccess(string sucessMsg)
        {
            base.TaskSucess( sucessMsg);
        }
        public void BaseTaskFiled(string filedMsg)
        {
            base.TaskFiled(filedMsg);
        }
        public void BaseResetEvent()
        {
            base.ResetEvent();
        }
        #endregion


        private System.Action<string> luaSetTaskActive;
        
        public void SetTaskActive(int flag)
        {
            if (luaSetTaskActive != null)
            {
                // Passed as text: flag 1 reaches the script as "1".
                luaSetTaskActive(flag.ToString());
            }
        }
        
    }
}
