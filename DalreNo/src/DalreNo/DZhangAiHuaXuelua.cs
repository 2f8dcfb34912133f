/*
 * Binds a Lua script to this object and relays events to it. Awake creates a separate table for
 * the script on the shared Lua VM. That table sees the VM globals but keeps the script's own
 * globals apart. Awake then runs the script and caches the functions it exports under fixed
 * lowercase names. Unity callbacks and the EventBase2Lua overrides invoke the cached functions
 * when present. The Base* methods let the script call the base handlers without looping back into
 * itself.
 */
using XLua;
using System;
using UnityEngine;
using AirCargo.Events;

namespace DalreNo
{
	[LuaCallCSharp]
	public class DZhangAiHuaXuelua : EventBase2Lua {

		public TextAsset luaScript;
		public Injection[] injections;
		
		/// <summary>
		/// Class-wide static: every instance reads and updates the same value, which limits VM
		/// ticks for all of them together.
		/// </summary>
		internal static float lastGCTime = 0;
		internal const float GCInterval = 1;//1 second 

		// Lua代码上下文
		private Action luaStart;
		private Action luaUpdate;
		private Action luaOnDestroy;
		private Action<CollisionEvent> luaCollide;
		private Action luaTaskStartRun;
		private Action<string> luaTaskSucess;
		private Action<string> luaTaskFiled;
		private Action luaResetEvent;
		private Action luaRoboLeave;
		/// <summary>
		/// The script's private global scope, released in OnDestroy.
		/// </summary>
		public LuaTable scriptEnv;
		// Lua虚拟机代码  
		LuaEnv luaEnv;

		#region 用户参数设置
		public GameObject LocalBlock;
		public TouchCollision Left;
		public TouchCollision Right;
		public TouchCollision Up;
		public TouchCollision Down;
		public TouchCollision TouchTrigger;
        
		#endregion

		#region 编辑器非设置项

		public TouchCollision corner1;
		public TouchCollision corner2;
		public TouchCollision corner3;
		public TouchCollision corner4;

		#endregion

		private void Awake() {

			luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
			scriptEnv = luaEnv.NewTable();
			// 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
			LuaTable meta = luaEnv.NewTable();
			// Unresolved names in the script look up the VM's global table through this metatable.
			meta.Set<string, LuaTable>("__index", luaEnv.Global);
			scriptEnv.SetMetaTable(meta);
			meta.Dispose();


			// The script reaches this component, and through it the public fields, as the global
			// self.
			scriptEnv.Set("self", this);
			foreach (var injection in injections)
			{
				scriptEnv.Set(injection.name, injection.value);
			}

			// Runs the script's top-level code now, with scriptEnv as its global table, so the
			// functions it defines land in scriptEnv.
			luaEnv.DoString(luaScript.text, "DZhangAiHuaXue", scriptEnv);

			// The awake hook is fetched but kept in a local, since it is only called once, below.
			Action luaAwake = scriptEnv.Get<Action>("awake");

			scriptEnv.Get("start", out luaStart);
			scriptEnv.Get("update", out luaUpdate);
			scriptEnv.Get("ondestroy", out luaOnDestroy);
			scriptEnv.Get("collide", out luaCollide);
			scriptEnv.Get("taskstartrun", out luaTaskStartRun);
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
		new void Start () {
			if (luaStart != null)
			{
				luaStart();
			}

		}

		// Update is called once per frame
		new void Update () {
			if (luaUpdate != null)
			{
				luaUpdate();
			}
			// Example: at Time.time 5.0 with lastGCTime 3.9, the difference of 1.1 exceeds 1, so
			// Tick runs and the stamp moves to 5.0.
			if (Time.time - DZhangAiHuaXuelua.lastGCTime > GCInterval)
			{
				luaEnv.Tick();
				DZhangAiHuaXuelua.lastGCTime = Time.time;
			}
		}

		void OnDestroy()
		{
			if (luaOnDestroy != null)
			{
				luaOnDestroy();
			}
			// After the script's cleanup, each delegate is dropped so none keeps a Lua function
			// alive once the table is disposed.
			luaOnDestroy = null;
			luaUpdate = null;
			luaStart = null;
			luaCollide = null;
			luaTaskStartRun = null;
			luaTaskSucess = null;
			luaTaskFiled = null;
			luaResetEvent = null;
			luaRoboLeave = null;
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

		// 重置初始化
		public override void ResetEvent()
		{
			if (luaResetEvent != null)
			{
				luaResetEvent();
			}
		}

        public override void RoboLeave() {
            if (luaRoboLeave != null) {
                luaRoboLeave();
			}
        }

		public void BaseTaskStartRun()
		{
			// Goes straight to EventBase2Lua, skipping the override that would forward to the Lua
			// hook again.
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

		// 设置子物体当前父脚本
		public void SetParent()
        {
			// The search covers this object's own components as well as its children's.
			CollisionEvent[] collisionEvents = GetComponentsInChildren<CollisionEvent>();
			foreach (var c in collisionEvents)
			{
				c.SetParent(this);
			}
        }
    }
}
