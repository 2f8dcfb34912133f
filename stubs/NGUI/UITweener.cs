// Stand-in for NGUI's tweens (a plug-in not shipped here): an enabled tween moves its value from
// "from" to "to" over "duration" seconds (scaled by timeScale), frame by frame, and runs its onFinished delegates when done.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI, this stub has no delay, easing curve, PingPong style or ignoreTimeScale; the factor
/// moves linearly with Time.deltaTime.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public float timeScale = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [SerializeField] private float mFactor;
    [SerializeField] private int mDirection = 1;

    void Update()
    {
        mFactor += (duration > 0f ? Time.deltaTime * timeScale / duration : 1f) * mDirection;
        if (style == Style.Loop)
        {
            mFactor -= Mathf.Floor(mFactor);
            OnUpdate(mFactor);
        }
        else if (mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor);
        }
    }

    public void PlayForward()
    {
        mDirection = 1;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0 ? 1f : 0f;
        OnUpdate(mFactor);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = Color.Lerp(from, to, factor);
        }
    }
}

// Named only in generated delegate signatures.
public class TweenAlpha { }
public class TweenFill { }
public class TweenFOV { }
public class TweenHeight { }
public class TweenOrthoSize { }
public class TweenScale { }
public class TweenTransform { }
public class TweenVolume { }
public class TweenWidth { }
public class SpringPanel { }
public class SpringPosition { }
public class ActiveAnimation { }
