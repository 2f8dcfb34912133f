/*
 * Handles a school zone worth 5 by default. Entry through an inCE collider starts it, and reaching
 * an outCE collider other than the entry one succeeds. While the task is ongoing, Update fails it
 * as soon as any motor's reading exceeds 30 in either direction. Leaving mid-task also fails it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 穿越学校路段
/// </summary>
public class EXueXiaoLuDuan : EventBase
{
    public int defaultScore = 5;
    private void Start()
    {
        MyStart(defaultScore);
    }


    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collisionEvent.GetType().Equals(typeof(BottomCollision)))
        {
            return;
        }
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            
            if (Enumerable.Contains(inCE, collisionEvent))
            {
                inCollision = collisionEvent;
                TaskStartRun();
            }
        }
        else if (eState == EvenState.Ongoing && Enumerable.Contains(outCE, collisionEvent) && inCollision != collisionEvent)
        {
            TaskSucess(T("School success") + score);
        }
        collidedObjs.Add(collisionEvent);
    }

    public override void RoboLeave()
    {
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("School failed1"));
                break;
        }
    }

    void Update()
    {
        if (start && eState == EvenState.Ongoing)
        {
            foreach(Motor m in CarHJ.GetInstance().motors.Values)
            {
                // Example: a reading of -31 or 31 fails, while exactly 30 passes because the test
                // is strictly greater.
                if (Mathf.Abs(m.GetData()) > 30)
                {
                    TaskFiled(T("School failed2"));
                    break;
                }
            }
        }
    }
}
