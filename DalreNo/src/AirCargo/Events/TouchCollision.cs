#if !EXCLUDE_ISHOTFIXABLE
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AirCargo;
using AirCargo.Events;

namespace AirCargo.Events
{
    public class TouchCollision : CollisionEvent
    {
        private CarHJ Car;
        private List<Transform> carArry;

        [XLua.Hotfix]
        private void Start()
        {
            if (CarHJ.GetInstance())
            {
                Car = CarHJ.GetInstance();
                if(Car.carArry != null)
                {
                    carArry = Car.carArry;
                }
            }
        }
        [XLua.Hotfix]
        public override void OnTriggerEnter(Collider other)
        {
            if(carArry != null)
            {
                if (carArry.Contains(other.transform) && !Triggered)
                {
                    Triggered = true;
                    Firstime = Time.realtimeSinceStartup;
                    if (eb != null)
                    {
                        if (eb.start)
                        {
                            eb.Collide(this);
                        }
                    }
                }
            }
        }
        [XLua.Hotfix]
        public override void OnTriggerExit(Collider other)
        {
            if (carArry != null && carArry.Contains(other.transform))
            {
                OutTrigger = true;
                Triggered = false;
                Lastime = Time.realtimeSinceStartup;
            }
        }
        [XLua.Hotfix]
        public override void OnTriggerStay(Collider other)
        {
            if ( carArry != null)
            {
                if(carArry.Contains(other.transform))
                {
                    OutTrigger = false;
                    Lastime = Time.realtimeSinceStartup;
                }
            }
        }
    }
}
#endif
