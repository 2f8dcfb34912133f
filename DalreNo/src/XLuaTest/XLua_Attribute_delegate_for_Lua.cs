/*
 * Declares the typed signatures through which C# calls into Lua, plus structs and an enum whose
 * passing to Lua is set by xLua attributes. The CSharpCallLua types let C# hold a Lua function or
 * table and call it with fixed parameter types: ints, Unity vectors, a custom struct, decimal, an
 * enum and arrays. The numbered delegates carry no attributes here. Each one only fixes the
 * parameter list and return type that a bound function must match.
 */
using XLua;
using System.Collections.Generic;


namespace XLuaTest
{
    /// <summary>
    /// The simplest round trip: one int goes out and one int comes back.
    /// </summary>
    [XLua.CSharpCallLua]
		public delegate int IntParam(int p);
    
    [XLua.CSharpCallLua]
		public delegate UnityEngine.Vector3 Vector3Param(UnityEngine.Vector3 p);

	/// <summary>
	/// The custom struct travels both ways by value.
	/// </summary>
	[XLua.CSharpCallLua]
		public delegate MyStruct CustomValueTypeParam(MyStruct p);

	[XLua.CSharpCallLua]
		public delegate decimal DecimalParam(decimal p);

	[XLua.CSharpCallLua]
		public delegate MyEnum EnumParam(MyEnum p);

	/// <summary>
	/// System.Array accepts arrays of any element type and rank, so one callback covers them all.
	/// </summary>
	[XLua.CSharpCallLua]
		public delegate void ArrayAccess(System.Array arr);

	/// <summary>
	/// Interface form of the array callback: a Lua table that supplies an exchange function can be
	/// bound to it.
	/// </summary>
	[XLua.CSharpCallLua]
		public interface IExchanger {
			void exchange(System.Array arr);
		}

}

namespace XLua
{
	/// <summary>
	/// For the numbered delegates, argument order and types are the whole contract. Most of them
	/// start with an object named p0.
	/// </summary>
	public delegate void __XLua_Gen_Delegate515(object p0, object DownLoadLabel, long totalpatchsLength, long patchLength, long DypatchsLength);

	public delegate void __XLua_Gen_Delegate516(object p0, long result);

	public delegate long __XLua_Gen_Delegate517(object p0, object json);

	/// <summary>
	/// Takes no arguments at all; its result type comes from DalreNo.Launch.
	/// </summary>
	public delegate DalreNo.Launch.ResourceVersionJson __XLua_Gen_Delegate518();

	public delegate LuaTable __XLua_Gen_Delegate519(object p0);

	public delegate LuaEnv __XLua_Gen_Delegate520(object p0);

	public delegate UnityEngine.Object __XLua_Gen_Delegate521(object p0, object abName, object resName);

	/// <summary>
	/// Same as the previous delegate, with one more trailing object argument named type.
	/// </summary>
	public delegate UnityEngine.Object __XLua_Gen_Delegate522(object p0, object abName, object resName, object type);

	/// <summary>
	/// Same argument list as 525, with the timeout third; the two differ only in returning bytes
	/// versus a long.
	/// </summary>
	public delegate byte[] __XLua_Gen_Delegate523(object p0, object url, int timeoutSeconds);

	/// <summary>
	/// Here the timeout comes last, after url, body and finish.
	/// </summary>
	public delegate void __XLua_Gen_Delegate524(object p0, object url, object body, object finish, int timeout);

	public delegate long __XLua_Gen_Delegate525(object p0, object url, int timeoutSeconds);

	/// <summary>
	/// The numbers do not run in order: 8 sits among the 5xx ones, and 6, 7 and 9 appear in later
	/// blocks, so look them up by full name.
	/// </summary>
	public delegate string __XLua_Gen_Delegate8(object p0);

}
namespace XLua
{
	public delegate System.Collections.Generic.List<InvStat> __XLua_Gen_Delegate52(object p0);

	/// <summary>
	/// Starts with a typed argument instead of a leading object.
	/// </summary>
	public delegate string __XLua_Gen_Delegate53(InvStat.Identifier i);

	/// <summary>
	/// Two object arguments with an int result, the shape of a comparison callback.
	/// </summary>
	public delegate int __XLua_Gen_Delegate54(object a, object b);

}
namespace XLua
{
	public delegate UnityEngine.Sprite __XLua_Gen_Delegate55(object p0);

	/// <summary>
	/// UIButtonColor.State appears in three delegates: a setter with an immediate flag, a getter
	/// and a plain setter.
	/// </summary>
	public delegate void __XLua_Gen_Delegate56(object p0, UIButtonColor.State state, bool immediate);

	public delegate UIButtonColor.State __XLua_Gen_Delegate57(object p0);

	public delegate void __XLua_Gen_Delegate58(object p0, UIButtonColor.State value);

	public delegate void __XLua_Gen_Delegate59(object p0, UnityEngine.Color value);

}
namespace XLua
{
	public delegate void __XLua_Gen_Delegate6(object p0, object target);

	public delegate UnityEngine.GameObject __XLua_Gen_Delegate60(object p0);

	public delegate void __XLua_Gen_Delegate61(object p0, object target, UnityEngine.Vector3 panelCenter);

