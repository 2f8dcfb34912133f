/*
 * Reports contact loss to eb through RoboLeave2, passing itself, using the three-step history of
 * BottomCollision; any collider counts as contact.
 */
using UnityEngine;

public class BottomCollisionWithThis : CollisionEvent
{
    bool isCollision;
    bool isCollisionLast;
    bool isCollisionLastLast;

    /// <summary>
    /// This replaces the base handler without calling it, so Lastime is not refreshed during stays
    /// here.
    /// </summary>
    public override void OnTriggerStay(Collider other)
    {
        isCollision = true;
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
