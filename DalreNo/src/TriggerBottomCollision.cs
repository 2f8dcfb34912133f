/*
 * Marks the collider triggered and stamps Firstime in real time when it enters an object named
 * TaskSuccessTrigger, then reports to eb if that event has started.
 */
using UnityEngine;

public class TriggerBottomCollision : CollisionEvent
{
    public override void OnTriggerEnter(Collider other)
    {
        if (other.transform.name.Equals("TaskSuccessTrigger"))
        {
            Triggered = true;
            Firstime = Time.realtimeSinceStartup;
            if (eb != null && eb.start)
            {
                eb.Collide(this);
            }
        }
    }
}
