/*
 * Detects contact loss in the same way as BottomCollision, and adds a Stay flag. Any trigger stay
 * sets Stay, and it is cleared when the loss is reported or by ResetBottom, so readers see whether
 * contact was seen since then.
 */
using UnityEngine;

public class BottomCollision1 : CollisionEvent
{
    bool isCollision;
    bool isCollisionLast;
    bool isCollisionLastLast;

    bool stay = false;
    public bool Stay
    {
        get
        { return stay; }
        set
        { stay = value; }
    }

    HengMu hengMu;

    public void Init(HengMu hengMu)
    {
        this.hengMu = hengMu;
    }

    void OnTriggerStay(Collider other)
    {
        isCollision = true;
        stay = true;
    }

    void FixedUpdate()
    {
        // A set hengMu takes precedence. While it exists but has not started, eb is not checked
        // and the history does not advance.
        if (hengMu)
        {
            if (hengMu.start)
            {
                if (!isCollision && !isCollisionLast && isCollisionLastLast)
                {
                    hengMu.RoboLeave();
                    stay = false;
                }
                isCollisionLastLast = isCollisionLast;
                isCollisionLast = isCollision;
                isCollision = false;
            }
        }
        else if (eb && eb.start)
        {
            if (!isCollision && !isCollisionLast && isCollisionLastLast)
            {
                eb.RoboLeave();
                stay = false;
            }
            isCollisionLastLast = isCollisionLast;
            isCollisionLast = isCollision;
            isCollision = false;
        }
    }

    /// <summary>
    /// Call this before a new start, so history left from an earlier run cannot call RoboLeave in
    /// the first steps.
    /// </summary>
    public void ResetBottom()
    {
        isCollisionLast = false;
        isCollision = false;
        isCollisionLastLast = false;
        stay = false;
    }
}
