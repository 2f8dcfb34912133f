/*
 * A serializable container holding a list of LowFbxH entries, whose constructor only runs an
 * optional hook.
 */
using System;
using System.Collections.Generic;
using XLua;
[Serializable]
internal class LowJson
{
	public List<LowFbxH> lowFbxH;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 _c__Hotfix0_ctor;
	public LowJson()
	{
		__XLua_Gen_Delegate0 @_c__Hotfix0_ctor = LowJson._c__Hotfix0_ctor;
		@_c__Hotfix0_ctor?.Invoke(this);
	}
}
