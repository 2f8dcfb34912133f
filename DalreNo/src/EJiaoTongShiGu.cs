/*
 * Scores a traffic-accident stop. The robot enters through an inCE collider to start the task,
 * then Update polls every motor each frame. Once all motors read zero it records the stop time,
 * and while stopped it polls every CaiDeng sensor. The lights count as seen only when a single
 * light has read red in one frame and blue in another. When a motor moves again, the task succeeds
 * if at least 2.9 seconds have passed and the lights were seen, and fails otherwise; leaving
 * mid-task also fails it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  交通事故
/// </summary>
public class EJiaoTongShiGu : EventBase
{
    /// <summary>
    /// Before this is set, a moving motor just ends the frame's scan; after it is set, a moving
    /// motor ends the task.
    /// </summary>
    private bool canNotMove = false;
    /// <summary>
    /// The two light flags are always set together, when a single light sits in both the red and
    /// blue lists.
    /// </summary>
    private bool redLight = false;
    private bool blueLight = false;
    /// <summary>
    /// Lights seen showing red or blue while stopped; each light is added to a list at most once.
    /// </summary>
    private List<SensorBase> red = new List<SensorBase>();
    private List<SensorBase> blue = new List<SensorBase>();
    /// <summary>
    /// CaiDeng sensors cached from pSensors on the first scan, so later frames skip the search.
    /// </summary>
    private List<SensorBase> caidengs = new List<SensorBase>();

    /// <summary>
    /// Real time in seconds when the stop began; a restarting motor is compared against it using
    /// the 2.9-second threshold.
    /// </summary>
    private float stopTime = 0;
    public int defaultScore = 10;

    private void Start()
    {
        MyStart(defaultScore);

    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        // Bottom collisions are dropped before being recorded, so they neither start the task nor
        // fill collidedObjs.
        if (collisionEvent.GetType().Equals(typeof(BottomCollision)))
        {
            return;
        }
        // Only the first recorded collision can start the task. A first collision outside inCE
        // still goes into the list, so while it stays there no later collision can start it.
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            if (Enumerable.Contains(inCE, collisionEvent))
            {
                inCollision = collisionEvent;
                TaskStartRun();
            }
        }
        collidedObjs.Add(collisionEvent);
    }

    public override void RoboLeave()
    {
        // Leaving before the start resets the event, leaving while ongoing fails it, and any other
        // state is left alone.
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("Traffic failed1"));
                break;
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();

        canNotMove = false;
        redLight = false;
        blueLight = false;
        // float.MaxValue keeps any elapsed-time check negative until a real stop is recorded.
        this.stopTime = float.MaxValue;

        this.red.Clear();
        this.blue.Clear();


    }
    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);


        // Deactivating the object stops Unity from calling Update, so no later frame reports a
        // result.
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        if (start && eState == EvenState.Ongoing)
        {
            // The motor list is rebuilt each frame. With no motors, count and motors.Count are
            // both zero, so the stop is recorded at once.
            List<Motor> motors = Enumerable.ToList(CarHJ.GetInstance().motors.Values);
            int count = 0;
            for (int i = 0; i < motors.Count; i++)
            {
                if (motors[i].GetData() != 0)
                {
                    if (!canNotMove)
                    {
                        break;
                    }
                    else
                    {
                        // Example: the robot stops at 10.0 s, a light reads red then blue, and a
                        // motor restarts at 13.0 s. That gives 3.0 ≥ 2.9 with both flags set, so
                        // the task succeeds. A restart at 12.0 s instead gives failed1.
                        if (Time.realtimeSinceStartup - stopTime >= 2.9 && redLight && blueLight)
                        {
                            TaskSucess(T("Traffic success") + score);
                            break;
                        }
                        else
                        {
                            // failed2 means the lights were never confirmed; failed1 means they
                            // were, but the restart came too early.
                            if (!redLight || !blueLight)
                            {
                                TaskFiled(T("Traffic failed2"));
                            }
                            else
                            {
                                TaskFiled(T("Traffic failed1"));
                            }
                            break;
                        }
                    }
                }
                else
                {
                    count++;
                    if (canNotMove)
                    { 
                        // The light scan runs once per stopped motor in each frame until both
                        // flags are set.
                        if (!redLight || !blueLight)
                        {
                            // The first scan fills caidengs from pSensors; later scans read only
                            // the cached list.
                            if (this.caidengs.Count == 0)
                            {
                                foreach (SensorBase sensorBase in CarHJ.GetInstance().pSensors.Values)
                                {
                                    if (sensorBase.GetType().Equals(typeof(CaiDeng)))
                                    {
                                        caidengs.Add(sensorBase);

                                        // Only red and blue readings are recorded; any other value
                                        // is skipped.
                                        if (sensorBase.GetData() == (float)CaiDeng.Color.red)
                                        {
                                            if (!red.Contains(sensorBase))
                                            {
                                                red.Add(sensorBase);
                                            }
                                            // A light already in blue that now reads red has shown
                                            // both colours, so the sequence counts as complete.
                                            if (blue.Contains(sensorBase))
                                            {
                                                redLight = true;
                                                blueLight = true;
                                            }
                                        }
                                        else if (sensorBase.GetData() == (float)CaiDeng.Color.blue)
                                        {
                                            if (!blue.Contains(sensorBase))
                                            {
                                                blue.Add(sensorBase);
                                            }
                                            if (red.Contains(sensorBase))
                                            {
                                                redLight = true;
                                                blueLight = true;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (SensorBase caideng in this.caidengs)
                                {
                                    // Same red/blue bookkeeping as the first scan, applied to the
                                    // cached lights.
                                    if (caideng.GetData() == (float)CaiDeng.Color.red)
                                    {
                                        if (!red.Contains(caideng))
                                        {
                                            red.Add(caideng);
                                        }
                                        if (blue.Contains(caideng))
                                        {
                                            redLight = true;
                                            blueLight = true;
                                        }
                                    }
                                    else if (caideng.GetData() == (float)CaiDeng.Color.blue)
                                    {
                                        if (!blue.Contains(caideng))
                                        {
                                            blue.Add(caideng);
                                        }
                                        if (red.Contains(caideng))
                                        {
                                            redLight = true;
                                            blueLight = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The stop is recorded only in a frame where every motor counted as zero, and only
            // once until ResetEvent clears canNotMove.
            if (count == motors.Count && !canNotMove)
            {
                this.canNotMove = true;
                this.stopTime = Time.realtimeSinceStartup;
            }
        }

    }
}
