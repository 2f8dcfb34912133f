/*
 * Drives a task event from a Lua script. On Awake the component creates a script table that
 * inherits the Lua globals, stores itself as self plus each injected GameObject, executes the
 * script and picks out its named hook functions. Lifecycle callbacks and the task overrides then
 * call those hooks when they exist, and the Base methods give the script the inherited task
 * handling. AppleTree pairs a collision trigger with a fruit object, and MyAppleTrees, ShowApple
 * and Lasttime are not used by the C# code here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace DalreNo
{
    [LuaCallCSharp(GenFlag.No)]
    public class XShuiGuoCaiShoulua : EventBase2Lua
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
        public XCZXTaskControler Controler;
        /// <summary>
        /// Array of trigger and fruit pairs set in the Inspector; no C# code in this class reads
        /// it.
        /// </summary>
        public XShuiGuoCaiShoulua.AppleTree[] MyAppleTrees;
        public CollisionEvent TaskStartTrigger;
        public GameObject ShowApple;
        /// <summary>
        /// No code in this class writes or reads it; because it is public, the script can use it
        /// through self.
        /// </summary>
        public float Lasttime;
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
            meta.Dispose();
            scriptEnv.Set("self", this);
            // foreach over a null injections array throws, so the array must be assigned, even if
            // empty, before Awake.
            foreach (Injection injection in injections)
                scriptEnv.Set<string, GameObject>(injection.name, injection.value);
            luaEnv.DoString(luaScript.text, "XShuiGuoCaiShou", scriptEnv);
            // Unlike the other hooks, awake is not kept in a field, since nothing calls it again
            // after Awake.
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
            // The update hook runs every frame, but the Tick below is throttled by the class-wide
            // lastGCTime. With several instances, only the first Update that finds more than one
            // second elapsed does the tick.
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
            // Disposing drops only this component's table; luaEnv is the shared instance from
            // LuaManager and is not disposed here.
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
            // An int flag is passed to Lua as its decimal text, so 0 becomes "0".
            luaSetTaskActive(flag.ToString());
        }

        /// <summary>
        /// Serializable so arrays of it can be edited in the Inspector; each entry pairs a
        /// CarCollision trigger with its Fruits object.
        /// </summary>
        [Serializable]
        public struct AppleTree
        {
            public CarCollision Trigger;
            public GameObject Fruits;
        }
    }
}
