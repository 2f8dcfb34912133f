/*
 * Handles an obstacle worth 10 by default. Entry through an inCE collider starts it. While
 * ongoing, touching obj fails the task, and reaching an outCE collider other than the entry one
 * succeeds. Leaving mid-task also fails.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 障碍物
/// </summary>
public class EZhangAiWu : EventBase
{
    public int defaultScore = 10;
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
        else if (eState == EvenState.Ongoing)
        {
            // obj is checked before the exit test, so touching it fails the task even if it is
            // also an exit collider.
            if (collisionEvent.Equals(obj))
            {
                TaskFiled(T("Obstacle filed"));
            }            
            else if (Enumerable.Contains(outCE, collisionEvent) && inCollision != collisionEvent)
            {
                TaskSucess(T("Obstacle success") + score);
            }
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
                TaskFiled(T("Obstacle failed2"));
                break;
        }
    }
}
