/*
 * Drives one task scene from a Lua script. Awake gives the script its own table that falls back to
 * the shared globals, runs it, and caches whichever hook functions it defines; the Unity callbacks
 * and task overrides then call those hooks. The script reaches this component as self, including
 * SetGanFreeze for the Gan body's motion and the Base* methods for inherited task behaviour. The
 * one LuaEnv from LuaManager is shared, and a per-class static timer throttles its Tick.
 */
using UnityEngine;

using XLua;

namespace DalreNo
{
    /// <summary>
    /// Marks the type for xLua so the script can call its public members through self.
    /// </summary>
    [LuaCallCSharp]
    public class WTeGaoYaShuDianlua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second 

        private System.Action luaStart;
        private System.Action luaUpdate;
        private System.Action luaOnDestroy;
        private System.Action<CollisionEvent> luaCollide;
        private LuaTable scriptEnv;
        private LuaEnv luaEnv;//all lua behaviour shared one luaenv only!
        public WLJJTaskControler Controler;
        public GameObject Gan;
        public CollisionEvent TaskStartTrigger;
        public CollisionEvent boxTrigger;

        /// <summary>
        /// Gan must carry a Rigidbody; otherwise GetComponent returns null and the assignment
        /// throws.
        /// </summary>
        public void SetGanFreeze(bool flag)
        {
            if (flag)
            {
                // The complement sets every constraint flag except FreezePositionX, so Gan can
                // only slide along X, with no rotation.
                Gan.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezePositionX;
            }
            else
            {
                // Replaces all constraints with just FreezePositionY: X and Z movement and every
                // rotation become free.
                Gan.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            }
            
        }

        void Awake()
        {
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            // Lookups missing in scriptEnv go on to the globals; new globals the script assigns
            // land in scriptEnv, not in the shared table.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            scriptEnv.Set("self", this);
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }
            
            // The chunk runs with scriptEnv as its environment, after self and injections are in
            // place, so its top-level code can use them.
            luaEnv.DoString(luaScript.text, "WTeGaoYaShuDian", scriptEnv);

            // Missing script functions come back as null, which is why every call site below
            // checks for null.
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
            // Because lastGCTime is static, with several instances only the first to pass the
            // one-second mark ticks; the rest see the fresh time.
            if (Time.time - WTeGaoYaShuDianlua.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                WTeGaoYaShuDianlua.lastGCTime = Time.time;
            }
        }

        void OnDestroy()
        {
            if (luaOnDestroy != null)
            {
                luaOnDestroy();
            }
            // Clearing the cached delegates after ondestroy drops their hold on the Lua functions
            // before the environment table is disposed.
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
        public override void Collide(CollisionEvent collisionEvent)//碰撞具体任务逻辑
        {
            if (luaCollide != null)
            {
                luaCollide(collisionEvent);
            }
        }
        

        /// <summary>
        /// Forwards only; without a taskstartrun function in the script this does nothing.
        /// </summary>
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
        public void BaseTaskStartRun()
        {
            // base calls the inherited implementation directly; calling TaskStartRun here would
            // re-enter the Lua hook.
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
                // The int is converted with ToString, e.g. 0 becomes "0".
                luaSetTaskActive(flag.ToString());
            }
        }
        
    }
}
