/*
 * Runs luaScript as a component's behaviour: Awake executes it in a private table that falls back
 * to the Lua globals, then fetches its named functions into delegates. Lifecycle calls and the
 * event overrides forward to those delegates, skip any the script left undefined, and never call
 * base; the Base methods expose that inherited handling. Update ticks the shared LuaEnv about once
 * per second across all instances.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XLua;

namespace DalreNo
{
    [LuaCallCSharp(GenFlag.No)]
    public class NDingDianXunLuolua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        /// <summary>
        /// Static, so every instance shares one timestamp; starting at 0, the first tick comes once
        /// Time.time passes 1.
        /// </summary>
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;//1 second 
        private Action luaStart;
        private Action luaUpdate;
        private Action luaOnDestroy;
        LuaTable scriptEnv;

        private System.Action<CollisionEvent> luaCollide;
        private System.Action luaTaskStartRun;
        private System.Action<string> luaTaskSucess;
        private System.Action<string> luaTaskFiled;
        private System.Action luaResetEvent;
        private System.Action luaRoboLeave;
        private LuaEnv luaEnv;
        public List<Material> colorList;
        [HideInInspector]
        public static int TaskNum = 0;
        [HideInInspector]
        public List<SensorBase> checkList = new List<SensorBase>();
        [HideInInspector]
        public List<SensorBase> caidengs = new List<SensorBase>();
        public MeshRenderer light1;
        public MeshRenderer light2;
        public TweenRotation RotationAction;
        public int color;


        void Awake()
        {
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            // Only reads fall through via __index; with no __newindex set, globals the script
            // assigns stay in scriptEnv.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            // Releases only the C# handle; the table stays reachable as scriptEnv's metatable.
            meta.Dispose();


            // Set before DoString so the script's top-level code can already use self.
            scriptEnv.Set("self", this);
            // A later injection with a repeated name overwrites the earlier one, and one named
            // self replaces the value set above.
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }

            // The chunk name labels this script in Lua error messages, and scriptEnv becomes the
            // chunk's environment, so its functions land there for the Get calls below.
            luaEnv.DoString(luaScript.text, "NDingDianXunLuolua", scriptEnv);

            // Every caller below checks its delegate for null before invoking, so a function the
            // script leaves out is simply skipped.
            Action luaAwake = scriptEnv.Get<Action>("awake");
            scriptEnv.Get("start", out luaStart);
            scriptEnv.Get("update", out luaUpdate);
            scriptEnv.Get("ondestroy", out luaOnDestroy);
            scriptEnv.Get("collide", out luaCollide);
            scriptEnv.Get("taskstartrun", out luaTaskStartRun);
            // The Lua key is spelled tasksuccess while the field is luaTaskSucess; the script must
            // use the key's spelling.
            scriptEnv.Get("tasksuccess", out luaTaskSucess);
            scriptEnv.Get("taskfiled", out luaTaskFiled);
            scriptEnv.Get("resetevent", out luaResetEvent);
            scriptEnv.Get("roboleave", out luaRoboLeave);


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
            // Strict comparison: with lastGCTime 10.0, a frame at 11.2 ticks and stores 11.2, one
            // at exactly 11.0 does not; other instances in that frame then see a gap near 0 and
            // skip.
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
            // Clearing these delegates before disposing scriptEnv drops the C# references into Lua
            // functions.
            luaOnDestroy = null;
            luaUpdate = null;
            luaStart = null;
            luaCollide = null;
            luaTaskStartRun = null;
            luaTaskSucess = null;
            luaTaskFiled = null;
            luaResetEvent = null;
            luaRoboLeave = null;
            // Only scriptEnv is disposed, since luaEnv belongs to LuaManager; afterwards every
            // override finds a null delegate and does nothing.
            scriptEnv.Dispose();
            injections = null;
        }

        public override void Collide(CollisionEvent collisionEvent)
        {
            if (luaCollide != null)
            {
                luaCollide(collisionEvent);
                // Logs the inherited collidedObjs only when the script handled the collision.
                Debug.Log(collidedObjs);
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
        /// Runs the inherited TaskStartRun, which the override above replaces with the Lua call;
        /// the script can reach it through self.
        /// </summary>
        public void BaseTaskStartRun()
        {
            base.TaskStartRun();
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
    }

}
