// Stand-in for NGUI's widget base classes (a plug-in not shipped here): widgets keep their values, and a
// widget anchored left and right to a target takes its edges from the target's edges each frame.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // An edge at the target's left (relative 0) to right (relative 1) edge, plus absolute pixels.
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.RoundToInt(absolute);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    // Anchored to fill the target's width.
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = t;
        leftAnchor.Set(0f, 0f);
        rightAnchor.target = t;
        rightAnchor.Set(1f, 0f);
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
    }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    void Update()
    {
        if (leftAnchor.target != null && rightAnchor.target != null)
        {
            float left = AnchorX(leftAnchor);
            float right = AnchorX(rightAnchor);
            width = Mathf.RoundToInt(right - left);
            Vector3 position = transform.localPosition;
            transform.localPosition = new Vector3((left + right) * 0.5f, position.y, position.z);
        }
    }

    // The anchor's x in this widget's parent space (widgets centred on their position).
    private float AnchorX(AnchorPoint anchor)
    {
        Vector3 center = transform.parent != null ? transform.parent.InverseTransformPoint(anchor.target.position) : anchor.target.position;
        UIWidget target = anchor.target.GetComponent<UIWidget>();
        float targetWidth = target != null ? target.width : 0f;
        return center.x + (anchor.relative - 0.5f) * targetWidth + anchor.absolute;
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Type
    {
    }

    public enum Flip
    {
    }

    public enum FillDirection
    {
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    public enum Effect
    {
    }

    public enum Overflow
    {
    }

    public enum Modifier
    {
    }

    public string text = "";
}

public class UIWidgetContainer : MonoBehaviour
{
}
