/*
 * Detects when the car has left a bottom trigger and then calls RoboLeave on the owning HengMu, or
 * on the inherited eb when no HengMu is set. OnTriggerStay marks contact with any transform in the
 * car's carArry. Each FixedUpdate shifts that mark into a three-step history and fires only after
 * one step with contact followed by two steps without it. Start must find a CarHJ instance with a
 * carArry, or no contact is ever recorded.
 */
using UnityEngine;

public class BottomCollisionToCar : CollisionEvent
{
    /// <summary>
    /// Set by the trigger callback and cleared at the end of each fixed step; the two fields below
    /// hold the two previous steps.
    /// </summary>
    bool isCollision = false;
    bool isCollisionLast = false;
    bool isCollisionLastLast = false;
    HengMu hengMu;
    CarHJ Car;
    System.Collections.Generic.List<Transform> carArry;
    private void Start()
    {

        
        if (CarHJ.GetInstance())
        {
            Car = CarHJ.GetInstance();
            if (Car.carArry != null)
            {
                carArry = Car.carArry;
            }
        }
    }

    public void Init(HengMu hengMu)
    {
        this.hengMu = hengMu;
    }
    private void OnTriggerStay(Collider other)
    {
        if (carArry != null)
        {
            if (carArry.Contains(other.transform))
            {
                isCollision = true;

            }
        }
    }

    private void FixedUpdate()
    {


        // A set HengMu takes priority, so eb is not checked even while that HengMu is not started.
        if (hengMu)
        {
            if (hengMu.start)
            {
             
                // Fires once per departure: after history (false, false, true) the next step holds
                // all false. Requiring two empty steps keeps a single step without a trigger
                // report from counting as leaving.
                if (!isCollision && !isCollisionLast && isCollisionLastLast)
                {
                    hengMu.RoboLeave();
                }

                // 后面数据向前移动一位   自定义向前移动            isCollision向前移动一位 isCollisionLast向前移动一位 isCollisionLastLast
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

            // 后面数据向前移动一位   自定义向前移动            isCollision向前移动一位 isCollisionLast向前移动一位 isCollisionLastLast
            isCollisionLastLast = isCollisionLast;
            isCollisionLast = isCollision;
            isCollision = false;
        }
    }

    /// <summary>
    /// 重置Bottom的运动轨迹数据
    /// </summary>
    public void ResetBottom()
    {
        // Clears the history so contact from before a reset cannot cause a RoboLeave afterwards.
        isCollisionLast = false;
        isCollision = false;
        isCollisionLastLast = false;
    }
}
