/*
 * Reports a body leaving this trigger as RoboLeave on the bound HengMu, or on eb when no HengMu is
 * set. Trigger callbacks set a per-step contact flag, and FixedUpdate shifts it through a
 * three-step history before clearing it, so the call needs contact followed by two steps without
 * any.
 */
using System.Collections.Generic;
using UnityEngine;

public class BottomCollisionCutOff : CollisionEvent
{
    private bool isCollision, isCollisionLast, isCollisionLastLast;
    public List<Transform> CutOffObject;//排除碰撞
    private HengMu hengMu;

    public void Init(HengMu hengMu)
    {
        this.hengMu = hengMu;
    }
    private void OnTriggerStay(Collider other)
    {
        // With CutOffObject null no contact is ever recorded, so RoboLeave never fires.
        if (CutOffObject != null && !CutOffObject.Contains(other.transform))
        {
            isCollision = true;
        }
    }

    private void FixedUpdate()
    {
        if (hengMu)
        {
            if (hengMu.start)
            {
                // History true, false, false fires once; on the next step the oldest entry becomes
                // false, so the call does not repeat until contact returns.
                if (!isCollision && !isCollisionLast && isCollisionLastLast)
                {
                    hengMu.RoboLeave();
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
            }

            isCollisionLastLast = isCollisionLast;
            isCollisionLast = isCollision;
            isCollision = false;
        }
    }

    public void ResetBottom()
    {
        isCollisionLast = false;
        isCollision = false;
        isCollisionLastLast = false;
    }
}
