/*
 * Trigger handler that reacts only to colliders listed in Rightful_ColliderMember and records
 * entry and last-contact times on the inherited CollisionEvent fields. The first listed entry sets
 * Triggered and reports itself through Collide on a started eb. Triggered is never cleared here,
 * so later entries are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollisionEvent2 : CollisionEvent
{

    public List<Collider> Rightful_ColliderMember;


    /// <summary>
    /// 当Collider other进入触发器内部时调用。
    /// </summary>
    /// <param name="other">触发事件相关的其他碰撞器。</param>
    public override void OnTriggerEnter(Collider other)
    {

        // Rightful_ColliderMember must be assigned, since Contains on a null list throws.
        if (Rightful_ColliderMember.Contains(other))
        {
            if (!this.Triggered)
            {
                this.Triggered = true;


                this.Firstime = Time.realtimeSinceStartup;


                if (eb != null && eb.start)
                {
                    eb.Collide(this);
                }

              
            }
        }


    }

    /// <summary>
    /// 发生触发事件
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerExit(Collider other)
    {
        if (Rightful_ColliderMember.Contains(other))
        {
            this.OutTrigger = true;
            // Lastime is refreshed on exit and on every stay, so it ends up holding the time of
            // the last contact.
            Lastime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 防止Trigger状态的误触发
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerStay(Collider other)
    {

        if (Rightful_ColliderMember.Contains(other))
        {
            // A stay clears OutTrigger again, undoing an exit reported while a listed collider is
            // still inside.
            this.OutTrigger = false;
            Lastime = Time.realtimeSinceStartup;
        }


    }
}
