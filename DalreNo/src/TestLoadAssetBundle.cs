/*
 * On Start, unless its hook is set, it saves a screenshot to a fixed absolute file path. Nothing
 * in the shown code loads an asset bundle.
 */
using System;
using UnityEngine;
using XLua;
public class TestLoadAssetBundle : MonoBehaviour
{
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_Start;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 _c__Hotfix0_ctor;
	private void Start()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_Start = TestLoadAssetBundle.__Hotfix0_Start;
		if (@__Hotfix0_Start != null)
		{
			@__Hotfix0_Start(this);
		}
		else
		{
			// The path is hard-coded, so the capture lands in that exact location on whatever
			// machine runs it.
			ScreenCapture.CaptureScreenshot("F:\\UnityProject\\DalreNo_new\\fileName01.png");
		}
	}
	public TestLoadAssetBundle()
	{
		__XLua_Gen_Delegate0 @_c__Hotfix0_ctor = TestLoadAssetBundle._c__Hotfix0_ctor;
		@_c__Hotfix0_ctor?.Invoke(this);
	}
}
