/*
 * Scores a yellow line task that starts on entry through an entry trigger and succeeds on leaving
 * through a different trigger. Touching obj, or leaving the area while Ongoing, fails it. With
 * defaultScore at -3, the score is appended to the failure messages and not to the success one.
 */
using System.Linq;
using UnityEngine;

public class EHuangxian : EventBase {
    public int defaultScore = -3;

    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collisionEvent.GetType().Equals(typeof(BottomCollision)))
            return;

        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted) && inCE.Contains(collisionEvent))
        {
            inCollision = collisionEvent;
            TaskStartRun();
        }
        else if (eState == EvenState.Ongoing)
        {
            if (collisionEvent.Equals(obj))
            {
                TaskFiled(T("yellow line failed1") + score);
            }
            else if (outCE.Contains(collisionEvent) && inCollision != collisionEvent)
            {
                TaskSucess(T("yellow line success"));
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
                TaskFiled(T("yellow line failed2") + score);
                break;
            default:
                break;
        }
    }

    void Start() {
        MyStart(defaultScore);
    }
}
