#pragma warning disable
using System;
using System.Collections.Generic;

namespace XLua
{
    /// <summary>
    /// Takes only the leading object and returns an enum, and the next declaration takes the same
    /// object plus a `value` of that enum. The same read-then-write pairing recurs further down for
    /// Pivot, Quaternion, FontStyle, Alignment, SymbolStyle, Overflow, Effect, Modifier, Clipping
    /// and OpenState.
    /// </summary>
    public delegate UIDrawCall.ShadowMode __XLua_Gen_Delegate243(object p0);
    public delegate void __XLua_Gen_Delegate244(object p0, UIDrawCall.ShadowMode value);
    public delegate void __XLua_Gen_Delegate245(object p0, int widgetCount, bool needsBounds);
    public delegate int[] __XLua_Gen_Delegate246(object p0, int vertexCount, int indexCount);
    /// <summary>
    /// Vector4 and Vector2 are Unity structs, so `cr` and `soft` are copied into the call. Anything
    /// the target changes on them stays inside the call, and the caller's variables keep their old
    /// values.
    /// </summary>
    public delegate void __XLua_Gen_Delegate247(object p0, int index, UnityEngine.Vector4 cr, UnityEngine.Vector2 soft, float angle);
    /// <summary>
    /// This signature and the next both return a UIDrawCall from untyped objects, and the next one
    /// adds a leading `name`. Because every argument is object, passing them in the wrong order
    /// still compiles, and any mismatch can only surface inside the target.
    /// </summary>
    public delegate UIDrawCall __XLua_Gen_Delegate248(object panel, object mat, object tex, object shader);
    public delegate UIDrawCall __XLua_Gen_Delegate249(object name, object pan, object mat, object tex, object shader);
    /// <summary>
    /// Delegate25 sits here, after Delegate249 and before Delegate250, because the names are
    /// compared as strings one character at a time. "249" sorts before "25" since '4' is less than
    /// '5', and "25" sorts before "250" since it is a prefix of it. The same rule puts Delegate3,
    /// Delegate4 and Delegate5 right after 299, 399 and 499.
    /// </summary>
    public delegate void __XLua_Gen_Delegate25(object p0, object Callback, object url, object wf);
    public delegate UIDrawCall __XLua_Gen_Delegate250(object name);
    /// <summary>
    /// Has no leading object parameter. The Scene struct is the only argument and is copied into
    /// the call.
    /// </summary>
    public delegate void __XLua_Gen_Delegate251(UnityEngine.SceneManagement.Scene scene);
    public delegate UIEventListener __XLua_Gen_Delegate252(object go);
    public delegate void __XLua_Gen_Delegate253(object p0, UnityEngine.Matrix4x4 widgetToPanel, bool generateNormals);
    /// <summary>
    /// All six named arguments after p0 are plain object, so the delegate type checks neither their
    /// types nor their nullness. A wrong or null argument compiles and can only be caught by the
    /// target's own casts.
    /// </summary>
    public delegate void __XLua_Gen_Delegate254(object p0, object v, object u, object c, object n, object t, object u2);
    public delegate void __XLua_Gen_Delegate255(object p0, object target, float relative, float absolute);
    public delegate void __XLua_Gen_Delegate256(object p0, float abs0, float abs1, float abs2);
    public delegate void __XLua_Gen_Delegate257(object p0, float rel0, float rel1, float rel2, float abs0, float abs1, float abs2);
    public delegate void __XLua_Gen_Delegate258(object p0, object parent, float localPos);
    public delegate UIRect __XLua_Gen_Delegate259(object p0);
    /// <summary>
    /// The parameter list mirrors System.Net.Security.RemoteCertificateValidationCallback (sender,
    /// certificate, chain, errors), with an extra leading object and the certificate and chain
    /// widened to object. Only SslPolicyErrors keeps its type, so its flag bits arrive as that enum
    /// rather than boxed.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate26(object p0, object sender, object certificate, object chain, System.Net.Security.SslPolicyErrors errors);
    public delegate UIRoot __XLua_Gen_Delegate260(object p0);
    public delegate UnityEngine.Vector3 __XLua_Gen_Delegate261(object p0, object ac, object trans);
    public delegate void __XLua_Gen_Delegate262(object p0, object go, int left, int bottom, int right, int top);
    public delegate void __XLua_Gen_Delegate263(object p0, object go, float left, float bottom, float right, float top);
    /// <summary>
    /// Each side pairs a float with an int offset, in the order left, bottom, right, top. Several
    /// neighbouring arguments share a type, so swapping two of them still compiles. The next
    /// declaration drops `go` but keeps all eight values in the same order.
    /// </summary>
    public delegate void __XLua_Gen_Delegate264(object p0, object go, float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset);
    public delegate void __XLua_Gen_Delegate265(object p0, float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset);
    public delegate UIDrawCall.OnRenderCallback __XLua_Gen_Delegate266(object p0);
    public delegate void __XLua_Gen_Delegate267(object p0, UnityEngine.Vector4 value);
    public delegate UIWidget.Pivot __XLua_Gen_Delegate268(object p0);
    public delegate void __XLua_Gen_Delegate269(object p0, UIWidget.Pivot value);
    /// <summary>
    /// Parameterless, like several other signatures here. With neither p0 nor named arguments, a
    /// target can only act on state it captured or owns.
    /// </summary>
    public delegate WebCam __XLua_Gen_Delegate27();
    public delegate bool __XLua_Gen_Delegate270(object p0, bool visibleByAlpha, bool visibleByPanel);
    public delegate bool __XLua_Gen_Delegate271(object p0, int frame);
    /// <summary>
    /// This signature and the Tween ones after it take an untyped `go` or `widget` first, with no
    /// leading p0. Each Tween signature puts `duration` second, followed by its own typed values,
    /// such as the Color, Vector3 or Quaternion seen below.
    /// </summary>
    public delegate SpringPosition __XLua_Gen_Delegate272(object go, UnityEngine.Vector3 pos, float strength);
    public delegate TweenAlpha __XLua_Gen_Delegate273(object go, float duration, float alpha, float delay);
    public delegate TweenColor __XLua_Gen_Delegate274(object go, float duration, UnityEngine.Color color);
    public delegate TweenFill __XLua_Gen_Delegate275(object go, float duration, float fill);
    public delegate TweenFOV __XLua_Gen_Delegate276(object go, float duration, float to);
    public delegate TweenHeight __XLua_Gen_Delegate277(object widget, float duration, int height);
    public delegate void __XLua_Gen_Delegate278(object p0, object widget, int bufferOffset, object verts, object uvs, object cols);
    public delegate float __XLua_Gen_Delegate279(object p0, float value, float baseMax, float limitMax);
    public delegate void __XLua_Gen_Delegate28(object p0, object tips, bool disconnect);
    /// <summary>
    /// `firstVert` and `length` are plain ints, and nothing in the signature ties them to the size
    /// of `verts`, which arrives as object. A negative or too-large range is passed through
    /// unchanged.
    /// </summary>
    public delegate UnityEngine.Vector3 __XLua_Gen_Delegate280(object verts, int firstVert, int length);
    public delegate TweenOrthoSize __XLua_Gen_Delegate281(object go, float duration, float to);
    public delegate TweenPosition __XLua_Gen_Delegate282(object go, float duration, UnityEngine.Vector3 pos);
    public delegate TweenPosition __XLua_Gen_Delegate283(object go, float duration, UnityEngine.Vector3 pos, bool worldSpace);
    public delegate UnityEngine.Quaternion __XLua_Gen_Delegate284(object p0);
    public delegate void __XLua_Gen_Delegate285(object p0, UnityEngine.Quaternion value);
    public delegate TweenRotation __XLua_Gen_Delegate286(object go, float duration, UnityEngine.Quaternion rot);
    public delegate TweenScale __XLua_Gen_Delegate287(object go, float duration, UnityEngine.Vector3 scale);
    public delegate TweenTransform __XLua_Gen_Delegate288(object go, float duration, object to);
    public delegate TweenTransform __XLua_Gen_Delegate289(object go, float duration, object from, object to);
    public delegate void __XLua_Gen_Delegate29();
    public delegate TweenVolume __XLua_Gen_Delegate290(object go, float duration, float targetVolume);
    public delegate TweenWidth __XLua_Gen_Delegate291(object widget, float duration, int width);
    public delegate AnimationOrTween.Direction __XLua_Gen_Delegate292(object p0);
    public delegate float __XLua_Gen_Delegate293(object p0, float val);
    /// <summary>
    /// Generic collections are returned with full type arguments, so the result needs no cast,
    /// unlike the object parameters. A null return is still allowed, because List is a reference
    /// type.
    /// </summary>
    public delegate System.Collections.Generic.List<UISpriteData> __XLua_Gen_Delegate294(object p0);
    public delegate INGUIAtlas __XLua_Gen_Delegate295(object p0);
    public delegate UISpriteData __XLua_Gen_Delegate296(object p0, object name);
    public delegate BetterList<string> __XLua_Gen_Delegate297(object p0, object match);
    public delegate BMFont __XLua_Gen_Delegate298(object p0);
    public delegate System.Collections.Generic.List<BMSymbol> __XLua_Gen_Delegate299(object p0);
    public delegate void __XLua_Gen_Delegate3(object p0, object image, object path);
    public delegate InvGameItem __XLua_Gen_Delegate30(object p0);
    public delegate UnityEngine.Texture2D __XLua_Gen_Delegate300(object p0);
    public delegate void __XLua_Gen_Delegate301(object p0, UnityEngine.Rect value);
    public delegate UISpriteData __XLua_Gen_Delegate302(object p0);
    public delegate UnityEngine.Font __XLua_Gen_Delegate303(object p0);
    public delegate UnityEngine.FontStyle __XLua_Gen_Delegate304(object p0);
    public delegate void __XLua_Gen_Delegate305(object p0, UnityEngine.FontStyle value);
    public delegate BMSymbol __XLua_Gen_Delegate306(object p0, object sequence, bool createIfMissing);
    public delegate BMSymbol __XLua_Gen_Delegate307(object p0, object text, int offset, int textLength);
    public delegate void __XLua_Gen_Delegate308(UnityEngine.Vector2 value);
    public delegate UICamera __XLua_Gen_Delegate309();
    public delegate InvGameItem __XLua_Gen_Delegate31(object p0, object item);
    /// <summary>
    /// A parameterless getter shape followed by a one-argument setter shape for the same enum.
    /// Unlike the earlier enum pairs, neither carries a leading p0.
    /// </summary>
    public delegate UICamera.ControlScheme __XLua_Gen_Delegate310();
    public delegate void __XLua_Gen_Delegate311(UICamera.ControlScheme value);
    public delegate UnityEngine.KeyCode __XLua_Gen_Delegate312();
    public delegate void __XLua_Gen_Delegate313(UnityEngine.KeyCode value);
    public delegate UnityEngine.Ray __XLua_Gen_Delegate314();
    public delegate UnityEngine.GameObject __XLua_Gen_Delegate315();
    public delegate UICamera.MouseOrTouch __XLua_Gen_Delegate316();
    public delegate int __XLua_Gen_Delegate317();
    public delegate UnityEngine.Camera __XLua_Gen_Delegate318();
    public delegate UnityEngine.Rigidbody __XLua_Gen_Delegate319(object trans);
    public delegate void __XLua_Gen_Delegate32(object p0, bool show);
    public delegate UnityEngine.Rigidbody2D __XLua_Gen_Delegate320(object trans);
    public delegate bool __XLua_Gen_Delegate321(UnityEngine.Vector3 inPos);
    public delegate bool __XLua_Gen_Delegate322(UnityEngine.Vector3 worldPoint, object go);
    public delegate UICamera __XLua_Gen_Delegate323(int layer);
    /// <summary>
    /// The next declaration repeats this shape with two keys for each name, `up0`/`up1` and
    /// `down0`/`down1`. Because all four are KeyCode, their order is checked only by position.
    /// </summary>
    public delegate int __XLua_Gen_Delegate324(UnityEngine.KeyCode up, UnityEngine.KeyCode down);
    public delegate int __XLua_Gen_Delegate325(UnityEngine.KeyCode up0, UnityEngine.KeyCode up1, UnityEngine.KeyCode down0, UnityEngine.KeyCode down1);
    public delegate void __XLua_Gen_Delegate326(object p0, bool pressed, float click, float drag);
    public delegate void __XLua_Gen_Delegate327(object p0, bool isMouse, float drag);
    public delegate UnityEngine.Vector2 __XLua_Gen_Delegate328(object p0, UnityEngine.Color c);
    public delegate UnityEngine.Color __XLua_Gen_Delegate329(float x, float y);
    public delegate void __XLua_Gen_Delegate33(object p0, UnityEngine.Vector2 delta);
    public delegate UITexture __XLua_Gen_Delegate330(object p0);
    public delegate char __XLua_Gen_Delegate331(object p0, object text, int pos, char ch);
    public delegate NGUIText.Alignment __XLua_Gen_Delegate332(object p0);
    public delegate void __XLua_Gen_Delegate333(object p0, NGUIText.Alignment value);
    public delegate NGUIText.SymbolStyle __XLua_Gen_Delegate334(object p0);
    public delegate void __XLua_Gen_Delegate335(object p0, NGUIText.SymbolStyle value);
    public delegate UILabel.Overflow __XLua_Gen_Delegate336(object p0);
    public delegate void __XLua_Gen_Delegate337(object p0, UILabel.Overflow value);
    public delegate UILabel.Effect __XLua_Gen_Delegate338(object p0);
    public delegate void __XLua_Gen_Delegate339(object p0, UILabel.Effect value);
    public delegate System.Collections.Generic.List<InvGameItem> __XLua_Gen_Delegate34(object p0);
    public delegate UILabel.Modifier __XLua_Gen_Delegate340(object p0);
    public delegate void __XLua_Gen_Delegate341(object p0, UILabel.Modifier value);
    public delegate int __XLua_Gen_Delegate342(object p0, UnityEngine.Vector3 worldPos);
    public delegate int __XLua_Gen_Delegate343(object p0, UnityEngine.Vector2 localPos);
    public delegate int __XLua_Gen_Delegate344(object p0, UnityEngine.Vector3 worldPos, bool precise);
    public delegate int __XLua_Gen_Delegate345(object p0, UnityEngine.Vector2 localPos, bool precise);
    public delegate string __XLua_Gen_Delegate346(object p0, UnityEngine.Vector3 worldPos);
    public delegate string __XLua_Gen_Delegate347(object p0, UnityEngine.Vector2 localPos);
    public delegate string __XLua_Gen_Delegate348(object p0, int characterIndex);
    public delegate int __XLua_Gen_Delegate349(object p0, int currentIndex, UnityEngine.KeyCode key);
    public delegate InvGameItem __XLua_Gen_Delegate35(object p0, int slot);
    public delegate void __XLua_Gen_Delegate350(object p0, int start, int end, object caret, object highlight, UnityEngine.Color caretColor, UnityEngine.Color highlightColor);
    public delegate UnityEngine.Vector2 __XLua_Gen_Delegate351(object p0, object verts, int start);
    public delegate void __XLua_Gen_Delegate352(object p0, object verts, object uvs, object cols, int start, int end, float x, float y);
    /// <summary>
    /// `out string final` keeps its exact string type because C# requires a ref or out argument's
    /// type to match the parameter exactly. An `out object` parameter could not receive a string
    /// variable. The target must assign `final` before returning normally, whether it returns true
    /// or false. The next declaration adds an int `height` after the out parameter.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate353(object p0, object text, out string final);
    public delegate bool __XLua_Gen_Delegate354(object p0, object text, out string final, int height);
    public delegate UIDrawCall.Clipping __XLua_Gen_Delegate355(object p0);
    public delegate void __XLua_Gen_Delegate356(object p0, UIDrawCall.Clipping value);
    public delegate bool __XLua_Gen_Delegate357(object p0, UnityEngine.Vector3 a, UnityEngine.Vector3 b, UnityEngine.Vector3 c, UnityEngine.Vector3 d);
    public delegate bool __XLua_Gen_Delegate358(object p0, UnityEngine.Vector3 worldPos);
    public delegate UIDrawCall __XLua_Gen_Delegate359(object p0, object w);
    public delegate InvGameItem __XLua_Gen_Delegate36(object p0, int slot, object item);
    public delegate UnityEngine.Vector3 __XLua_Gen_Delegate360(object p0, UnityEngine.Vector2 min, UnityEngine.Vector2 max);
    /// <summary>
    /// `ref Bounds targetBounds` lets the target overwrite the caller's Bounds in place, unlike the
    /// by-value struct parameters elsewhere. The caller must pass an assigned local, field or array
    /// element, because C# does not accept a property or a computed value as a ref argument.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate361(object p0, object target, ref UnityEngine.Bounds targetBounds, bool immediate);
    public delegate UIPanel __XLua_Gen_Delegate362(object trans, bool createIfMissing);
    public delegate UIRoot.Constraint __XLua_Gen_Delegate363(object p0);
    public delegate UIRoot.Scaling __XLua_Gen_Delegate364(object p0);
    /// <summary>
    /// Sprite is a value type: it is wrapped in System.Nullable elsewhere in this file, and
    /// Nullable&lt;T&gt; accepts only structs. Here it arrives as p0 by value, so the target works
    /// on a copy.
    /// </summary>
    public delegate UnityEngine.Vector4 __XLua_Gen_Delegate365(UISpriteCollection.Sprite p0, float pixelSize);
    public delegate void __XLua_Gen_Delegate366(object p0, object obj, object spriteName, UnityEngine.Vector2 pos, float width, float height);
    public delegate void __XLua_Gen_Delegate367(object p0, object obj, object spriteName, UnityEngine.Vector2 pos, float width, float height, UnityEngine.Color32 color);
    public delegate void __XLua_Gen_Delegate368(object p0, object id, object spriteName, UnityEngine.Vector2 pos, float width, float height, UnityEngine.Color32 color, UnityEngine.Vector2 pivot, float rot, UIBasicSprite.Type type, UIBasicSprite.Flip flip, bool enabled);
    /// <summary>
    /// Returning Nullable&lt;Sprite&gt; lets the target return null, meaning HasValue is false,
    /// instead of a default-filled struct. A caller that reads Value without checking HasValue gets
    /// an InvalidOperationException on that null result.
    /// </summary>
    public delegate System.Nullable<UISpriteCollection.Sprite> __XLua_Gen_Delegate369(object p0, object id);
    public delegate UnityEngine.GameObject __XLua_Gen_Delegate37(object p0, object prefab);
    public delegate bool __XLua_Gen_Delegate370(object p0, object id, UISpriteCollection.Sprite sp);
    public delegate bool __XLua_Gen_Delegate371(object p0, object id, UnityEngine.Vector2 pos, bool visible);
    public delegate UnityEngine.Vector2 __XLua_Gen_Delegate372(UnityEngine.Vector2 pos, float rot);
    public delegate System.Nullable<UISpriteCollection.Sprite> __XLua_Gen_Delegate373(object p0);
    /// <summary>
    /// Returns plain object for the same inputs for which the next declaration returns
    /// Nullable&lt;Sprite&gt;. A caller of this shape must cast the result, and a null can mean
    /// whatever the target chooses.
    /// </summary>
    public delegate object __XLua_Gen_Delegate374(object p0, UnityEngine.Vector3 worldPos);
    public delegate System.Nullable<UISpriteCollection.Sprite> __XLua_Gen_Delegate375(object p0, UnityEngine.Vector3 worldPos);
    public delegate Microsoft.Scripting.Hosting.ScriptEngine __XLua_Gen_Delegate376(object options);
    public delegate System.Collections.Generic.IEnumerable<System.Reflection.Assembly> __XLua_Gen_Delegate377(object prefix);
    public delegate string[] __XLua_Gen_Delegate378(object p0, object language);
    public delegate CarHJ __XLua_Gen_Delegate379();
    public delegate InvDatabase[] __XLua_Gen_Delegate38();
    public delegate void __XLua_Gen_Delegate380(object p0, int port, float speed);
    public delegate void __XLua_Gen_Delegate381(object p0, int port, int speed, int angle);
    public delegate int __XLua_Gen_Delegate382(object p0, float min, float max);
    public delegate UnityEngine.Texture2D __XLua_Gen_Delegate383(object p0, object texture);
    public delegate void __XLua_Gen_Delegate384(object p0, int angle, int millisecond, bool useTime);
    public delegate void __XLua_Gen_Delegate385(object p0, UnityEngine.JointMotor jm);
    public delegate int __XLua_Gen_Delegate386(object p0, UnityEngine.Color c);
    /// <summary>
    /// The parameter order follows Unity's Application.LogCallback (message, stack trace, LogType),
    /// with the two strings widened to object. Delegate429 further down has the same list behind a
    /// leading object.
    /// </summary>
    public delegate void __XLua_Gen_Delegate387(object logString, object stackTrace, UnityEngine.LogType type);
    public delegate FieldObjBounds __XLua_Gen_Delegate388(object parent);
    public delegate UnityEngine.Vector2[] __XLua_Gen_Delegate389(object p0);
    public delegate InvBaseItem __XLua_Gen_Delegate39(object p0, int id16);
    /// <summary>
    /// Matches the argument shape of one overload of Unity's Physics.Raycast. Because of the C# out
    /// rule, the target must assign `hit` on every normal return, including when it returns false.
    /// `maxDistance` and `layerMask` are passed through unchanged.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate390(UnityEngine.Ray ray, out UnityEngine.RaycastHit hit, float maxDistance, int layerMask);
    public delegate bool __XLua_Gen_Delegate391(object p0, float x);
    public delegate void __XLua_Gen_Delegate392(object p0, UnityEngine.Vector2 v, float angle);
    public delegate UnityEngine.Vector2[] __XLua_Gen_Delegate393(object p0, object posi, object cam);
    public delegate bool __XLua_Gen_Delegate394(object p0, object other, object cam);
    public delegate UnityEngine.Vector2 __XLua_Gen_Delegate395(object p0, UnityEngine.Vector2 vector, UnityEngine.Vector2 point);
    public delegate System.Collections.Generic.List<UnityEngine.Vector2> __XLua_Gen_Delegate396(object p0, object vertex);
    public delegate bool __XLua_Gen_Delegate397(object p0, object tu, UnityEngine.Vector2 newPoint);
    public delegate void __XLua_Gen_Delegate398(object p0, int i, UnityEngine.Vector3 position_x, UnityEngine.Vector3 position_y, UnityEngine.Vector3 position_z, UnityEngine.Vector3 dis);
    /// <summary>
    /// `o1` arrives as a copy while `o2` is passed by ref, so only writes to `o2` reach the caller.
    /// The caller's `o2` must already be assigned before the call.
    /// </summary>
    public delegate void __XLua_Gen_Delegate399(object p0, UnityEngine.Vector3 o1, ref UnityEngine.Vector3 o2);
    public delegate System.Drawing.Bitmap __XLua_Gen_Delegate4(object bmp, int newW, int newH);
    public delegate InvDatabase __XLua_Gen_Delegate40(int dbID);
    public delegate UnityEngine.Vector3 __XLua_Gen_Delegate400(object p0, UnityEngine.Vector3 v3);
    public delegate Brick __XLua_Gen_Delegate401(object p0, UnityEngine.Vector3 pos, UnityEngine.Vector3 eul, bool inverse, bool canChange);
    public delegate System.Collections.Generic.Dictionary<string, Brick_Json> __XLua_Gen_Delegate402(object p0);
    public delegate void __XLua_Gen_Delegate403(object p0, object matchedBrick, float distance, UnityEngine.Vector3 position, UnityEngine.Vector3 angle, object selfBrick, UnityEngine.Vector3 point, UnityEngine.Vector3 axis, float angle2);
    public delegate void __XLua_Gen_Delegate404(object p0, object matchedBrick, float distance, UnityEngine.Vector3 position, UnityEngine.Vector3 angle, object selfBrick, UnityEngine.Vector3 point, UnityEngine.Vector3 axis, float angle2, bool isAxis, object fp, object cpFp);
    public delegate Brick __XLua_Gen_Delegate405(object p0);
    public delegate float __XLua_Gen_Delegate406(object p0, object brick);
    public delegate UnityEngine.Vector3 __XLua_Gen_Delegate407(UnityEngine.Vector3 position, UnityEngine.Vector3 center, UnityEngine.Vector3 axis, float angle);
    public delegate bool __XLua_Gen_Delegate408(object p0, UnityEngine.Vector2 a1, UnityEngine.Vector2 a2, UnityEngine.Vector2 o, float r);
    public delegate void __XLua_Gen_Delegate409(object p0, UnityEngine.Vector3 point, UnityEngine.Vector3 axis, float angle, object centor);
    public delegate InvBaseItem __XLua_Gen_Delegate41(int id32);
    public delegate System.Collections.Generic.List<Brick> __XLua_Gen_Delegate410(object p0);
    public delegate void __XLua_Gen_Delegate411(object p0, object name, object position, object eulerAngles, UnityEngine.Vector3 offset, int port, bool inverse);
    public delegate void __XLua_Gen_Delegate412(object p0, object name, UnityEngine.Vector3 position, UnityEngine.Vector3 eulerAngles, UnityEngine.Vector3 scale, UnityEngine.Vector3 offset, bool inverse);
    public delegate FileControl.FieldObjectSave __XLua_Gen_Delegate413(object name, UnityEngine.Vector3 position, UnityEngine.Vector3 eulerAngles, UnityEngine.Vector3 scale, UnityEngine.Vector3 offset, bool inverse);
    public delegate FileControl.GroundPics __XLua_Gen_Delegate414(object Ground_ground, object Ground_offTrack, object Ground_underGround);
    public delegate void __XLua_Gen_Delegate415(object p0, int version, UnityEngine.Vector3 mapscale, object pics, object fieldObjSave);
    public delegate FileControl.MapBuildSaveData __XLua_Gen_Delegate416(int version, UnityEngine.Vector3 mapscale, object pics, object fieldObjSave);
    public delegate FileControl.MapSaveJson __XLua_Gen_Delegate417(int type, object mbData);
    public delegate void __XLua_Gen_Delegate418(object filter, object title, object fileTitle, object func, object monoObj);
    /// <summary>
    /// `System.Action[] actions` keeps its array type, unlike the object parameters around it, so
    /// an Action array can be passed without a cast. A null array or null elements still compile,
    /// and handling them is left to the target.
    /// </summary>
    public delegate void __XLua_Gen_Delegate419(object behaviour, System.Action[] actions);
    public delegate InvBaseItem __XLua_Gen_Delegate42(object exact);
    /// <summary>
    /// Returns System.Collections.IEnumerator. If the target is an iterator method, none of its
    /// body runs until the caller first calls MoveNext on the result.
    /// </summary>
    public delegate System.Collections.IEnumerator __XLua_Gen_Delegate420(System.Action[] actions);
    public delegate System.Collections.IEnumerator __XLua_Gen_Delegate421(object p0, object path);
    public delegate FileControl.SaveJson __XLua_Gen_Delegate422(object p0, object path);
    public delegate UnityEngine.Vector2 __XLua_Gen_Delegate423(object p0, UnityEngine.Vector3 vector3);
    public delegate UnityEngine.Vector3 __XLua_Gen_Delegate424(object p0, UnityEngine.Vector2 vector2, float y);
    public delegate void __XLua_Gen_Delegate425(object p0, int port, object sb, object lab, bool isShow, object obj);
    public delegate float __XLua_Gen_Delegate426(object p0, float duration, float score);
    public delegate System.Collections.Generic.Dictionary<int, float> __XLua_Gen_Delegate427(object p0);
    public delegate UnityEngine.GameObject __XLua_Gen_Delegate428(object p0, object ab, object pwd);
    public delegate void __XLua_Gen_Delegate429(object p0, object logString, object stackTrace, UnityEngine.LogType type);
    public delegate int __XLua_Gen_Delegate43(object item);
    public delegate SoundTool __XLua_Gen_Delegate430();
    public delegate MeshTools.BoundEffect __XLua_Gen_Delegate431(object target);
    public delegate void __XLua_Gen_Delegate432(object target, object points, UnityEngine.Color c);
    public delegate void __XLua_Gen_Delegate433(object target, object points, UnityEngine.Color c, object monoBehaviour);
    public delegate void __XLua_Gen_Delegate434(object target, UnityEngine.Color c, object monoBehaviour);
    public delegate System.Collections.IEnumerator __XLua_Gen_Delegate435(object target, UnityEngine.Bounds bounds, object effect, UnityEngine.Color c);
    public delegate System.Collections.IEnumerator __XLua_Gen_Delegate436(object points, object effect, UnityEngine.Color c);
    public delegate char[] __XLua_Gen_Delegate437(int length);
    public delegate byte[] __XLua_Gen_Delegate438(object bs, object KeyList);
    public delegate byte __XLua_Gen_Delegate439(int offest, byte data, object KeyList);
    public delegate InvGameItem[] __XLua_Gen_Delegate44(object p0);
    public delegate Loom __XLua_Gen_Delegate440();
    public delegate System.Threading.Thread __XLua_Gen_Delegate441(object a);
    public delegate void __XLua_Gen_Delegate442(object p0, UnityEngine.Vector3 v3, int num);
    /// <summary>
    /// `global::` makes Utils resolve from the root namespace, so a type or namespace named Utils
    /// inside XLua cannot capture the name.
    /// </summary>
    public delegate void __XLua_Gen_Delegate443(object material, global::Utils.RenderingMode renderingMode);
    public delegate System.Collections.Generic.List<UnityEngine.Vector2> __XLua_Gen_Delegate444(object vertex);
    public delegate bool __XLua_Gen_Delegate445(object tu, UnityEngine.Vector2 newPoint);
    public delegate HotfixJson2 __XLua_Gen_Delegate446(bool debugLog);
    /// <summary>
    /// `errmsg` is an out parameter placed before `timeOut`, so a caller supplies a string variable
    /// and then the timeout. The target must assign `errmsg` on every normal return, separately
    /// from the float it returns.
    /// </summary>
    public delegate float __XLua_Gen_Delegate447(object imageAbase64, object imageBbase64, out string errmsg, float timeOut);
    public delegate void __XLua_Gen_Delegate448(object script, object imageAbase64, object imageBbase64, object succeedCallback, object failedCallback, object httpFailedCallback);
    public delegate System.Collections.IEnumerator __XLua_Gen_Delegate449(object imageAbase64, object imageBbase64, object succeedCallback, object failedCallback, object httpFailedCallback);
    public delegate InvGameItem __XLua_Gen_Delegate45(object p0, InvBaseItem.Slot slot, object item);
    public delegate UnityEngine.Networking.UnityWebRequest __XLua_Gen_Delegate450(object imageAbase64, object imageBbase64);
    public delegate System.DateTime __XLua_Gen_Delegate451(long value);
    public delegate string __XLua_Gen_Delegate452(System.DateTime dt);
    /// <summary>
    /// Through `global::`, this LogType is the root Utils one, a different enum from the
    /// UnityEngine.LogType taken by the log signatures above. C# does not convert implicitly
    /// between the two.
    /// </summary>
    public delegate void __XLua_Gen_Delegate453(object msg, global::Utils.LogType type, bool print);
    public delegate byte[] __XLua_Gen_Delegate454(int length);
    public delegate System.Xml.XmlDocument __XLua_Gen_Delegate455();
    public delegate FeaturePoint __XLua_Gen_Delegate456(object p0);
    public delegate void __XLua_Gen_Delegate457(object p0, int fileVersion, object uid, object round_id, object file_type, object @file, object jmd_id);
    public delegate System.Collections.IEnumerator __XLua_Gen_Delegate458(object p0, int Num);
    public delegate UnityEngine.Transform __XLua_Gen_Delegate459(object p0, object target, object maps);
    public delegate InvGameItem __XLua_Gen_Delegate46(object p0, InvBaseItem.Slot slot);
    public delegate UnityEngine.Mesh __XLua_Gen_Delegate460(object p0, int edg_x, int edg_y, float rad, float len);
    public delegate int __XLua_Gen_Delegate461(object p0, int a, int b);
    /// <summary>
    /// Mixes every passing mode. `p1` is passed by value and `p2` by ref, and `p3` and `csfunc` are
    /// out, so the target must assign both before returning normally. The caller must pass
    /// variables for `p2`, `p3` and `csfunc`, and only `p2` has to be assigned before the call.
    /// </summary>
    public delegate double __XLua_Gen_Delegate462(object p0, Tutorial.Param1 p1, ref int p2, out string p3, object luafunc, out System.Action csfunc);
    public delegate Tutorial.DerivedClass __XLua_Gen_Delegate463(object a, object b);
    public delegate void __XLua_Gen_Delegate464(object p0, int a, object b, object c);
    public delegate void __XLua_Gen_Delegate465(object p0, int a, string[] strs);
    public delegate Tutorial.TestEnum __XLua_Gen_Delegate466(object p0, Tutorial.TestEnum e);
    public delegate ulong __XLua_Gen_Delegate467(object p0, long n);
    public delegate Tutorial.ICalc __XLua_Gen_Delegate468(object p0);
    public delegate void __XLua_Gen_Delegate469(XLuaTest.MyStruct p0, int p1, int p2);
    public delegate bool __XLua_Gen_Delegate47(object p0, object item);
    public delegate XLuaTest.MyStruct __XLua_Gen_Delegate470(object p0, XLuaTest.MyStruct p);
    public delegate XLuaTest.MyEnum __XLua_Gen_Delegate471(object p0, XLuaTest.MyEnum p);
    public delegate decimal __XLua_Gen_Delegate472(object p0, decimal p);
    public delegate System.Collections.Generic.List<System.Type> __XLua_Gen_Delegate473();
    public delegate UnityEngine.Vector3 __XLua_Gen_Delegate474(object p0, UnityEngine.Vector3 a, UnityEngine.Vector3 b);
    /// <summary>
    /// `out double b` and `ref string c` keep their exact types under the same ref/out matching
    /// rule. The target must set `b` before any normal return, while the caller must assign `c`
    /// before calling. The next declaration adds a trailing `go` object.
    /// </summary>
    public delegate int __XLua_Gen_Delegate475(object p0, int a, out double b, ref string c);
    public delegate int __XLua_Gen_Delegate476(object p0, int a, out double b, ref string c, object go);
    public delegate void __XLua_Gen_Delegate477(XLuaTest.StructTest p0, object go);
    public delegate UnityEngine.GameObject __XLua_Gen_Delegate478(XLuaTest.StructTest p0, int a, object b);
    public delegate string __XLua_Gen_Delegate479(XLuaTest.StructTest p0);
    public delegate bool __XLua_Gen_Delegate48(object p0, InvBaseItem.Slot slot);
    public delegate void __XLua_Gen_Delegate480(int a, int b);
    public delegate void __XLua_Gen_Delegate481(object p0, UnityEngine.Bounds bounds, UnityEngine.Color c);
    public delegate void __XLua_Gen_Delegate482(object p0, object vertexList, float xLenght, float yLenght, float zLenght);
    public delegate System.Collections.Generic.List<UnityEngine.Vector3> __XLua_Gen_Delegate483(object p0, UnityEngine.Vector3 first, UnityEngine.Vector3 second, object axis);
    public delegate float __XLua_Gen_Delegate484(int port);
    public delegate int __XLua_Gen_Delegate485(int port);
    public delegate void __XLua_Gen_Delegate486(int port, float speed);
    public delegate void __XLua_Gen_Delegate487(int port, int speed, int angle);
    public delegate void __XLua_Gen_Delegate488(int port1, int port2, int speed, int angle);
    public delegate void __XLua_Gen_Delegate489(int num);
    public delegate UnityEngine.Color __XLua_Gen_Delegate49(object p0);
    public delegate int __XLua_Gen_Delegate490(float min, float max);
    /// <summary>
    /// Differs from the previous signature only by the trailing `worldSpace` bool. Both lack a
    /// leading object, so each carries just its named arguments.
    /// </summary>
    public delegate ZenFulcrum.EmbeddedBrowser.Browser __XLua_Gen_Delegate491(object p0, object parent);
    public delegate ZenFulcrum.EmbeddedBrowser.Door.OpenState __XLua_Gen_Delegate492(object p0);
    public delegate void __XLua_Gen_Delegate493(object p0, ZenFulcrum.EmbeddedBrowser.Door.OpenState value);
    public delegate ZenFulcrum.EmbeddedBrowser.HUDManager __XLua_Gen_Delegate494();
    public delegate ZenFulcrum.EmbeddedBrowser.Browser __XLua_Gen_Delegate495(object p0);
    public delegate System.Collections.IEnumerator __XLua_Gen_Delegate496(object p0, bool force);
    public delegate ZenFulcrum.EmbeddedBrowser.PlayerInventory __XLua_Gen_Delegate497();
    public delegate ZenFulcrum.EmbeddedBrowser.VRBrowserPanel __XLua_Gen_Delegate498(object p0, object nextTo);
    public delegate void __XLua_Gen_Delegate499(object p0, object t, UnityEngine.Vector3 pos, UnityEngine.Quaternion rot, UnityEngine.Vector3 scale);
    /// <summary>
    /// Has no leading p0, so `target` and the Bounds are the only inputs. The Bounds is passed by
    /// ref, so the target may rewrite the caller's value, and the caller must pass an assigned
    /// variable.
    /// </summary>
    public delegate void __XLua_Gen_Delegate5(object target, ref UnityEngine.Bounds bounds);
    public delegate void __XLua_Gen_Delegate50(object p0, int id);
    public delegate void __XLua_Gen_Delegate500(object p0, UnityEngine.RaycastHit hitInfo);
    public delegate float __XLua_Gen_Delegate501(float x, float xMin, float xMax, float yMin, float yMax);
    public delegate void __XLua_Gen_Delegate502(object p0, HighlightingSystem.Demo.RaycastController.UpdateEvent currentEvent);
    public delegate HighlightingSystem.HighlightingRenderer __XLua_Gen_Delegate503(object p0);
    public delegate bool __XLua_Gen_Delegate504(UnityEngine.Rect position, object label);
    public delegate int __XLua_Gen_Delegate505(UnityEngine.Rect position, object state);
    public delegate bool __XLua_Gen_Delegate506(UnityEngine.Rect position, UnityEngine.Vector2 clipY, object content, bool on, object style);
    public delegate void __XLua_Gen_Delegate507(object text, UnityEngine.TextAnchor anchor);
    public delegate UnityEngine.Vector2 __XLua_Gen_Delegate508(UnityEngine.Vector2 size, UnityEngine.TextAnchor anchor);
    public delegate UnityEngine.Texture2D __XLua_Gen_Delegate509(int width, int height, UnityEngine.Color color);
    public delegate void __XLua_Gen_Delegate51(object p0, int id, object bi);
    public delegate UnityEngine.Texture2D __XLua_Gen_Delegate510(UnityEngine.Color color, int width, int height, object data);
    public delegate int __XLua_Gen_Delegate511(object p0, object x, object y);
    public delegate HighlightingSystem.Demo.UIManager __XLua_Gen_Delegate512();
    /// <summary>
    /// `DalreNo.Public` is qualified by its namespace, so the return type binds to that type rather
    /// than to any type named Public inside XLua.
    /// </summary>
    public delegate DalreNo.Public __XLua_Gen_Delegate513();
    /// <summary>
    /// Takes the same two image objects as Delegate447 but adds a leading p0 and has neither the
    /// out message nor the timeout. Moving a call between these two shapes means dropping or adding
    /// those arguments, and only the float result carries an outcome back.
    /// </summary>
    public delegate float __XLua_Gen_Delegate514(object p0, object imageAbase64, object imageBbase64);
}
