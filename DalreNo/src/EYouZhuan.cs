/*
 * Handles a right turn worth 5 by default. Entering through an inCE collider starts the task, and
 * an outCE collision while ongoing succeeds with the score in the message. Leaving mid-task fails.
 * Bottom collisions are ignored, and every other collision is stored in collidedObjs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 右转
/// </summary>
public class EYouZhuan : EventBase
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
            TaskSucess(T("Turn right success") + score);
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
                TaskFiled(T("Turn right failed"));
                break;
        }
    }
}
