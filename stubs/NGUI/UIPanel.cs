// Stand-in for NGUI's UIPanel (a plug-in not shipped here): a panel keeps its alpha and depth.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    [SerializeField] private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
