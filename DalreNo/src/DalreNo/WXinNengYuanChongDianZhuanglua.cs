/*
 * Connects a Lua script to one charging task scene. The script runs in its own table with self
 * bound to this component. Its optional functions are cached in Awake and then called from Unity's
 * lifecycle and from the task overrides. The public scene references, materials and lists are not
 * used by this class's C# code; the script can reach them through self. A static timer per class
 * limits how often the shared LuaEnv is ticked, and the Base* methods hand inherited task
 * behaviour back to the script.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace DalreNo
{
    /// <summary>
    /// Lets xLua bind the public members, so the script can reach the fields and methods below
    /// through self.
    /// </summary>
    [LuaCallCSharp]
    public class WXinNengYuanChongDianZhuanglua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        /// <summary>
        /// Shared by every instance of this class, so the Tick below runs once per interval overall
        /// rather than per instance.
        /// </summary>
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second 

        private System.Action luaStart;
        private System.Action luaUpdate;
        private System.Action luaOnDestroy;
        private System.Action<CollisionEvent> luaCollide;
        private LuaTable scriptEnv;
        private LuaEnv luaEnv;//all lua behaviour shared one luaenv only!
        public WLJJTaskControler Controler;
        public GameObject ChongDianZhuang1;
        public GameObject ChongDianZhuang2;
        public GameObject ChongDianZhuang3;
        public GameObject ChongDianZhuang4;
        public CollisionEvent TaskStartTrigger;
        public CollisionEvent EnterTrigger1;
        public CollisionEvent EnterTrigger2;

        public Renderer bottom1;
        public Renderer bottom2;
        public Renderer bottom3;

        public BottomCollision TaskCube1;
        public BottomCollision TaskCube2;
        public BottomCollision TaskCube3;

        /// <summary>
        /// HideInInspector keeps these public for code and Lua but hidden from the Inspector; they
        /// start empty, never null.
        /// </summary>
        [HideInInspector]
        public List<SensorBase> caidengs = new List<SensorBase>();

        [HideInInspector]
        public List<SensorBase> checkList = new List<SensorBase>();

        public Material bottomyellow;
        public Material bottomgray;

        public GameObject Sign2;
        public GameObject Sign3;

        void Awake()
        {
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            // With only __index set, reads fall back to the globals, while assignments to new
            // names stay in scriptEnv.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            scriptEnv.Set("self", this);
            // Each injection becomes a named variable in scriptEnv before the script runs; a null
            // injections array throws here.
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }
            
            luaEnv.DoString(luaScript.text, "WXinNengYuanChongDianZhuang", scriptEnv);

            // Fetched after DoString, once the chunk has defined its functions; undefined ones
            // come back null.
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

            // awake runs last, so by then every other hook field is already set.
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
            // Example: ticked at 3.0, the next tick comes on the first Update after Time.time
            // exceeds 4.0.
            if (Time.time - WXinNengYuanChongDianZhuanglua.lastGCTime > GCInterval)
            {
                luaEnv.Tick();
                WXinNengYuanChongDianZhuanglua.lastGCTime = Time.time;
            }
        }

        void OnDestroy()
        {
            if (luaOnDestroy != null)
            {
                luaOnDestroy();
            }
            // ondestroy gets to run before the delegates are cleared and scriptEnv is disposed;
            // after this the forwarding methods do nothing.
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
        /// Pure forwarding: a script without collide makes this a no-op, and the base version is
        /// never called.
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
        /// Runs the inherited TaskStartRun, then SetSignActive(false); the overridden method would
        /// only call back into Lua.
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
                // The flag is handed over as a string, so 2 arrives as "2".
                luaSetTaskActive(flag.ToString());
            }
        }
        
    }
}
