/*
 * Reports when contact below an object ends, from trigger contact sampled each FixedUpdate.
 * OnTriggerStay marks the current step, and FixedUpdate notifies hengMu if Init set it, otherwise
 * eb, and only while that target has started.
 */
using UnityEngine;

public class BottomCollision : CollisionEvent
{
    bool isCollision;
    bool isCollisionLast;
    bool isCollisionLastLast;

    HengMu hengMu;

    public void Init(HengMu hengMu)
    {
        this.hengMu = hengMu;
    }

    void OnTriggerStay(Collider other)
    {
        isCollision = true;
    }

    void FixedUpdate()
    {
        if(hengMu)
        {
            if(hengMu.start)
            {
                // This fires once per loss of contact. A history of true, false, false calls it
                // and then shifts to all false. A one-step gap such as true, false, true does not
                // call it.
                if(!isCollision && !isCollisionLast && isCollisionLastLast)
                {
                    hengMu.RoboLeave();
                }
                isCollisionLastLast = isCollisionLast;
                isCollisionLast = isCollision;
                isCollision = false;
            }
        }
        else if(eb && eb.start)
        {
            if(!isCollision && !isCollisionLast && isCollisionLastLast)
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
