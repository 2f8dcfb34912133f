#if !EXCLUDE_ISHOTFIXABLE
using System;
using System.Linq;
using UnityEngine;
using Res;
using AirCargo;
using AirCargo.AirportSlot;
using AirCargo.UIControl;
using AirCargo.UI;
using AirCargo.Events;
using AirCargo.AirportFacility;
using AirCargo.Utils;
using AirCargo.DB;
using AirCargo.Entitys;
using AirCargo.ActivityControl;
using AirCargo.LoadFlight;
using AirCargo.Payload;
using AirCargo.Payload.SpecialPayload;
using AirCargo.AirportArea;
using AirCargo.RobotCargo;
using FlyingCargo.ActivityControl;
using FlyingCargo.AirportArea;
using FlyingCargo.EVENTS;
using FlyingCargo.FAULT;
using FlyingCargo.LoadFlight;
using FlyingCargo.LoadFlight.CrossPointMaxWeight;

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
