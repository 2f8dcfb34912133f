/*
 * Handles a no-straight sign with a default score of -3. An inCE collision starts the task, and an
 * outCE collision while it is ongoing succeeds. Leaving mid-task fails, with the score appended to
 * the message. Bottom collisions are skipped, and all others are added to collidedObjs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 禁止直行
/// </summary>
public class EJinZhiZhiXing : EventBase
{
    public int defaultScore = -3;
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
            TaskSucess(T("No straight success"));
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
                // The score is appended only to this failure message.
                TaskFiled(T("No straight failed") + score);
                break;
        }
    }
    private void Start()
    {
        MyStart(defaultScore);
    }


}
