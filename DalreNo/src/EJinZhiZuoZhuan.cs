/*
 * Handles a no-left-turn sign with a default score of -3. An inCE collision starts the task, and
 * an outCE collision while ongoing succeeds. Leaving mid-task fails, with the score appended to
 * the message. Bottom collisions never count, and the rest are stored in collidedObjs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 禁止左转
/// </summary>
public class EJinZhiZuoZhuan : EventBase
{
    public int defaultScore = -3;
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
            TaskSucess(T("No turn left success"));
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
                TaskFiled(T("No turn left failed") + score);
                break;
        }
    }
}
