/*
 * Hosts a Lua script that drives this object. Awake gives the script its own table on the shared
 * VM, adds self and the injected values, runs the script, then caches the named functions it
 * defines, including settaskactive. The lifecycle callbacks and the EventBase2Lua overrides then
 * hand each event to the matching Lua function when one exists. The VM is ticked at most about
 * once a second. OnDestroy runs the script's cleanup before releasing every reference.
 */
using XLua;
using System;
using UnityEngine;

namespace DalreNo
{
	[LuaCallCSharp]
	public class DYunDongKaiShilua : EventBase2Lua {

		public TextAsset luaScript;
		public Injection[] injections;
		
		/// <summary>
		/// Shared by every instance of this class, so Tick runs once per interval however many of
		/// these objects are updating.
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
		private Action<string> luaSetTaskActive;
		/// <summary>
		/// Holds the script's top-level definitions, with the VM globals readable through its
		/// metatable.
		/// </summary>
		public LuaTable scriptEnv;
		// Lua虚拟机代码  
		LuaEnv luaEnv;

		#region 用户参数设置
		//分数
		public int defaultScore;
		//碰撞框
		public CollisionEvent ChuPengCollision;
		//完成范围
		public CarCollision YellowbottomCollision;
		//扣分区域
		public GameObject yellowbottomInBrick;
		//模型
		public GameObject YunDongYuan;
		public GameObject YunDongYuanArrive;
		#endregion

		#region 编辑器非设置项
		public Transform yellowbottom;
		#endregion

		private void Awake() {

			luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
			scriptEnv = luaEnv.NewTable();
			// 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
			LuaTable meta = luaEnv.NewTable();
			// With __index pointing at the globals, the script can read shared globals while its
			// own assignments stay in this table.
			meta.Set<string, LuaTable>("__index", luaEnv.Global);
			scriptEnv.SetMetaTable(meta);
			meta.Dispose();

			scriptEnv.Set("self", this);
			foreach (var injection in injections)
			{
				// Each injection becomes a variable of the script before the script runs.
				scriptEnv.Set(injection.name, injection.value);
			}

			// The chunk name passed here is what identifies this script in Lua error messages and
			// stack traces.
			luaEnv.DoString(luaScript.text, "DYunDongKaiShi", scriptEnv);

			// Missing functions yield null, so hooks are optional for the script.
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
			scriptEnv.Get("settaskactive", out luaSetTaskActive);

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
			// Uses a strict greater-than: at exactly 1 second since the last tick nothing happens,
			// and it runs on the next frame after that.
			if (Time.time - DYunDongKaiShilua.lastGCTime > GCInterval)
			{
				luaEnv.Tick();
				DYunDongKaiShilua.lastGCTime = Time.time;
			}
		}

		void OnDestroy()
		{
			if (luaOnDestroy != null)
			{
				luaOnDestroy();
			}
			// The Lua ondestroy must run first, while scriptEnv is still alive; after that, the
			// delegates are cleared.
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
			// Bypasses this class's override, which would only forward back to Lua, and runs the
			// EventBase2Lua handler.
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
			// Each CollisionEvent found here, on this object or its children, gets this object as
			// its parent handler.
			CollisionEvent[] collisionEvents = GetComponentsInChildren<CollisionEvent>();
			foreach (var c in collisionEvents)
			{
				c.SetParent(this);
			}
        }
    }
}
