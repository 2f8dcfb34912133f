/*
 * Judges a pass through a sign. Once start is set, Collide records each non-bottom hit in order
 * and keeps the latest in last. Other calls (bottom hits, or any hit before start) check whether
 * the car is within the 3x3 area around taskCube while not started. If so, TaskStartRun needs the
 * first recorded hit to be an entry line. On RoboLeave, an ongoing run succeeds only if at least
 * two hits were recorded, the first on an entry line and the last on an exit line.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 标志在穿越之前需要转弯的标志
/// </summary>
public class Track : EventBase2
{
    public int defaultScore = 8;
    private CollisionEvent last = null;
    public override void Collide(CollisionEvent collisionEvent)
    {
        //仅在开始后的状态中运作。最后将消撞标志添加到消撞标志列表中
        if (start && !collisionEvent.GetType().Equals(typeof(BottomCollision)))
        {
            last = collisionEvent;
            collidedObjs.Add(collisionEvent);
        }
        else //在此状态下，对其进行判断，如果小车处于标志内部
        {
            if (eState.Equals(EvenState.NotStarted) && isInCube())
            {
                TaskStartRun();
            }
        }
    }

    public override void RoboLeave()
    {
        //根据不同状态进行不同的判断逻辑
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                // E.g. an entry-line hit then an exit-line hit gives two records with the first in
                // inCE and the last in outCE, so the run succeeds with the score added to the
                // message.
                if (collidedObjs.Count > 1
                        && inCE.Contains(collidedObjs.First()) && outCE.Contains(last)
                        && last == collidedObjs.Last())
                {
                    TaskSucess(T("Through block success") + score);
                }
                else
                {
                    TaskFiled(T("Through block failed"));
                }
                break;
        }
    }

    public override void TaskStartRun()
    {
        //任务启动后，进行状态切换
        if (collidedObjs.Count > 0 && inCE.Contains(collidedObjs.First()))
        {
            eState = EvenState.Ongoing;
            if (bottomRender)
                bottomRender.enabled = true;
        }
        else
        {
            TaskFiled(T("Through block failed"));
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        // Clearing last along with the base state keeps a hit from a past run out of the next exit
        // check.
        last = null;
    }

    private bool isInCube()
    {
        if (CarHJ.GetInstance())
        {
            var carPosi = CarHJ.GetInstance().transform.position;
            var taskPos = taskCube.transform.position;

            // Half-width 1.5 on x and z; height is ignored.
            if (Mathf.Abs(carPosi.x - taskPos.x) < 1.5f &&
                Mathf.Abs(carPosi.z - taskPos.z) < 1.5f)
            {
                return true;
            }
        }

        return false;
    }

    void Start()
    {
        MyStart(defaultScore);
    }
}
