/*
 * Each physics message Unity sends to this component is written to the debug log, tagged as a
 * collision or a trigger. Every handler first reads a static hotfix delegate; when one is set, it
 * runs instead of the logging. The hooks are shared by all instances, and there is no order of
 * calls between the handlers beyond what the physics engine sends.
 */
using System;
using UnityEngine;
using XLua;
/// <summary>
/// Logs every collision and trigger event with this object's name and the other object's name.
/// </summary>
public class TestFPSTime : MonoBehaviour
{
	/// <summary>
	/// These slots are static, so assigning one changes the handler for every instance of this
	/// component at once.
	/// </summary>
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_OnCollisionEnter;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_OnCollisionStay;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_OnCollisionExit;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_OnTriggerEnter;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_OnTriggerStay;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_OnTriggerExit;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 _c__Hotfix0_ctor;
	private void OnCollisionEnter(Collision other)
	{
		__XLua_Gen_Delegate6 @__Hotfix0_OnCollisionEnter = TestFPSTime.__Hotfix0_OnCollisionEnter;
		// A set hotfix replaces the log line for this event, so nothing is logged by this method
		// in that case.
		if (@__Hotfix0_OnCollisionEnter != null)
		{
			@__Hotfix0_OnCollisionEnter(this, other);
		}
		else
		{
			// "0" marks collision events and "1" marks trigger events in the log line.
			Debug.Log(base.name + "  0  " + other.gameObject.name);
		}
	}
	private void OnCollisionStay(Collision other)
	{
		// Stay messages repeat once per physics step while contact lasts, so this line can fill
		// the log quickly.
		__XLua_Gen_Delegate6 @__Hotfix0_OnCollisionStay = TestFPSTime.__Hotfix0_OnCollisionStay;
		if (@__Hotfix0_OnCollisionStay != null)
		{
			@__Hotfix0_OnCollisionStay(this, other);
		}
		else
		{
			Debug.Log(base.name + "  0  " + other.gameObject.name);
		}
	}
	private void OnCollisionExit(Collision other)
	{
		__XLua_Gen_Delegate6 @__Hotfix0_OnCollisionExit = TestFPSTime.__Hotfix0_OnCollisionExit;
		if (@__Hotfix0_OnCollisionExit != null)
		{
			@__Hotfix0_OnCollisionExit(this, other);
		}
		else
		{
			Debug.Log(base.name + "  0  " + other.gameObject.name);
		}
	}
	/// <summary>
	/// Trigger messages pass the other Collider rather than a Collision, but the log line has the
	/// same shape apart from its marker.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		__XLua_Gen_Delegate6 @__Hotfix0_OnTriggerEnter = TestFPSTime.__Hotfix0_OnTriggerEnter;
		if (@__Hotfix0_OnTriggerEnter != null)
		{
			@__Hotfix0_OnTriggerEnter(this, other);
		}
		else
		{
			Debug.Log(base.name + "  1  " + other.gameObject.name);
		}
	}
	private void OnTriggerStay(Collider other)
	{
		__XLua_Gen_Delegate6 @__Hotfix0_OnTriggerStay = TestFPSTime.__Hotfix0_OnTriggerStay;
		if (@__Hotfix0_OnTriggerStay != null)
		{
			@__Hotfix0_OnTriggerStay(this, other);
		}
		else
		{
			Debug.Log(base.name + "  1  " + other.gameObject.name);
		}
	}
	private void OnTriggerExit(Collider other)
	{
		__XLua_Gen_Delegate6 @__Hotfix0_OnTriggerExit = TestFPSTime.__Hotfix0_OnTriggerExit;
		if (@__Hotfix0_OnTriggerExit != null)
		{
			@__Hotfix0_OnTriggerExit(this, other);
		}
		else
		{
			Debug.Log(base.name + "  1  " + other.gameObject.name);
		}
	}
	public TestFPSTime()
	{
		__XLua_Gen_Delegate0 @_c__Hotfix0_ctor = TestFPSTime._c__Hotfix0_ctor;
		// The constructor hook is called with the new instance and runs in addition to normal
		// construction, not in place of it.
		@_c__Hotfix0_ctor?.Invoke(this);
	}
}
