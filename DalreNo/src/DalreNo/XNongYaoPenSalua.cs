/*
 * Binds a Lua script to this task event component, giving the script its own table with the
 * component as self and the injected GameObjects as named variables. After the script runs, its
 * top-level functions are fetched and kept as delegates, which the Unity callbacks and the
 * EventBase2Lua overrides invoke when present. The script calls back into C# through the public
 * Base methods and fields. Update also ticks the shared Lua environment at most about once per
 * second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace DalreNo
{
    /// <summary>
    /// Marks the class for xLua so the script can call its public members through self.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public class XNongYaoPenSalua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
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
        /// <summary>
        /// Controler, TaskStartTrigger and ShowBucket are not read by C# code in this class;
        /// because they are public, the script can reach them through self.
        /// </summary>
        public XCZXTaskControler Controler;
        public CollisionEvent TaskStartTrigger;
        public GameObject ShowBucket;
        [HideInInspector]
        public List<SensorBase> caidengs = new List<SensorBase>();
        [HideInInspector]
        public List<SensorBase> checkList = new List<SensorBase>();

        private void Awake()
        {
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();
            LuaTable meta = luaEnv.NewTable();
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            // The metatable is attached to scriptEnv by this point, so the temporary C# reference
            // to it can be released.
            meta.Dispose();
            scriptEnv.Set("self", this);
            foreach (Injection injection in injections)
                scriptEnv.Set<string, GameObject>(injection.name, injection.value);
            // The chunk runs with scriptEnv as its environment, so its top-level function
            // definitions become entries of scriptEnv; the name labels the chunk in Lua error
            // messages.
            luaEnv.DoString(luaScript.text, "XNongYaoPenSa", scriptEnv);
            // The awake hook is held only locally because it runs once, after every other hook has
            // been cached.
            System.Action luaAwake = scriptEnv.Get<System.Action>("awake");
            scriptEnv.Get<string, System.Action>("start", out luaStart);
            scriptEnv.Get<string, System.Action>("update", out luaUpdate);
            scriptEnv.Get<string, System.Action>("ondestroy", out luaOnDestroy);
            scriptEnv.Get<string, System.Action<CollisionEvent>>("collide", out luaCollide);
            scriptEnv.Get<string, System.Action>("taskstartrun", out luaTaskStartRun);
            scriptEnv.Get<string, System.Action<string>>("tasksuccess", out luaTaskSucess);
            scriptEnv.Get<string, System.Action<string>>("taskfiled", out luaTaskFiled);
            scriptEnv.Get<string, System.Action>("resetevent", out luaResetEvent);
            scriptEnv.Get<string, System.Action>("roboleave", out luaRoboLeave);
            scriptEnv.Get<string, System.Action<string>>("settaskactive", out luaSetTaskActive);
            if (null == luaAwake)
                return;
            luaAwake();
        }

        private void Start()
        {
            if (null == luaStart)
                return;
            luaStart();
        }

        private void Update()
        {
            if (null != luaUpdate)
                luaUpdate();
            if (Time.time - lastGCTime <= GCInterval)
                return;
            luaEnv.Tick();
            lastGCTime = Time.time;
        }

        private void OnDestroy()
        {
            if (null != luaOnDestroy)
                luaOnDestroy();
            // Clearing every delegate after ondestroy means any later call to an override or
            // SetTaskActive hits its null guard instead of calling into the disposed table.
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

        public override void Collide(CollisionEvent collisionEvent)
        {
            if (null == luaCollide)
                return;
            luaCollide(collisionEvent);
        }

        public override void TaskStartRun()
        {
            if (null == luaTaskStartRun)
                return;
            luaTaskStartRun();
        }

        public override void TaskSucess(string sucessMsg)
        {
            if (null == luaTaskSucess)
                return;
            luaTaskSucess(sucessMsg);
        }

        public override void TaskFiled(string filedMsg)
        {
            if (null == luaTaskFiled)
                return;
            luaTaskFiled(filedMsg);
        }

        public override void ResetEvent()
        {
            if (null == luaResetEvent)
                return;
            luaResetEvent();
        }

        public override void RoboLeave()
        {
            if (null == luaRoboLeave)
                return;
            luaRoboLeave();
        }

        /// <summary>
        /// Lua-facing entry to the inherited behaviour; the taskstartrun hook can call this to run
        /// the base step without re-entering itself, since TaskStartRun is overridden to call that
        /// hook.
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

        public void SetTaskActive(int flag)
        {
            if (null == luaSetTaskActive)
                return;
            luaSetTaskActive(flag.ToString());
        }
    }
}
