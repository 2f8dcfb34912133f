/*
 * Handles a green-light crossing worth 5 by default. Entry through an inCE collider starts it,
 * reaching an outCE collider while ongoing succeeds, and leaving mid-task fails.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 绿灯
/// </summary>
public class ELvDeng : EventBase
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
        else if (eState == EvenState.Ongoing && Enumerable.Contains(outCE, collisionEvent))
        {
            TaskSucess(T("Green ligth success") + score);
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
                TaskFiled(T("Green ligth failed1"));
                break;
        }
    }

    /// <summary>
    /// The base TaskStartRun is not called. This override only marks the task ongoing and switches
    /// on bottomRender, so the ongoing state is what lets the outCE and RoboLeave branches act.
    /// </summary>
    public override void TaskStartRun()
    {
        eState = EvenState.Ongoing;

        this.bottomRender.enabled = true;

    }

}
