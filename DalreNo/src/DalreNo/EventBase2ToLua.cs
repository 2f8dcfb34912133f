/*
 * Drives an event component from a Lua script. Awake gives the script its own table that falls
 * back to the shared globals, sets self and the injected GameObjects in it, runs the script and
 * fetches its lifecycle and event functions by name. Unity's Start, Update and OnDestroy and the
 * overridden event methods (collision, task start, success, failure, reset and leave) forward to
 * the matching Lua function and do nothing if the script did not define it. Because each override
 * replaces the inherited behaviour, the Base methods let the script reach that behaviour through
 * self.
 */
using UnityEngine;
using XLua;
using System;
using UnityEngine.UI;

namespace DalreNo
{
    [LuaCallCSharp(XLua.GenFlag.No)]
    public class EventBase2ToLua : EventBase2Lua
    {

        public TextAsset luaScript;

        public Injection[] injections;
        /// <summary>
        /// This static is separate from AnimationEventToLua's, so all instances of this class share
        /// their own one-second tick timer.
        /// </summary>
        internal static float lastGCTime = 0;
        internal const float GCInterval = 1;

        Action luaStart;
        Action luaUpdate;
        Action luaOnDestroy;
        Action<CollisionEvent> luaCollide;
        Action luaTaskStartRun;
        Action<string> luaTaskSucess;
        Action<string> luaTaskFiled;
        Action luaResetEvent ;
        Action luaRoboLeave;
        Action<string> luaSetTaskActive;
        LuaTable scriptEnv;
        LuaEnv luaEnv;

        void Awake()
        {
            
            luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
             scriptEnv = luaEnv.NewTable();

            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            LuaTable meta = luaEnv.NewTable();
            // Unknown names are read through to the globals while writes land in scriptEnv.
            // Disposing meta releases only the C# reference to it.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            meta.Dispose();

            scriptEnv.Set("self", this);
            // Injections are set after self, so an injection named self would replace it, and a
            // repeated name keeps the last value.
            foreach (var injection in injections)
            {
                scriptEnv.Set(injection.name, injection.value);
            }

            luaEnv.DoString(luaScript.text, "EventBase2ToLua", scriptEnv);

            // These are fetched after DoString. The Lua names differ from the C# fields: for
            // example, tasksuccess feeds luaTaskSucess and taskfiled feeds luaTaskFiled, so a
            // script must use the Lua spelling.
            Action luaAwake = scriptEnv.Get<Action>("awake");
            scriptEnv.Get("start", out luaStart);
            scriptEnv.Get("update", out luaUpdate);
            scriptEnv.Get("ondestroy", out luaOnDestroy);
            scriptEnv.Get("collide", out luaCollide);
            scriptEnv.Get("taskstartrun", out luaTaskStartRun);
            scriptEnv.Get("tasksuccess", out luaTaskSucess);
            scriptEnv.Get("taskfiled", out luaTaskFiled);
            scriptEnv.Get("resetevent", out luaResetEvent );

            scriptEnv.Get("roboleave", out luaRoboLeave);
            scriptEnv.Get("settaskactive", out luaSetTaskActive);


            if (luaAwake != null)
            {
                luaAwake();
            }
              
        }

        void Start()
        {
            if (luaStart != null)
            {
                luaStart();
            }
        }

        void Update()
        {
            if (luaUpdate != null)
            {
                luaUpdate();
            }
            // The tick runs only once more than one second has passed, for example with lastGCTime
            // 4.0 and Time.time 5.2, but not at exactly 5.0.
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
            // ondestroy is called before the table is disposed, so the script can still use its
            // environment.
            scriptEnv.Dispose();
            injections = null;
        }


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
        /// Calls the inherited TaskStartRun directly, bypassing the override that forwards to Lua.
        /// A Lua taskstartrun can call this through self to keep the base behaviour.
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

        /// <summary>
        /// A task controller's button code for this task, handed to the script as its decimal
        /// string, as the task bridges do.
        /// </summary>
        public void SetTaskActive(int flag)
        {
            // The number becomes its decimal text before reaching Lua, so 3 arrives as the string
            // "3".
            if (luaSetTaskActive != null)
            {
                luaSetTaskActive(flag.ToString());
            }
        }
    }
}
