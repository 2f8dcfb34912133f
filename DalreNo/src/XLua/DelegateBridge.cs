/*
 * Declares delegate types and nothing else. ObjectCast and ObjectCheck take a pointer L and an
 * index idx, one producing an object and the other a bool. The numbered __XLua_Gen_Delegate types
 * each fix one parameter list and return type, many starting with an object p0 followed by typed
 * arguments, and some use the AnimationOrTween enums and UI types from elsewhere in the program.
 * Declarations run in text order of their number, so 10 and 100 come before 11.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using XLua;

namespace XLua
{
    /// <summary>
    /// Takes pointer L, index idx and a target object and returns an object; ObjectCheck below
    /// takes the same L and idx and returns only a bool.
    /// </summary>
    public delegate object ObjectCast(IntPtr L, int idx, object target);
    public delegate bool ObjectCheck(IntPtr L, int idx);
    /// <summary>
    /// The smallest shape: only p0 and no result. Delegate1 and Delegate10 below keep the lone p0
    /// but return IEnumerator and float[] instead.
    /// </summary>
    public delegate void __XLua_Gen_Delegate0(object p0);
    public delegate IEnumerator __XLua_Gen_Delegate1(object p0);
    public delegate float[] __XLua_Gen_Delegate10(object p0);
    /// <summary>
    /// Takes p0, a clipName passed as object and a Direction, whose values -1, 0 and 1 are Reverse,
    /// Toggle and Forward.
    /// </summary>
    public delegate void __XLua_Gen_Delegate100(object p0, object clipName, AnimationOrTween.Direction playDirection);
    /// <summary>
    /// Carries one value from each of the three AnimationOrTween enums. Delegate102 drops the
    /// enable and disable conditions and Delegate103 also drops clipName, so the three form a chain
    /// of shrinking parameter lists that all return ActiveAnimation.
    /// </summary>
    public delegate ActiveAnimation __XLua_Gen_Delegate101(object anim, object clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition);
    public delegate ActiveAnimation __XLua_Gen_Delegate102(object anim, object clipName, AnimationOrTween.Direction playDirection);
    public delegate ActiveAnimation __XLua_Gen_Delegate103(object anim, AnimationOrTween.Direction playDirection);
    public delegate List<BMGlyph> __XLua_Gen_Delegate104(object p0);
    /// <summary>
    /// Same as Delegate106 below plus a createIfMissing flag; both take p0 and an int index and
    /// return a BMGlyph.
    /// </summary>
    public delegate BMGlyph __XLua_Gen_Delegate105(object p0, int index, bool createIfMissing);
    public delegate BMGlyph __XLua_Gen_Delegate106(object p0, int index);
    public delegate void __XLua_Gen_Delegate107(object p0, int xMin, int yMin, int xMax, int yMax);
    public delegate int __XLua_Gen_Delegate108(object p0, int previousChar);
    /// <summary>
    /// Extends Delegate108's p0 and previousChar with an int amount and returns nothing, where
    /// Delegate108 returns an int.
    /// </summary>
    public delegate void __XLua_Gen_Delegate109(object p0, int previousChar, int amount);
    public delegate float __XLua_Gen_Delegate11(object p0);
    public delegate Rect __XLua_Gen_Delegate110(object p0);
    public delegate ByteReader __XLua_Gen_Delegate111(object path);
    public delegate string __XLua_Gen_Delegate112(object buffer, int start, int count);
    public delegate string __XLua_Gen_Delegate113(object p0, bool skipEmptyLines);
    public delegate Dictionary<string, string> __XLua_Gen_Delegate114(object p0);
    public delegate BetterList<string> __XLua_Gen_Delegate115(object p0);
    public delegate Type __XLua_Gen_Delegate116(object p0);
    public delegate MonoBehaviour __XLua_Gen_Delegate117(object p0);
    public delegate EventDelegate.Parameter[] __XLua_Gen_Delegate118(object p0);
    public delegate EventDelegate __XLua_Gen_Delegate119(object list, object callback);
    public delegate void __XLua_Gen_Delegate12(object p0, float value);
    public delegate EventDelegate __XLua_Gen_Delegate120(object list, object callback, bool oneShot);
    /// <summary>
    /// Delegate121 to Delegate123 take no parameters at all, differing only in returning a
    /// dictionary of string arrays, a string array or a single string.
    /// </summary>
    public delegate Dictionary<string, string[]> __XLua_Gen_Delegate121();
    public delegate string[] __XLua_Gen_Delegate122();
    public delegate string __XLua_Gen_Delegate123();
    public delegate bool __XLua_Gen_Delegate124(object bytes, object asset, bool merge);
    public delegate string[] __XLua_Gen_Delegate125(object added, object newLanguages, object languageIndices);
    /// <summary>
    /// Takes a key and exactly three extra objects; Delegate127 below takes the key with an
    /// object[] instead, so any number of values fits.
    /// </summary>
    public delegate string __XLua_Gen_Delegate126(object key, object arg0, object arg1, object arg2);
    public delegate string __XLua_Gen_Delegate127(object key, object[] parameters);
    public delegate void __XLua_Gen_Delegate128(object p0, float minLimit, float maxLimit);
    public delegate void __XLua_Gen_Delegate129(bool value);
    public delegate void __XLua_Gen_Delegate13(object p0, object fbxName, object fps, object boundingBoxSize, float scale);
    public delegate void __XLua_Gen_Delegate130(object[] objs);
    public delegate void __XLua_Gen_Delegate131(Bounds b);
    public delegate float __XLua_Gen_Delegate132(float from, float to, float factor);
    public delegate int __XLua_Gen_Delegate133(int val, int max);
    public delegate float __XLua_Gen_Delegate134(float angle);
    public delegate int __XLua_Gen_Delegate135(char ch);
    public delegate char __XLua_Gen_Delegate136(int num);
    public delegate string __XLua_Gen_Delegate137(int num);
    public delegate int __XLua_Gen_Delegate138(Color c);
    public delegate Color __XLua_Gen_Delegate139(int val);
    public delegate Brick __XLua_Gen_Delegate14(object p0, object o, Vector3 pos, Vector3 eul, bool inverse, bool canChange);
    public delegate string __XLua_Gen_Delegate140(int val, int bits);
    public delegate Color __XLua_Gen_Delegate141(uint val);
    public delegate Rect __XLua_Gen_Delegate142(Rect rect, int width, int height);
    public delegate Rect __XLua_Gen_Delegate143(Rect rect, int width, int height, bool round);
    public delegate Rect __XLua_Gen_Delegate144(Rect rect);
    public delegate Vector2 __XLua_Gen_Delegate145(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea);
    public delegate Bounds __XLua_Gen_Delegate146(object trans, bool considerInactive);
    public delegate Bounds __XLua_Gen_Delegate147(object relativeTo, object content);
    public delegate Bounds __XLua_Gen_Delegate148(object relativeTo, object content, bool considerInactive, bool considerChildren);
    /// <summary>
    /// Four of its parameters are ref, so toLocal, vMin, vMax and isSet carry values in from the
    /// caller and any writes to them are seen by the caller; content, considerInactive, isRoot and
    /// considerChildren are passed by value.
    /// </summary>
    public delegate void __XLua_Gen_Delegate149(object content, bool considerInactive, bool isRoot, ref Matrix4x4 toLocal, ref Vector3 vMin, ref Vector3 vMax, ref bool isSet, bool considerChildren);
    public delegate bool __XLua_Gen_Delegate15(object p0);
    /// <summary>
    /// Delegate150 and Delegate151 take velocity by ref so the callee can change the caller's
    /// vector, as Vector3 and Vector2; Delegate152 to Delegate156 all end with strength and
    /// deltaTime, over float, Vector2, Vector3 and Quaternion.
    /// </summary>
    public delegate Vector3 __XLua_Gen_Delegate150(ref Vector3 velocity, float strength, float deltaTime);
    public delegate Vector2 __XLua_Gen_Delegate151(ref Vector2 velocity, float strength, float deltaTime);
    public delegate float __XLua_Gen_Delegate152(float strength, float deltaTime);
    public delegate float __XLua_Gen_Delegate153(float from, float to, float strength, float deltaTime);
    public delegate Vector2 __XLua_Gen_Delegate154(Vector2 from, Vector2 to, float strength, float deltaTime);
    public delegate Vector3 __XLua_Gen_Delegate155(Vector3 from, Vector3 to, float strength, float deltaTime);
    public delegate Quaternion __XLua_Gen_Delegate156(Quaternion from, Quaternion to, float strength, float deltaTime);
    public delegate float __XLua_Gen_Delegate157(Vector2 point, Vector2 a, Vector2 b);
    public delegate float __XLua_Gen_Delegate158(object worldPoints, Vector2 mousePos, object cam);
    /// <summary>
    /// Delegate159 maps a UIWidget.Pivot to a Vector2 and Delegate160 goes the other way, from a
    /// Vector2 offset to a Pivot.
    /// </summary>
    public delegate Vector2 __XLua_Gen_Delegate159(UIWidget.Pivot pv);
    public delegate Vector3 __XLua_Gen_Delegate16(object p0);
    public delegate UIWidget.Pivot __XLua_Gen_Delegate160(Vector2 offset);
    /// <summary>
    /// Delegate161 and Delegate162 share w, pivot, x and y, the second adding maxWidth and
    /// maxHeight after the minimums; Delegate163 to Delegate165 swap pivot, x and y for left,
    /// bottom, right and top and add zero, two or four size limits.
    /// </summary>
    public delegate void __XLua_Gen_Delegate161(object w, UIWidget.Pivot pivot, float x, float y, int minWidth, int minHeight);
    public delegate void __XLua_Gen_Delegate162(object w, UIWidget.Pivot pivot, float x, float y, int minWidth, int minHeight, int maxWidth, int maxHeight);
    public delegate void __XLua_Gen_Delegate163(object w, float left, float bottom, float right, float top);
    public delegate void __XLua_Gen_Delegate164(object w, float left, float bottom, float right, float top, int minWidth, int minHeight);
    public delegate void __XLua_Gen_Delegate165(object w, float left, float bottom, float right, float top, int minWidth, int minHeight, int maxWidth, int maxHeight);
    public delegate int __XLua_Gen_Delegate166(float height);
    public delegate Vector2 __XLua_Gen_Delegate167(Vector2 pos, object relativeTo);
    public delegate Vector3 __XLua_Gen_Delegate168(Vector3 worldPos, object worldCam, object uiCam, object relativeTo);
    public delegate void __XLua_Gen_Delegate169(object trans, Vector3 worldPos, object worldCam, object myCam);
    public delegate FeaturePoint[] __XLua_Gen_Delegate17(object point, object brick);
    public delegate void __XLua_Gen_Delegate170(object trans, Vector3 worldPos, object worldCam);
    public delegate BMSymbol __XLua_Gen_Delegate171(object text, int index, int textLength);
    public delegate float __XLua_Gen_Delegate172(int ch, int prev, float fontScale);
    public delegate NGUIText.GlyphInfo __XLua_Gen_Delegate173(int ch, int prev, float fontScale);
    public delegate float __XLua_Gen_Delegate174(object text, int index);
    public delegate Color __XLua_Gen_Delegate175(object text, int offset);
    public delegate string __XLua_Gen_Delegate176(Color c);
    public delegate string __XLua_Gen_Delegate177(object text, Color c);
    public delegate string __XLua_Gen_Delegate178(float a);
    public delegate bool __XLua_Gen_Delegate179(object text, ref int index);
    public delegate Http __XLua_Gen_Delegate18();
    public delegate bool __XLua_Gen_Delegate180(char ch);
    /// <summary>
    /// Seven parameters are ref (index, sub, bold, italic, underline, strike, ignoreColor), so one
    /// call can advance index and change those values for the caller; text, colors and premultiply
    /// are passed by value.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate181(object text, ref int index, object colors, bool premultiply, ref int sub, ref bool bold, ref bool italic, ref bool underline, ref bool strike, ref bool ignoreColor);
    public delegate void __XLua_Gen_Delegate182(object verts, int indexOffset, float printedWidth, int elements);
    public delegate int __XLua_Gen_Delegate183(object verts, object indices, Vector2 pos);
    public delegate bool __XLua_Gen_Delegate184(int ch);
    public delegate void __XLua_Gen_Delegate185(ref System.Text.StringBuilder s);
    /// <summary>
    /// finalText is out, so any implementation must assign it before returning; Delegate187 uses
    /// the same out parameter with three flags instead of one.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate186(object text, out string finalText, bool wrapLineColors);
    public delegate bool __XLua_Gen_Delegate187(object text, out string finalText, bool keepCharCount, bool wrapLineColors, bool useEllipsis);
    public delegate void __XLua_Gen_Delegate188(object text, int start, int end, object caret, object highlight);
    /// <summary>
    /// text is a string passed by ref, so a callee can replace the caller's string, not only read
    /// it; Delegate190 and Delegate191 below do the same.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate189(ref string text, ref int index, object type, object prefix, object suffix);
    public delegate string __XLua_Gen_Delegate19(object p0, object url);
    public delegate bool __XLua_Gen_Delegate190(ref string text, ref int index, object keyword, object link, object prefix, object suffix);
    public delegate void __XLua_Gen_Delegate191(ref string text, object prefix, object suffix);
    public delegate float __XLua_Gen_Delegate192();
    public delegate void __XLua_Gen_Delegate193(float value);
    public delegate AudioSource __XLua_Gen_Delegate194(object clip);
    /// <summary>
    /// Delegate194 to Delegate196 all return AudioSource and add volume and then pitch after clip.
    /// </summary>
    public delegate AudioSource __XLua_Gen_Delegate195(object clip, float volume);
    public delegate AudioSource __XLua_Gen_Delegate196(object clip, float volume, float pitch);
    /// <summary>
    /// Takes only an int layer; Delegate198 to Delegate201 below return GameObject from a parent
    /// combined with a layer, an undo flag, both, or a prefab and layer.
    /// </summary>
    public delegate Camera __XLua_Gen_Delegate197(int layer);
    public delegate GameObject __XLua_Gen_Delegate198(object parent, int layer);
    public delegate GameObject __XLua_Gen_Delegate199(object parent, bool undo);
    public delegate System.Drawing.Image __XLua_Gen_Delegate2(object p0, object texture);
    public delegate IEnumerator __XLua_Gen_Delegate20(object p0, object url, object body, object action);
    public delegate GameObject __XLua_Gen_Delegate200(object parent, bool undo, int layer);
    public delegate GameObject __XLua_Gen_Delegate201(object parent, object prefab, int layer);
    public delegate int __XLua_Gen_Delegate202(object go, bool ignoreChildrenWithColliders);
    public delegate UIPanel __XLua_Gen_Delegate203(bool advanced3D);
    public delegate UIPanel __XLua_Gen_Delegate204(bool advanced3D, int layer);
    public delegate UIPanel __XLua_Gen_Delegate205(object trans, bool advanced3D, int layer);
    public delegate UISprite __XLua_Gen_Delegate206(object go, object atlas, object spriteName, int depth);
    public delegate Vector3 __XLua_Gen_Delegate207(Vector3 v);
    public delegate void __XLua_Gen_Delegate208(object cam, object t, bool considerInactive, bool considerChildren);
    public delegate void __XLua_Gen_Delegate209(object cam, object transform, object content, Vector3 pos, bool considerInactive);
    public delegate IEnumerator __XLua_Gen_Delegate21(object p0, object url, object form, object action, int timeout);
    /// <summary>
    /// Same as Delegate209 except for an out Bounds before considerInactive, which the callee must
    /// assign.
    /// </summary>
    public delegate void __XLua_Gen_Delegate210(object cam, object transform, object content, Vector3 pos, out Bounds bounds, bool considerInactive);
    public delegate byte[] __XLua_Gen_Delegate211(object fileName);
    public delegate Color __XLua_Gen_Delegate212(Color c);
    /// <summary>
    /// Delegate213 to Delegate216 return Vector3[] for a cam plus nothing, depth, relativeTo, or
    /// both.
    /// </summary>
    public delegate Vector3[] __XLua_Gen_Delegate213(object cam);
    public delegate Vector3[] __XLua_Gen_Delegate214(object cam, float depth);
    public delegate Vector3[] __XLua_Gen_Delegate215(object cam, object relativeTo);
    public delegate Vector3[] __XLua_Gen_Delegate216(object cam, float depth, object relativeTo);
    public delegate Vector2 __XLua_Gen_Delegate217();
    public delegate string __XLua_Gen_Delegate218(KeyCode key);
    public delegate KeyCode __XLua_Gen_Delegate219(object caption);
    public delegate IEnumerator __XLua_Gen_Delegate22(object p0, object url, object action);
    public delegate Component __XLua_Gen_Delegate220(object p0);
    /// <summary>
    /// value is a ref object, so the callee may replace the caller's reference; Delegate222 adds
    /// from and to after it.
    /// </summary>
    public delegate bool __XLua_Gen_Delegate221(object p0, ref object value);
    public delegate bool __XLua_Gen_Delegate222(ref object value, object from, object to);
    public delegate SpringPanel __XLua_Gen_Delegate223(object go, Vector3 pos, float strength);
    public delegate SpringPanel __XLua_Gen_Delegate224(object go);
    /// <summary>
    /// Delegate225 to Delegate230 form three pairs around UIBasicSprite enums: one returns Type,
    /// Flip or FillDirection for p0, the next takes p0 plus a value of the same enum and returns
    /// nothing.
    /// </summary>
    public delegate UIBasicSprite.Type __XLua_Gen_Delegate225(object p0);
    public delegate void __XLua_Gen_Delegate226(object p0, UIBasicSprite.Type value);
    public delegate UIBasicSprite.Flip __XLua_Gen_Delegate227(object p0);
    public delegate void __XLua_Gen_Delegate228(object p0, UIBasicSprite.Flip value);
    public delegate UIBasicSprite.FillDirection __XLua_Gen_Delegate229(object p0);
    public delegate string __XLua_Gen_Delegate23(object p0, object url, object form);
    public delegate void __XLua_Gen_Delegate230(object p0, UIBasicSprite.FillDirection value);
    public delegate Vector4 __XLua_Gen_Delegate231(object p0);
    public delegate void __XLua_Gen_Delegate232(object p0, object verts, object uvs, object cols, Rect outer, Rect inner);
    public delegate void __XLua_Gen_Delegate233(object p0, object verts, object uvs, object cols, ref Vector4 v, ref Vector4 u, ref Color c);
    public delegate void __XLua_Gen_Delegate234(object p0, object cols, ref Color color, int x, int y);
    public delegate void __XLua_Gen_Delegate235(object p0, object verts, object uvs, object cols, ref Vector4 v, ref Color c);
    public delegate bool __XLua_Gen_Delegate236(object xy, object uv, float fill, bool invert, int corner);
    public delegate void __XLua_Gen_Delegate237(object xy, float cos, float sin, bool invert, int corner);
    /// <summary>
    /// Twelve parameters: three objects, eight floats grouped as v0 and v1 pairs for x and y and
    /// then the same for u, and one Color.
    /// </summary>
    public delegate void __XLua_Gen_Delegate238(object verts, object uvs, object cols, float v0x, float v1x, float v0y, float v1y, float u0x, float u1x, float u0y, float u1y, Color col);
    public delegate BetterList<UIDrawCall> __XLua_Gen_Delegate239();
    public delegate void __XLua_Gen_Delegate24(object p0, object Callback, string[] ss);
    public delegate Material __XLua_Gen_Delegate240(object p0);
    public delegate Texture __XLua_Gen_Delegate241(object p0);
    /// <summary>
    /// Delegate240 to Delegate242 each take only p0 and return a Material, a Texture and a Shader.
    /// </summary>
    public delegate Shader __XLua_Gen_Delegate242(object p0);
}
