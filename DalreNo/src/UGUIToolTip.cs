/// <summary>
/// The tooltip of the Unity UI (uGUI) buttons: one tip for the screen, holding the text given while
/// the pointer rests on a button, until it is hidden.
/// </summary>
public static class UGUIToolTip
{
    public static string text = "";
    public static bool visible;

    public static void ShowTips(string tips)
    {
        text = tips;
        visible = true;
    }

    public static void HideTips()
    {
        visible = false;
    }
}
