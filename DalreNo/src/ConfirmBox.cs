/*
 * A confirm dialog made from UI sprites and labels, with OK and Cancel buttons. Every member first
 * checks its own static hook delegate; when the hook is non-null it takes the call and the C# body
 * is skipped. okAction and cancelAction each keep one caller handler on a button's onClick and
 * remember it so it can be swapped or removed later. Start attaches Close to both buttons, so
 * either click hides the box. Open and Close show and hide the box through alpha alone, and Close
 * also detaches the caller handlers.
 */
using System;
using UnityEngine;
using XLua;
public class ConfirmBox : Translatable
{
	public UISprite mask;
	public UILabel titleLabel;
	public UILabel messageLabel;
	public UISprite okButton;
	public UISprite cancelButton;
	/// <summary>
	/// The caller handler now on the OK button's onClick. The okAction setter and Close use it to
	/// remove exactly that handler.
	/// </summary>
	private UIEventListener.VoidDelegate _func_ok;
	private UIEventListener.VoidDelegate _func_cancel;
	/// <summary>
	/// Each static hook below is null unless assigned elsewhere. While it is null, the member it is
	/// named after runs its own C# body.
	/// </summary>
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_set_okAction;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_set_cancelAction;
	[NonSerialized]
	private static __XLua_Gen_Delegate8 __Hotfix0_get_title;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_set_title;
	[NonSerialized]
	private static __XLua_Gen_Delegate8 __Hotfix0_get_message;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_set_message;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_Start;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_Update;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_Open;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_Close;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 _c__Hotfix0_ctor;
	/// <summary>
	/// Write-only. Each assignment swaps the previous caller handler for the new one: assigning A
	/// and then B leaves only B attached. Assigning null removes the current handler and clears the
	/// field.
	/// </summary>
	public UIEventListener.VoidDelegate okAction
	{
		set
		{
			__XLua_Gen_Delegate6 @__Hotfix0_set_okAction = ConfirmBox.__Hotfix0_set_okAction;
			if (@__Hotfix0_set_okAction != null)
			{
				@__Hotfix0_set_okAction(this, value);
			}
			else if (okButton.gameObject != null)
			{
				if (_func_ok == null)
				{
					UIEventListener.Get(okButton.gameObject).onClick += value;
				}
				else
				{
					UIEventListener.Get(okButton.gameObject).onClick -= _func_ok;
					UIEventListener.Get(okButton.gameObject).onClick += value;
				}
				_func_ok = value;
			}
		}
	}
	/// <summary>
	/// Works like okAction, but on the Cancel button and _func_cancel.
	/// </summary>
	public UIEventListener.VoidDelegate cancelAction
	{
		set
		{
			__XLua_Gen_Delegate6 @__Hotfix0_set_cancelAction = ConfirmBox.__Hotfix0_set_cancelAction;
			if (@__Hotfix0_set_cancelAction != null)
			{
				@__Hotfix0_set_cancelAction(this, value);
			}
			else if (cancelButton.gameObject != null)
			{
				if (_func_cancel == null)
				{
					UIEventListener.Get(cancelButton.gameObject).onClick += value;
				}
				else
				{
					UIEventListener.Get(cancelButton.gameObject).onClick -= _func_cancel;
					UIEventListener.Get(cancelButton.gameObject).onClick += value;
				}
				_func_cancel = value;
			}
		}
	}
	/// <summary>
	/// Reads and writes titleLabel.text directly, so the label is the only store for the title.
	/// </summary>
	public string title
	{
		get
		{
			__XLua_Gen_Delegate8 @__Hotfix0_get_title = ConfirmBox.__Hotfix0_get_title;
			if (@__Hotfix0_get_title != null)
			{
				return @__Hotfix0_get_title(this);
			}
			return titleLabel.text;
		}
		set
		{
			__XLua_Gen_Delegate6 @__Hotfix0_set_title = ConfirmBox.__Hotfix0_set_title;
			if (@__Hotfix0_set_title != null)
			{
				@__Hotfix0_set_title(this, value);
			}
			else
			{
				titleLabel.text = value;
			}
		}
	}
	public string message
	{
		get
		{
			__XLua_Gen_Delegate8 @__Hotfix0_get_message = ConfirmBox.__Hotfix0_get_message;
			if (@__Hotfix0_get_message != null)
			{
				return @__Hotfix0_get_message(this);
			}
			return messageLabel.text;
		}
		set
		{
			__XLua_Gen_Delegate6 @__Hotfix0_set_message = ConfirmBox.__Hotfix0_set_message;
			if (@__Hotfix0_set_message != null)
			{
				@__Hotfix0_set_message(this, value);
			}
			else
			{
				messageLabel.text = value;
			}
		}
	}
	private void Start()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_Start = ConfirmBox.__Hotfix0_Start;
		if (@__Hotfix0_Start != null)
		{
			@__Hotfix0_Start(this);
			return;
		}
		// Added beside any action set before Start, so that action stays attached.
		UIEventListener.Get(okButton.gameObject).onClick += Close;
		UIEventListener.Get(cancelButton.gameObject).onClick += Close;
		// Button captions are looked up in each button's children and passed through the inherited
		// T method.
		okButton.GetComponentInChildren<UILabel>().text = T("OK");
		cancelButton.GetComponentInChildren<UILabel>().text = T("Cancel");
	}
	private void Update()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_Update = ConfirmBox.__Hotfix0_Update;
		if (@__Hotfix0_Update != null)
		{
			@__Hotfix0_Update(this);
		}
	}
	/// <summary>
	/// mask is optional and goes to half alpha. The box's own UISprite is required, because
	/// GetComponent would otherwise return null.
	/// </summary>
	public void Open()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_Open = ConfirmBox.__Hotfix0_Open;
		if (@__Hotfix0_Open != null)
		{
			@__Hotfix0_Open(this);
			return;
		}
		if (mask != null)
		{
			mask.alpha = 0.5f;
		}
		GetComponent<UISprite>().alpha = 1f;
	}
	/// <summary>
	/// Takes a GameObject so that it matches UIEventListener.VoidDelegate and can be added to
	/// onClick. The C# body never reads o.
	/// </summary>
	public void Close(GameObject o)
	{
		__XLua_Gen_Delegate6 @__Hotfix0_Close = ConfirmBox.__Hotfix0_Close;
		if (@__Hotfix0_Close != null)
		{
			@__Hotfix0_Close(this, o);
			return;
		}
		if (mask != null)
		{
			mask.alpha = 0f;
		}
		GetComponent<UISprite>().alpha = 0f;
		// Detaching during a click leaves the caller's handler to run for that click; it only keeps
		// the handler from later clicks.
		if (_func_ok != null)
		{
			UIEventListener.Get(okButton.gameObject).onClick -= _func_ok;
			// Clearing the field makes the next okAction assignment take the add-only branch.
			_func_ok = null;
		}
		if (_func_cancel != null)
		{
			UIEventListener.Get(cancelButton.gameObject).onClick -= _func_cancel;
			_func_cancel = null;
		}
	}
	/// <summary>
	/// Only the hook runs here; field setup is left to Unity.
	/// </summary>
	public ConfirmBox()
	{
		__XLua_Gen_Delegate0 @_c__Hotfix0_ctor = ConfirmBox._c__Hotfix0_ctor;
		@_c__Hotfix0_ctor?.Invoke(this);
	}
}
