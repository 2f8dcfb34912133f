/*
 * Scores an emergency stop. Entering through an inCE collider starts the task, and exiting through
 * a different outCE collider fails it. Update treats the robot as stopped once every motor reads
 * zero while obj.Triggered is true. After 2.9 seconds of standstill the task succeeds; any motor
 * moving after the stop fails it, as does leaving mid-task.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  紧急避险
/// </summary>
public class EJinJiBiXian : EventBase
{
    private float stopTime = 0;
    private bool canNotMove = false;
    public int defaultScore = 10;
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
        else if (inCollision != null && Enumerable.Contains(outCE, collisionEvent) && inCollision != collisionEvent)
        {
            TaskFiled(T("Avoid danger failed1"));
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
                TaskFiled(T("Avoid danger failed2"));
                break;
        }
    }
    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);

        this.gameObject.SetActive(false);
    }
    private void Start()
    {
        MyStart(defaultScore);
    }


    public override void ResetEvent()
    {
        base.ResetEvent();
        // float.MaxValue keeps the elapsed time below 2.9 until a stop is recorded.
        this.stopTime = float.MaxValue;
        this.canNotMove = false;

    }
    void Update()
    {
        if (start && eState == EvenState.Ongoing)
        {
            // The timer is checked before the motors. Example: a stop at 5.0 s checked at 7.9 s
            // gives 2.9, so the task succeeds.
            if (Time.realtimeSinceStartup - stopTime >= 2.9)
            {
                TaskSucess(T("Avoid danger success") + score);
            }
            List<Motor> motors = Enumerable.ToList(CarHJ.GetInstance().motors.Values);
            int count = 0;
            for (int i = 0; i < motors.Count; i++)
            {
                if (motors[i].GetData() != 0 )
                {
                    if (!canNotMove)
                    {
                        break;
                    }
                    else
                    {
                        // Any motor turning after the stop ends the task, however small the
                        // reading.
                        TaskFiled(T("Avoid danger failed3"));
                        break;
                    }
                }
                else
                {
                    count++;
                }
            }
            // A standstill counts only while obj.Triggered is true; stopping without it starts no
            // timer.
            if (count == motors.Count && !canNotMove && obj.Triggered)
            {
                this.canNotMove = true;
                this.stopTime = Time.realtimeSinceStartup;
            }
        }
    }

}
