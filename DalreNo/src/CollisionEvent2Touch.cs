/*
 * Filters trigger events to the colliders in Rightful_ColliderMember and reports the first entry
 * through Collide on a started eb, recording entry and last-contact times. Unlike CollisionEvent2,
 * an exit clears Triggered, so each new entry after leaving can report another touch.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionEvent2Touch : CollisionEvent
{

    public List<Collider> Rightful_ColliderMember;


    /// <summary>
    /// 当Collider other进入触发器内部时调用。
    /// </summary>
    /// <param name="other">触发事件相关的其他碰撞器。</param>
    public override void OnTriggerEnter(Collider other)
    {

        if (Rightful_ColliderMember.Contains(other))
        {
            if (!this.Triggered)
            {
                this.Triggered = true;


                this.Firstime = Time.realtimeSinceStartup;


                // Without a started eb the entry still sets Triggered and Firstime, so it is not
                // reported later.
                if (eb != null && eb.start)
                {
                    eb.Collide(this);
                }



            }
        }


    }

    /// <summary>
    /// 当Collider other停止接触触发器时调用。
    /// </summary>
    /// <param name="other">接触事件相关的其他碰撞器。</param>
    public override void OnTriggerExit(Collider other)
    {
        if (Rightful_ColliderMember.Contains(other))
        {
            this.OutTrigger = true;
            // Re-arms OnTriggerEnter, so the next entry of a listed collider calls Collide again.
            this.Triggered = false;
            Lastime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 当Collider other接触触发器时，可被每一帧调用。
    /// </summary>
    /// <param name="other">接触触发器的其他碰撞器。</param>
    public override void OnTriggerStay(Collider other)
    {

        if (Rightful_ColliderMember.Contains(other))
        {
            this.OutTrigger = false;
            Lastime = Time.realtimeSinceStartup;
        }


    }
}
