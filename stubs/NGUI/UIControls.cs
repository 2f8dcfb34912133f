// Stand-in for NGUI's controls (a plug-in not shipped here): buttons, input, popup list, scroll view,
// grid, tooltip and the camera's UI raycast, each keeping its values.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
    }

    [SerializeField] protected State mState = State.Normal;
    [SerializeField] private Color mDefaultColor = Color.white;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set
        {
            mDefaultColor = value;
            SetState(mState);
        }
    }

    void OnHover(bool isOver)
    {
        SetState(isOver ? State.Hover : State.Normal);
    }

    void OnPress(bool isPressed)
    {
        SetState(isPressed ? State.Pressed : State.Normal);
    }

    protected virtual void SetState(State state)
    {
        mState = state;
        UIWidget widget = GetComponent<UIWidget>();
        if (state == State.Normal && widget != null)
        {
            widget.color = mDefaultColor;
        }
    }
}

// The sprite on the button's object shows the sprite named for the button's state.
public class UIButton : UIButtonColor
{
    [SerializeField] private string mNormalSprite;
    [SerializeField] private string mHoverSprite;
    [SerializeField] private string mPressedSprite;
    public string disabledSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set { mNormalSprite = value; SetState(mState); }
    }

    public string hoverSprite
    {
        get { return mHoverSprite; }
        set { mHoverSprite = value; SetState(mState); }
    }

    public string pressedSprite
    {
        get { return mPressedSprite; }
        set { mPressedSprite = value; SetState(mState); }
    }

    protected override void SetState(State state)
    {
        base.SetState(state);
        UISprite sprite = GetComponent<UISprite>();
        string name = state == State.Hover ? mHoverSprite : state == State.Pressed ? mPressedSprite : mNormalSprite;
        if (sprite != null && !string.IsNullOrEmpty(name))
        {
            sprite.spriteName = name;
        }
    }
}

public class UIInput : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [SerializeField] private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (v != mValue)
            {
                mValue = v;
                // The input shows its value in its label, as NGUI's does.
                UILabel label = GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = v;
                }
                EventDelegate.Execute(onChange);
            }
        }
    }

    public void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }
}

// Keeps its items and the chosen one; choosing runs onChange. The program's ZMUIPopupList derives from it.
public class UIPopupList : UIWidgetContainer
{
    public delegate void LegacyEvent(string val);

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mSelectedItem;

    public virtual string value
    {
        get { return mSelectedItem; }
        set { Set(value, true); }
    }

    public virtual void Set(string value, bool notify)
    {
        if (mSelectedItem != value)
        {
            mSelectedItem = value;
            if (notify)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }

    public virtual void AddItem(string text)
    {
        items.Add(text);
    }

    public virtual void Clear()
    {
        items.Clear();
    }
}

// Scrolling moves the view's content along its movement axis; its vertical scroll bar keeps its value.
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public Movement movement = Movement.Horizontal;
    public float scrollWheelFactor = 1f;
    public UIProgressBar verticalScrollBar;
    private Vector3 mStartPosition;

    void Awake()
    {
        mStartPosition = transform.localPosition;
    }

    // Back to where the content started, scrolled to the top.
    public void ResetPosition()
    {
        transform.localPosition = mStartPosition;
        if (verticalScrollBar != null)
        {
            verticalScrollBar.value = 0f;
        }
    }

    public void Scroll(float delta)
    {
        Vector3 axis = movement == Movement.Horizontal ? Vector3.right : Vector3.up;
        transform.localPosition += axis * delta * scrollWheelFactor;
    }
}

// Lays its active children out in rows of maxPerLine cells (0: one row); enabling it lays them out on its
// next update.
public class UIGrid : UIWidgetContainer
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    void Update()
    {
        Reposition();
        enabled = false;
    }

    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int column = maxPerLine > 0 ? index % maxPerLine : index;
            int row = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
            index++;
        }
    }
}

public class UIAnchor : MonoBehaviour
{
}

// Show puts the text in the scene's tooltip label; empty text hides it.
public class UITooltip : MonoBehaviour
{
    private static UITooltip mInstance;
    public UILabel text;

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
    }

    public static void Show(string tooltipText)
    {
        if (mInstance != null && mInstance.text != null)
        {
            mInstance.text.text = tooltipText ?? "";
            mInstance.text.alpha = string.IsNullOrEmpty(tooltipText) ? 0f : 1f;
        }
    }
}

// Raycast: is a UI collider (on the layers this camera listens to) under the screen point.
public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
    }

    public class MouseOrTouch
    {
    }

    public LayerMask eventReceiverMask = -1;

    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera uiCamera in FindObjectsOfType<UICamera>())
        {
            Camera cam = uiCamera.GetComponent<Camera>();
            if (!uiCamera.enabled || cam == null || !cam.enabled)
            {
                continue;
            }
            Vector2 viewport = new Vector2(inPos.x / Screen.width, inPos.y / Screen.height);
            RaycastHit hit;
            if (cam.rect.Contains(viewport) && Physics.Raycast(cam.ScreenPointToRay(inPos), out hit, cam.farClipPlane, uiCamera.eventReceiverMask))
            {
                return true;
            }
        }
        return false;
    }
}

// Named only in generated delegate signatures.
public class UIRoot
{
    public enum Scaling
    {
    }

    public enum Constraint
    {
    }
}

public class UIToggle { }
public class UIKeyNavigation { }
public class UIDragDropItem { }

public class UIKeyBinding
{
    public enum Modifier
    {
    }
}
