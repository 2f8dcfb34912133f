// Stand-in for NGUI's UIProgressBar (a plug-in not shipped here): keeps its value (0 to 1) and alpha,
// and runs its onChange delegates when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection
    {
    }

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] private float mValue = 1f;
    [SerializeField] private float mAlpha = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v != mValue)
            {
                mValue = v;
                EventDelegate.Execute(onChange);
            }
        }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}
