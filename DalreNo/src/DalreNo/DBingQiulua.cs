/*
 * Runs a Lua script as the behaviour of a Unity object. Awake executes the script in its own table
 * on the shared Lua VM and pulls out its functions by name. From then on, the Unity lifecycle
 * callbacks and the overridden EventBase2Lua event methods forward to those functions, but only
 * where the script defines them. The Base* methods give the script a way back to the base-class
 * handlers the overrides hide. Update also ticks the shared VM at a limited rate, and OnDestroy
 * drops every Lua reference.
 */
using XLua;
using System;
using System.Collections.Generic;
using UnityEngine;
using AirCargo.Events;

namespace DalreNo
{
	[LuaCallCSharp]
	public class DBingQiulua : EventBase2Lua {

		/// <summary>
		/// Its text is run once, in Awake, inside scriptEnv.
		/// </summary>
		public TextAsset luaScript;
		public Injection[] injections;
		
		/// <summary>
		/// Static, so one timestamp is shared by all instances of this class: in each interval only
		/// the first instance to update calls Tick.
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
		/// Per-instance global table for the script, holding self, the injections and everything
		/// the script defines at top level.
		/// </summary>
		public LuaTable scriptEnv;
		// Lua虚拟机代码  
		LuaEnv luaEnv;

		#region 用户参数设置
		[Tooltip("设置1为灰绿模式(默认) 设置2为红蓝模式")]
		public int SetModel = 1;
		[Tooltip("设置冰球数量 灰绿默认4(上限) 红蓝默认8(上限)")]
		public int SetLife;

		public GameObject LocalBlock;
		public TouchCollision ChuPengCollision;
		public GameObject showBox;
		#endregion

		#region 编辑器非设置项
		public GameObject white_or_red;
		public GameObject white_or_red_block;
		public GameObject green_or_blue;
		public GameObject green_or_blue_block;
		[Tooltip("灰绿 红蓝")]
		public List<Material> colorList;
		[Tooltip("灰绿 红蓝")]
		public List<Material> MenKuangcolorList;
		[Tooltip("灰绿 红蓝")]
		public List<Material> MenGlasscolorList;
		[Tooltip("灰 黄 红 绿")]
		public List<Material> ActiveStatecolorList;
		public TextMesh LifetextMesh;
		#endregion

		private void Awake() {

			luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
			scriptEnv = luaEnv.NewTable();
			// 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
			LuaTable meta = luaEnv.NewTable();
			// Reads that miss in scriptEnv fall through to the VM's globals, while assignments
			// made by the script stay in scriptEnv.
			meta.Set<string, LuaTable>("__index", luaEnv.Global);
			scriptEnv.SetMetaTable(meta);
			meta.Dispose();

			scriptEnv.Set("self", this);
			foreach (var injection in injections)
			{
				// Set before DoString, so the script's top-level code can already read each
				// injected value by its name.
				scriptEnv.Set(injection.name, injection.value);
			}

			luaEnv.DoString(luaScript.text, "DBingQiu", scriptEnv);

			// A hook the script does not define comes back as a null delegate, which is why every
			// call below is guarded.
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
				// Runs only after the whole script has executed and all hooks are fetched, so
				// awake can rely on the other functions existing.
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
			// Example: with lastGCTime 2.1 and Time.time 3.2, the gap of 1.1 exceeds 1, so Tick
			// runs and lastGCTime becomes 3.2; at 3.25 the gap is 0.05 and nothing happens.
			if (Time.time - DBingQiulua.lastGCTime > GCInterval)
			{
				luaEnv.Tick();
				DBingQiulua.lastGCTime = Time.time;
			}
		}

		void OnDestroy()
		{
			if (luaOnDestroy != null)
			{
				luaOnDestroy();
			}
			// Cleared only after ondestroy has run, so the delegates stop holding the Lua
			// functions before scriptEnv is disposed.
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
			// Calls EventBase2Lua's own handler directly; calling TaskStartRun here would re-enter
			// the Lua hook, so the script uses these Base* methods to reach the base behaviour.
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
			// Also returns CollisionEvent components on this object itself, not only those on its
			// children.
			CollisionEvent[] collisionEvents = GetComponentsInChildren<CollisionEvent>();
			foreach (var c in collisionEvents)
			{
				c.SetParent(this);
			}
        }
    }
}
