/*
 * Each frame, unless its hook is set, copies the RawImage's current texture onto the UITexture, so
 * the second widget mirrors the first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;
public class TestCent : MonoBehaviour
{
	[SerializeField]
	private RawImage image;
	[SerializeField]
	private UITexture texture;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_Update;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 _c__Hotfix0_ctor;
	private void Update()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_Update = TestCent.__Hotfix0_Update;
		if (@__Hotfix0_Update != null)
		{
			@__Hotfix0_Update(this);
		}
		else
		{
			// Both serialized fields must be assigned; either one being null throws on every
			// frame.
			texture.mainTexture = image.texture;
		}
	}
	public TestCent()
	{
		__XLua_Gen_Delegate0 @_c__Hotfix0_ctor = TestCent._c__Hotfix0_ctor;
		@_c__Hotfix0_ctor?.Invoke(this);
	}
}
