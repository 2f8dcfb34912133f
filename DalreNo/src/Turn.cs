/*
 * Checks a turn at a sign. After start, each new non-bottom hit is judged once and then recorded.
 * A first hit on an entry line while not started starts the task and is kept as inCollision. While
 * ongoing, an exit-line hit other than that entry succeeds and any other new hit fails. When the
 * car leaves, an unstarted or ongoing task is reset; a failure marks the task undone, hides the
 * bottom render, shows the message and takes 3 from the car's score.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 需要避免转弯的标志
/// </summary>
public class Turn : EventBase2 {
    public int defaultScore = 5;
    public override void Collide(CollisionEvent collisionEvent)
    {

        //任务启动后，对消撞新进行判断
        //如果消撞的物体是底层物体，或该物体已被消撞过，返回
        if (start && !collisionEvent.GetType().Equals(typeof(BottomCollision)) && !collidedObjs.Contains(collisionEvent))
        {
            //如果消撞标志置为空且任务未开始，且消撞物体包含在内部线中
            if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted) && inCE.Contains(collisionEvent))
            {
                //任务启动
                inCollision = collisionEvent;
                TaskStartRun();
            }
            else if (eState.Equals(EvenState.Ongoing))
            {
                //如果任务进行，并且消撞物体是外部线的内部，且消撞物体不是置入标志时
                // 该任务成功
                if (outCE.Contains(collisionEvent) && collisionEvent != inCollision)
                {
                    TaskSucess(T("Turn2 success") + score);
                }
                //否则，如果消撞物体不是已置入的物体，失败
                else if (!collidedObjs.Contains(collisionEvent))
                {
                    TaskFiled(T("Turn2 failed") + 3);
                }
            }
            //如果符合以上条件均完不成，则把消撞物体加入消撞物体列表。
            collidedObjs.Add(collisionEvent);
        }
    }

    public override void RoboLeave()
    {
        // 在不同状态进行不同操作
        switch (eState)
        {
            case EvenState.NotStarted:
            case EvenState.Ongoing:
                // Done or undone tasks are left as they are.
                ResetEvent();
                break;
        }
    }

    public override void TaskFiled(string msg)
    {
        eState = EvenState.Undone;
        if (bottomRender)
            bottomRender.enabled = false;

        MsgBox.ShowMsg(msg, 2);

        CarHJ.GetInstance().score -= 3;
    }

    void Start()
    {
        MyStart(defaultScore);
    }
}
