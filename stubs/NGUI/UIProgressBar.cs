// Stand-in for NGUI's UIProgressBar (a plug-in not shipped here): keeps its value (0 to 1) and alpha.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    private float mValue = 1f;
    private float mAlpha = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}
