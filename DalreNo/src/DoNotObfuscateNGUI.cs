/*
 * Declares an attribute whose constructor hands itself to a static XLua delegate when one is set,
 * and otherwise does nothing.
 */
using System;
using UnityEngine;
using XLua;
using System.Drawing.Imaging;

public class DoNotObfuscateNGUI : System.Attribute
{
    private static XLua.__XLua_Gen_Delegate0 _c__Hotfix0_ctor;

    // constructors
    public DoNotObfuscateNGUI()
    {
		// Copying to a local means the null check and the call use the same delegate.
		XLua.__XLua_Gen_Delegate0 __Hotfix0_ctor = _c__Hotfix0_ctor;
		if (__Hotfix0_ctor != null)
		{
			__Hotfix0_ctor(this);
			return;
		}
    }
}
