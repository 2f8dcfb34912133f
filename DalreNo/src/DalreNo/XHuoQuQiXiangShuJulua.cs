/*
 * Connects an object to a Lua script. Awake creates a private Lua table that falls back to the
 * shared environment's globals, runs the script's text inside it, and stores the script's named
 * functions as delegates. The Unity lifecycle methods and the EventBase2Lua event overrides then
 * pass each call to the matching delegate, and skip it when the script leaves that function
 * undefined. The public Base methods let the script reach the base-class behaviour that the
 * overrides bypass. The lifecycle methods, the overrides, the Base helpers and the constructor
 * each pass the call to their static delegate when one is set, and then return.
 */
using UnityEngine; using System; using System.Collections.Generic; using System.Collections; using XLua;
namespace DalreNo {
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class XHuoQuQiXiangShuJulua : EventBase2Lua {
public UnityEngine.TextAsset luaScript ;
public DalreNo.Injection[] injections ;
/// <summary>
/// Static, so all instances of this class share one timer, and Tick runs about once per interval
/// rather than once per instance. It starts at 0.
/// </summary>
internal static float lastGCTime ;
internal const float GCInterval = 1 ;
/// <summary>
/// Each delegate holds the Lua function whose lowercase name is read in Awake, or null when the
/// script does not define that function.
/// </summary>
private System.Action luaStart ;
private System.Action luaUpdate ;
private System.Action luaOnDestroy ;
private System.Action<CollisionEvent> luaCollide ;
private System.Action luaTaskStartRun ;
private System.Action<string> luaTaskSucess ;
private System.Action<string> luaTaskFiled ;
private System.Action luaResetEvent ;
private System.Action luaRoboLeave ;
private System.Action<string> luaSetTaskActive ;
private XLua.LuaTable scriptEnv ;
private XLua.LuaEnv luaEnv ;
public DalreNo.XCZXTaskControler Controler ;
public CollisionEvent TaskStartTrigger ;
[UnityEngine.HideInInspector] public System.Collections.Generic.List<SensorBase> caidengs  = new System.Collections.Generic.List<SensorBase>() ;
[UnityEngine.HideInInspector] public System.Collections.Generic.List<SensorBase> checkList  = new System.Collections.Generic.List<SensorBase>() ;
/// <summary>
/// This must run before any forwarding method can do anything, because scriptEnv and every delegate
/// are assigned only here. Both injections and luaScript must be set, since the foreach and .text
/// dereference them.
/// </summary>
private void Awake () {
if (__Hotfix0_Awake != null) { __Hotfix0_Awake (this); return; } 
	luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
	scriptEnv = luaEnv.NewTable();

	// The metatable's __index is the global table, so the script can read global names. Its own
	// top-level definitions land in scriptEnv and do not clash with other instances that share
	// this LuaEnv.
	LuaTable meta = luaEnv.NewTable();
	meta.Set("__index", luaEnv.Global);
	scriptEnv.SetMetaTable(meta);
	// Disposing releases only this C# handle; scriptEnv still holds the metatable on the Lua side.
	meta.Dispose();

	scriptEnv.Set("self", this);
    // Injections are set after self, so an injection named self replaces it. When two injections
    // share a name, the last one wins.
    foreach (var injection in injections)
    {
        scriptEnv.Set(injection.name, injection.value);
    }

	// Runs the whole script with scriptEnv as its environment; the second argument is the chunk
	// name that appears in Lua error messages. Only functions defined at the script's top level
	// can be found below.
	luaEnv.DoString(luaScript.text, "XHuoQuQiXiangShuJu", scriptEnv);
	
	// awake goes into a local and is called only after every other delegate has been stored.
	Action luaAwake = scriptEnv.Get<Action>("awake");
	scriptEnv.Get("start", out luaStart);
	scriptEnv.Get("update", out luaUpdate);
	scriptEnv.Get("ondestroy", out luaOnDestroy);

    scriptEnv.Get("collide",out luaCollide);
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
private void Start () {
if (__Hotfix0_Start != null) { __Hotfix0_Start (this); return; } 
	if (luaStart != null)
	{
		luaStart();
	}
}
private void Update () {
if (__Hotfix0_Update != null) { __Hotfix0_Update (this); return; } 
	if (luaUpdate != null)
	{
		luaUpdate();
	}
	// Worked example: with lastGCTime 2.4 and Time.time 3.5, the difference is 1.1, which exceeds
	// 1, so Tick runs and the timer becomes 3.5. The comparison is strict, so a difference of
	// exactly 1 waits one more frame.
	if (Time.time - lastGCTime > GCInterval)
	{
		luaEnv.Tick();
		lastGCTime = Time.time;
	}
}
private void OnDestroy () {
if (__Hotfix0_OnDestroy != null) { __Hotfix0_OnDestroy (this); return; } 
	// The Lua ondestroy runs first, while scriptEnv and the delegates are still alive. The
	// delegates are cleared afterwards so they no longer hold the Lua functions.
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
	// Only this instance's table is disposed. luaEnv is the shared instance taken from LuaManager
	// and stays alive.
	scriptEnv.Dispose();
	injections = null;
}

 /// <summary>
 /// The base Collide is not called, so whether the base behaviour runs depends entirely on the
 /// script.
 /// </summary>
 public override void Collide(CollisionEvent collisionEvent){
if (__Hotfix0_Collide != null) { __Hotfix0_Collide (this, collisionEvent); return; } 
 if(luaCollide != null)
    {
        luaCollide(collisionEvent);
    }
} 
 public override  void TaskStartRun(){
if (__Hotfix0_TaskStartRun != null) { __Hotfix0_TaskStartRun (this); return; } 
if (luaTaskStartRun != null)
    {
        luaTaskStartRun();
    }
}
public override void TaskSucess(string sucessMsg){
if (__Hotfix0_TaskSucess != null) { __Hotfix0_TaskSucess (this, sucessMsg); return; } 
if (luaTaskSucess != null)
    {
        luaTaskSucess(sucessMsg);
    }
}
public override void TaskFiled(string filedMsg){
if (__Hotfix0_TaskFiled != null) { __Hotfix0_TaskFiled (this, filedMsg); return; } 
if (luaTaskFiled != null)
    {
        luaTaskFiled(filedMsg);
    }
}
    public override void ResetEvent(){
if (__Hotfix0_ResetEvent != null) { __Hotfix0_ResetEvent (this); return; } 
if (luaResetEvent != null)
    {
        luaResetEvent();
    }
}
    public override void RoboLeave(){
if (__Hotfix0_RoboLeave != null) { __Hotfix0_RoboLeave (this); return; } 
if (luaRoboLeave != null)
    {
        luaRoboLeave();
    }
}
    /// <summary>
    /// The override of TaskStartRun skips the base logic, so the script can call this to run it,
    /// followed by SetSignActive(false).
    /// </summary>
    public void BaseTaskStartRun(){
if (__Hotfix0_BaseTaskStartRun != null) { __Hotfix0_BaseTaskStartRun (this); return; } 
base.TaskStartRun();
       this.SetSignActive(false);
}
public void BaseTaskSuccess(string sucessMsg){
if (__Hotfix0_BaseTaskSuccess != null) { __Hotfix0_BaseTaskSuccess (this, sucessMsg); return; } 
base.TaskSucess(sucessMsg);
}
public void BaseTaskFiled(string filedMsg){
if (__Hotfix0_BaseTaskFiled != null) { __Hotfix0_BaseTaskFiled (this, filedMsg); return; } 
base.TaskFiled(filedMsg);
}
public void BaseResetEvent(){
if (__Hotfix0_BaseResetEvent != null) { __Hotfix0_BaseResetEvent (this); return; } 
base.ResetEvent();
}
/// <summary>
/// The int reaches Lua as its decimal string, so 1 becomes "1" and -2 becomes "-2".
/// </summary>
public void SetTaskActive(int flag){
if (__Hotfix0_SetTaskActive != null) { __Hotfix0_SetTaskActive (this, flag); return; } 
if(luaSetTaskActive != null)
    {
        luaSetTaskActive(flag.ToString());
    }
}
/// <summary>
/// Field initializers, including both lists, run before this body, so they exist even when the
/// constructor delegate takes over.
/// </summary>
public XHuoQuQiXiangShuJulua() {
if (_c__Hotfix0_ctor != null) { _c__Hotfix0_ctor (this); return; } 
}
/// <summary>
/// Calls the base implementation directly, skipping this class's override that forwards to Lua.
/// </summary>
private void CollideBaseProxy(CollisionEvent collisionEvent) {
 base.Collide(collisionEvent);
}
private void TaskStartRunBaseProxy() {
 base.TaskStartRun();
}
private void TaskSucessBaseProxy(System.String msg) {
 base.TaskSucess(msg);
}
private void TaskFiledBaseProxy(System.String msg) {
 base.TaskFiled(msg);
}
private void ResetEventBaseProxy() {
 base.ResetEvent();
}
private void RoboLeaveBaseProxy() {
 base.RoboLeave();
}
static XHuoQuQiXiangShuJulua() {
}
/// <summary>
/// These stay null unless assigned, and while null the normal method bodies run. Each receives the
/// instance first, plus the method's argument when it has one.
/// </summary>
static XLua.__XLua_Gen_Delegate0 __Hotfix0_Awake;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_Start;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_Update;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_OnDestroy;
static XLua.__XLua_Gen_Delegate6 __Hotfix0_Collide;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_TaskStartRun;
static XLua.__XLua_Gen_Delegate6 __Hotfix0_TaskSucess;
static XLua.__XLua_Gen_Delegate6 __Hotfix0_TaskFiled;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_ResetEvent;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_RoboLeave;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_BaseTaskStartRun;
static XLua.__XLua_Gen_Delegate6 __Hotfix0_BaseTaskSuccess;
static XLua.__XLua_Gen_Delegate6 __Hotfix0_BaseTaskFiled;
static XLua.__XLua_Gen_Delegate0 __Hotfix0_BaseResetEvent;
static XLua.__XLua_Gen_Delegate50 __Hotfix0_SetTaskActive;
static XLua.__XLua_Gen_Delegate0 _c__Hotfix0_ctor;
} 
}
