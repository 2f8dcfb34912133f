/*
 * Herds the cow. The cow stays kinematic until the start trigger fires, then physics can move it.
 * The event succeeds when the success trigger is hit while it is ongoing. Reset restores the cow's
 * pose and clears both triggers.
 */
using System;
using UnityEngine;

public class NFangMuGuanLi : EventBase2
{
    int defaultscore = 120;//此任务的默认分数。
    public GameObject cow; //场景中的物体，牛。
    Vector3 oriEul; //牛的初始旋转。
    Vector3 oriP; //牛的初始位置。
    Rigidbody rd;

    public CollisionEvent2 TaskSuccessTrigger; //物体碰撞任务完成触发器。
    public CarCollision TaskStartTrigger; // 物体碰撞任务开始触发器。

    // Start is called before the first frame update
    void Start()
    {
        oriEul = cow.transform.localEulerAngles;
        oriP = cow.transform.position;
        rd = cow.transform.GetComponent<Rigidbody>();
        rd.isKinematic = true;
        MyStart(defaultscore);

    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        // Each trigger acts only on its first contact and only in its matching state, so success
        // cannot fire before the start.
        if (!collidedObjs.Contains(collisionEvent) && eState.Equals(EvenState.NotStarted) && collisionEvent.Equals(TaskStartTrigger))
        {
            TaskStartRun();
        }
        else if (!collidedObjs.Contains(collisionEvent) && eState.Equals(EvenState.Ongoing) && collisionEvent.Equals(TaskSuccessTrigger))
        {
            TaskSucess(T("Nfmgl_success") + defaultscore);
        }
        collidedObjs.Add(collisionEvent);
    }


    public override void TaskStartRun()
    {
        base.TaskStartRun();
        rd.isKinematic = false;
    }


    public override void ResetEvent()
    {
        base.ResetEvent();
        // Making the cow kinematic again keeps it in place until the next start.
        rd.isKinematic = true;
        cow.transform.SetPositionAndRotation(oriP, Quaternion.Euler(oriEul));
        collidedObjs.Clear();
        TaskSuccessTrigger.Triggered = false;
        TaskSuccessTrigger.OutTrigger = false;
        TaskStartTrigger.Triggered = false;
        TaskStartTrigger.OutTrigger = false;
    }
}
