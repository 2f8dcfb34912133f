/*
 * Declares P/Invoke bindings to the Windows common-dialog functions in Comdlg32.dll and the
 * OpenFileName class they marshal in and out. A caller fills an OpenFileName and passes it to
 * GetOpenFileName or GetSaveFileName. When the call returns true, the caller reads the chosen path
 * back from its file field.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class LocalDialog {

    /// <summary>
    /// CharSet.Auto picks the matching Unicode or ANSI entry point, in line with OpenFileName's own
    /// CharSet, so the string fields marshal with the same width.
    /// </summary>
    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetOpenFileName([In, Out] OpenFileName ofn);

    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetSaveFileName([In, Out] OpenFileName ofn);

    /// <summary>
    /// GetOFN and GetSFN only forward to the native calls.
    /// </summary>
    public static bool GetOFN([In, Out] OpenFileName ofn) {
        return GetOpenFileName(ofn);
    }

    public static bool GetSFN([In, Out] OpenFileName ofn) {
        return GetSaveFileName(ofn);
    }
}
/// <summary>
/// The native code reads this class as its struct through sequential layout, so the fields must
/// keep this order and these types; adding, removing or reordering any of them changes structSize
/// and breaks the call.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public class OpenFileName {


    //ofn结构体大小，sizeof()int 
    public int structSize = 0;
    //对话框所有者的窗口句柄 IntPtr
    public IntPtr dlgOwner = IntPtr.Zero;
    //实例句柄，但对 C# 使用程序，必须将实例句柄设置为 null。IntPtr
    public IntPtr instance = IntPtr.Zero;
    //选择“文件类型”列表框中的类型后（ie: txt)，该项显示文件类型/扩展（ie: Text file /n .txt)。
    public string filter = null;
    public string customFilter = null;
    public int maxCustFilter = 0;
    //运行时，该成员指定打开的文件类型（可为以下几项值）
    /// 1：lpstrFilter中的第一个过滤器
    /// 2：lpstrFilter中的第二个过滤器
    /// ....
    public int filterIndex = 0;
    //是选择的文件名
    public string file = null;
    public int maxFile = 0;
    public string fileTitle = null;
    public int maxFileTitle = 0;
    //初始目录
    public string initialDir = null;
    //指定对话框的标题的字符串。如果该成员为 NULL，对话框将使用默认标题“Open”或“Save As”。
    public string title = null;
    //标志组合。用于初始化对话框。
    public int flags = 0;
    //指定某个路径中（相对于当前目录）文件名绝对路径开始处的从零开始计算的字节偏移。
    public short fileOffset = 0;
    //指定路径中（相对于当前目录）文件叫扩展名开始处的从零开始计算的字节偏移。
    public short fileExtension = 0;
    //默认的扩展名。
    public string defExt = null;
    public IntPtr custData = IntPtr.Zero;
    public IntPtr hook = IntPtr.Zero;
    //对话框模板的名称String
    public string templateName = null;
    public IntPtr reservedPtr = IntPtr.Zero;
    public int reservedInt = 0;
    public int flagsEx = 0;

    /// <summary>
    /// The owner is the window in front when this object is created, not when the dialog is shown.
    /// </summary>
    public OpenFileName() {
        dlgOwner = GetForegroundWindow();
    }

    [DllImport("user32.dll")]
    static extern IntPtr GetForegroundWindow();

}
