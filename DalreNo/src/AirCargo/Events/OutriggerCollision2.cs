#if !EXCLUDE_ISHOTFIXABLE
using System;
using System.Linq;
using UnityEngine;
using AirCargo;
using AirCargo.Events;

namespace AirCargo.Events
{
    public class OutriggerCollision2 : CollisionEvent2
    {
        [XLua.Hotfix]
        public override void OnTriggerEnter(Collider other)
        {
            if (Rightful_ColliderMember.Contains(other))
            {
                Triggered = true;
                Firstime = Time.realtimeSinceStartup;
            }
        }
        [XLua.Hotfix]
        public override void OnTriggerExit(Collider other)
        {
            if (Rightful_ColliderMember.Contains(other) && !OutTrigger)
            {
                OutTrigger = true;
                Lastime = Time.realtimeSinceStartup;
                if (eb != null)
                {
                    if (eb.start)
                    {
                        eb.Collide(this);
                    }
                }
            }
        }
        [XLua.Hotfix]
        public override void OnTriggerStay(Collider other)
        {
            if (Rightful_ColliderMember.Contains(other))
            {
                Lastime = Time.realtimeSinceStartup;
            }
        }
    }
}
#endif
