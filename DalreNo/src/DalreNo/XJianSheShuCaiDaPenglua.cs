/*
 * Runs a Lua script as the behaviour of a task event component. Awake builds a private Lua table
 * that falls back to the shared globals, puts this component and the injected GameObjects into it,
 * runs the script there and caches the script's hook functions as delegates. Unity lifecycle calls
 * and the task overrides forward to whichever hooks exist and do nothing otherwise, while the Base
 * methods let the script reach the inherited task behaviour. OnDestroy calls the ondestroy hook
 * before clearing the delegates and disposing the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace DalreNo
{
    [LuaCallCSharp(GenFlag.No)]
    public class XJianSheShuCaiDaPenglua : EventBase2Lua
    {
        public TextAsset luaScript;
        public Injection[] injections;
        /// <summary>
        /// Static, so one timestamp is shared by every instance of this class, and the Tick in
        /// Update happens at most once per interval across all of them.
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
        public XCZXTaskControler Controler;
        public CarCollision Trigger;
        public CollisionEvent TaskStartTrigger;
        [HideInInspector]
        public List<SensorBase> caidengs = new List<SensorBase>();
        [HideInInspector]
        public List<SensorBase> checkList = new List<SensorBase>();

        private void Awake()
        {
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();
            LuaTable meta = luaEnv.NewTable();
            // Names missing from scriptEnv are looked up in the Lua globals, while the script's
            // own assignments stay in scriptEnv, so its hooks do not clash with those of other
            // scripts.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();
            scriptEnv.Set("self", this);
            // A null injections array throws here before the script runs; a later entry whose name
            // is already used replaces the earlier value.
            foreach (Injection injection in injections)
                scriptEnv.Set<string, GameObject>(injection.name, injection.value);
            luaEnv.DoString(luaScript.text, "XJianSheShuCaiDaPeng", scriptEnv);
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
            // Ticks only when more than GCInterval has passed: with lastGCTime at 3.0, a frame at
            // 4.0 gives 1.0 and skips, while a frame at 4.02 ticks and stores 4.02.
            if (Time.time - lastGCTime <= GCInterval)
                return;
            luaEnv.Tick();
            lastGCTime = Time.time;
        }

        private void OnDestroy()
        {
            if (null != luaOnDestroy)
                luaOnDestroy();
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
            // Only the per-instance table is disposed; luaEnv is the shared instance taken from
            // LuaManager and is left alone.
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
        /// Calls the inherited TaskStartRun directly; calling TaskStartRun on self from Lua would
        /// dispatch to the override above and back into the taskstartrun hook.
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
            // The flag reaches the script as text, so 1 becomes "1"; without a settaskactive hook
            // the call does nothing.
            luaSetTaskActive(flag.ToString());
        }
    }
}
