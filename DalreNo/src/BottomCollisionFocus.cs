/*
 * Reports contact loss to eb through RoboLeave2, passing itself, using the same three-step history
 * as BottomCollision.
 */
using UnityEngine;

public class BottomCollisionFocus : CollisionEvent2
{
    bool isCollision;
    bool isCollisionLast;
    bool isCollisionLastLast;

    public override void OnTriggerStay(Collider other)
    {
        // Only colliders listed in Rightful_ColliderMember count, so any other collider leaves the
        // step marked as no contact.
        if (Rightful_ColliderMember.Contains(other))
        {
            isCollision = true;
        }
    }

    void FixedUpdate()
    {
        if (eb && eb.start)
        {
            if (!isCollision && !isCollisionLast && isCollisionLastLast)
            {
                eb.RoboLeave2(this);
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