	public delegate UIDragDropItem __XLua_Gen_Delegate62(object p0);

	public delegate UnityEngine.Vector2 __XLua_Gen_Delegate63(object p0);

	public delegate bool __XLua_Gen_Delegate64(object p0, bool immediate);

	public delegate void __XLua_Gen_Delegate65(object p0, UnityEngine.Vector3 value);

	public delegate System.Collections.Generic.List<UnityEngine.Transform> __XLua_Gen_Delegate66(object p0);

	public delegate UnityEngine.Transform __XLua_Gen_Delegate67(object p0, int index);

	public delegate bool __XLua_Gen_Delegate68(UnityEngine.KeyCode key);

	public delegate UIKeyBinding __XLua_Gen_Delegate69(object name);

	public delegate UnityEngine.Texture2D __XLua_Gen_Delegate7(object p0, UnityEngine.Rect rect);

	public delegate bool __XLua_Gen_Delegate70(UIKeyBinding.Modifier modifier);

	public delegate string __XLua_Gen_Delegate71(UnityEngine.KeyCode keyCode, UIKeyBinding.Modifier modifier);

	/// <summary>
	/// The only delegate here with out parameters; an implementation must assign both key and
	/// modifier before it returns.
	/// </summary>
	public delegate bool __XLua_Gen_Delegate72(object text, out UnityEngine.KeyCode key, out UIKeyBinding.Modifier modifier);

	/// <summary>
	/// Like 141 and 155, it takes no arguments.
	/// </summary>
	public delegate UIKeyBinding.Modifier __XLua_Gen_Delegate73();

	public delegate UIKeyNavigation __XLua_Gen_Delegate74();

	public delegate UnityEngine.GameObject __XLua_Gen_Delegate75(object p0, UnityEngine.Vector3 myDir, float x, float y);

	public delegate void __XLua_Gen_Delegate76(object p0, UnityEngine.KeyCode key);

	public delegate void __XLua_Gen_Delegate77(object p0, bool forward, bool onlyIfDifferent);

	public delegate INGUIFont __XLua_Gen_Delegate78(object p0);

	public delegate UnityEngine.Object __XLua_Gen_Delegate79(object p0);

	public delegate UIPopupList.LegacyEvent __XLua_Gen_Delegate80(object p0);

	public delegate bool __XLua_Gen_Delegate81();

	public delegate object __XLua_Gen_Delegate82(object p0);

	public delegate System.Action __XLua_Gen_Delegate83(object p0);

	public delegate void __XLua_Gen_Delegate84(object p0, object widget, bool placeAbove, float bottom);

	public delegate UnityEngine.Transform __XLua_Gen_Delegate85(object p0);

	public delegate UnityEngine.Camera __XLua_Gen_Delegate86(object p0);

	public delegate UIWidget __XLua_Gen_Delegate87(object p0);

	public delegate UIProgressBar.FillDirection __XLua_Gen_Delegate88(object p0);

	public delegate void __XLua_Gen_Delegate89(object p0, UIProgressBar.FillDirection value);

	public delegate FeaturePoint_Json[] __XLua_Gen_Delegate9(object p0);

	public delegate void __XLua_Gen_Delegate90(object p0, float val, bool notify);

	public delegate float __XLua_Gen_Delegate91(object p0, UnityEngine.Vector2 screenPos);

	public delegate UIPanel __XLua_Gen_Delegate92(object p0);

	public delegate UnityEngine.Bounds __XLua_Gen_Delegate93(object p0);

	public delegate bool __XLua_Gen_Delegate94(object p0, bool instant, bool horizontal, bool vertical);

	/// <summary>
	/// The longest parameter list here, seven arguments in fixed order.
	/// </summary>
	public delegate void __XLua_Gen_Delegate95(object p0, object slider, float contentMin, float contentMax, float contentSize, float viewSize, bool inverted);

	public delegate void __XLua_Gen_Delegate96(object p0, float x, float y, bool updateScrollbars);

	public delegate void __XLua_Gen_Delegate97(object p0, object go, UnityEngine.Vector2 delta);

	/// <summary>
	/// Takes only an int group and no leading object.
	/// </summary>
	public delegate UIToggle __XLua_Gen_Delegate98(int group);

	public delegate void __XLua_Gen_Delegate99(object p0, object item, int index);

}
namespace XLuaTest
{

	/// <summary>
	/// PackAsTable makes values of this struct reach Lua as a plain table with fields x and y
	/// rather than as userdata.
	/// </summary>
	[XLua.GCOptimize(XLua.OptimizeFlag.PackAsTable)]
    public struct PushAsTableStruct
    {
        public int x;
        public int y;
    }

	/// <summary>
	/// Default optimization passes this one-byte struct without boxing, and GenFlag.No skips
	/// generated wrapper code for it.
	/// </summary>
	[XLua.GCOptimize(XLua.OptimizeFlag.Default)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public struct Pedding
    {
        public byte c;
    }
	/// <summary>
	/// Also skips wrapper generation; E1 and E2 take the default values 0 and 1.
	/// </summary>
	[XLua.LuaCallCSharp(XLua.GenFlag.No)]
	public enum MyEnum {
		E1,
		E2
	}

}
