/*
 * Runs a flag-raising task. Once the car has held inside the IsTouchQiGan trigger for 2.9 seconds,
 * the QiZhiMove tween plays. If the task is still running four seconds later, TaskSucess reports
 * success. ResetEvent stops the coroutine, rewinds the tween and clears the trigger state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class HZunYiHuiYi : EventBase2
{
    public int defaultScore = 100;
    public CarCollision IsTouchQiGan;
    public TweenPosition QiZhiMove;
    private WaitForSeconds wait1seconds = new WaitForSeconds(1);
    private bool tasklock;
    #region 生命周期函数
    void Start()
    {
        tasklock = false;
        MyStart(defaultScore);
        QiZhiMove.enabled = false;
        QiZhiMove.ResetToBeginning();
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        // Once IsTouchQiGan itself is recorded, no further run starts until ResetEvent clears
        // collidedObjs.
        if (!collidedObjs.Contains(IsTouchQiGan) && IsTouchQiGan.Triggered&&start)
            StartCoroutine("TaskFollow");
        collidedObjs.Add(collisionEvent);
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
    }

    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }

    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        StopAllCoroutines();
        collidedObjs.Clear();
        IsTouchQiGan.Triggered = false;
        IsTouchQiGan.OutTrigger = false;
        QiZhiMove.enabled = false;
        QiZhiMove.ResetToBeginning();
        tasklock = false;
    }
    #endregion
    IEnumerator TaskFollow()
    {
        // Firstime 1.0 and Lastime 3.9 give 2.9, which ends the wait. If the car leaves early,
        // Lastime stops advancing, so the loop keeps waiting.
        while (IsTouchQiGan.Lastime - IsTouchQiGan.Firstime < 2.9 && start)
        {
            yield return null;
        }
        QiZhiMove.enabled = true;
        QiZhiMove.PlayForward();
        yield return wait1seconds;
        if (!start)
        {
            QiZhiMove.enabled = false;
            QiZhiMove.ResetToBeginning();
            yield break;
        }
        tasklock = true;
        // Counting the first wait, success comes four seconds after the tween starts. After each
        // second, a stopped task rewinds the tween and quits.
        for (int i = 0; i < 3; i++)
        {
            yield return wait1seconds;
            if (!start)
            {
                QiZhiMove.enabled = false;
                QiZhiMove.ResetToBeginning();
                yield break;
            }
        }
        if (!tasklock) yield break;
        TaskSucess(T("hzyhy_succees")+defaultScore);
        yield return null;
    }
}
