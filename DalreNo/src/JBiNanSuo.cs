/*
 * Runs a check that starts on the robot's first collision and watches every CaiDeng light sensor
 * on the car at once. TaskStartRun gathers the lights and starts one StartRun coroutine per light,
 * and all of them share checkList. The task succeeds once any light has read green for just over
 * 2.9 seconds. It fails when every tracked light has dropped out of green, or when the robot
 * leaves while the task is running. Success plays the trs tweens forward, and ResetEvent rewinds
 * them to zero rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JBiNanSuo : EventBase2
{
    public int defaultScore = 80;
    [SerializeField]
    private TweenRotation[] trs;

    /// <summary>
    /// Holds the lights still in the running. Clearing it makes every StartRun loop exit on its
    /// next pass.
    /// </summary>
    private List<SensorBase> checkList = new List<SensorBase>();
    /// <summary>
    /// Filled on the first run and reused afterwards. Only objects whose exact type is CaiDeng are
    /// collected, not subclasses.
    /// </summary>
    private List<SensorBase> caidengs = new List<SensorBase>();

    private void Start()
    {
        MyStart(defaultScore);
    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        // Only the first contact while NotStarted starts the task. Later contacts are only
        // recorded.
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            TaskStartRun();
        }
        collidedObjs.Add(collisionEvent);
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
        if (caidengs.Count == 0)
        {
            foreach (var item in CarHJ.GetInstance().pSensors.Values)
            {
                if (item.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(item);
                }
            }                
        }
        // If the car has no CaiDeng lights, the task fails at once and no coroutines start.
        if (caidengs.Count == 0)
        {
            TaskFiled(T("No Attitude"));
            return;
        }
        foreach (var item in caidengs)
        {
            StartCoroutine(StartRun(item));
        }
    }

    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
        foreach (var item in trs)
        {
            item.PlayForward();
        }
    }

    public override void RoboLeave()
    {
        // While NotStarted, leaving just resets. While Ongoing, leaving fails the task. Finished
        // states are left unchanged.
        if (start)
        {
            switch (eState)
            {
                case EvenState.NotStarted:
                    ResetEvent();
                    break;
                case EvenState.Ongoing:
                    TaskFiled(T("Outside"));
                    break;
                default:
                    break;
            }
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        // Clearing the list stops any StartRun coroutines that are still looping.
        checkList.Clear();
        foreach (var item in trs)
        {
            item.enabled = false;
            item.ResetToBeginning();
            item.transform.localEulerAngles = Vector3.zero;
        }
    }

    private IEnumerator StartRun(SensorBase caideng)
    {
        // Each coroutine adds its light before its first yield, so all lights are listed at once.
        // A light that never turns green stays listed, which keeps the count above zero.
        checkList.Add(caideng);
        while (caideng.GetData() != (float)CaiDeng.Color.green && eState.Equals(EvenState.Ongoing))
        {
            yield return null;
        }
        // The timer starts on the first green frame and is never restarted. Example: green at 10.0
        // s gives success on the first frame after 12.9 s.
        float lastTime = Time.realtimeSinceStartup;
        if (!eState.Equals(EvenState.Ongoing))
        {
            yield break;
        }
        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng))
        {
            if (caideng.GetData() == (float)CaiDeng.Color.green)
            {
                yield return null;
                if (Time.realtimeSinceStartup - lastTime > 2.9f && eState.Equals(EvenState.Ongoing))
                {
                    TaskSucess(T("task1 succeed") + score);
                    // Clearing ends every coroutine's loop, including the ones for the other
                    // lights.
                    checkList.Clear();
                }
            }
            else
            {
                // Leaving green drops this light for good, because the loop exits and it never
                // waits for green again.
                checkList.Remove(caideng);
                if (checkList.Count == 0 && eState.Equals(EvenState.Ongoing))
                {
                    TaskFiled(T("task1 failed1"));
                }
            }
        }
    }
}
