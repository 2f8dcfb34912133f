/*
 * Base trigger sensor that records when contact starts and when it was last seen. Each entry is
 * forwarded to eb once SetParent has assigned it and eb has started. Times come from
 * Time.realtimeSinceStartup, so they are unscaled seconds.
 */
using UnityEngine;

public class CollisionEvent : MonoBehaviour
{
    /// <summary>
    /// Set on enter, and OutTrigger on exit, but never cleared in this class; only the property
    /// setters reset them.
    /// </summary>
    bool triggered = false;
    public bool Triggered
    {
        get
        { return triggered; }
        set
        { triggered = value; }
    }

    bool outTrigger = false;
    public bool OutTrigger
    {
        get
        { return outTrigger; }
        set
        { outTrigger = value; }
    }

    float firstime;
    public float Firstime
    {
        get
        { return firstime; }
        set
        { firstime = value; }
    }

    float lastime;
    public float Lastime
    {
        get
        { return lastime; }
        set
        { lastime = value; }
    }

    /// <summary>
    /// 触发所属信号
    /// </summary>
    internal SignBase eb;

    public virtual void OnTriggerEnter(Collider other)
    {
        triggered = true;
        firstime = Time.realtimeSinceStartup;
        // Triggered and Firstime are recorded even when eb is missing or not started.
        if(eb != null && eb.start)
        {
            eb.Collide(this);
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        outTrigger = true;
        lastime = Time.realtimeSinceStartup;
    }

    public void SetParent(SignBase eb)
    {
        this.eb = eb;
    }

    public virtual void OnTriggerStay(Collider other)
    {
        lastime = Time.realtimeSinceStartup;
    }
}
