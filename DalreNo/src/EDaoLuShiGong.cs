/*
 * Scores a stop-and-wait task. Collide starts it on entry through an entry trigger, and Update
 * checks every motor and records the time when all of them read zero. After that stop, any motor
 * moving within 2.8 seconds fails the task. An exit through a different trigger succeeds only if a
 * stop was recorded, because ResetEvent leaves stopTime at float.MaxValue until one is.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EDaoLuShiGong : EventBase {
    private float stopTime = 0;
    private bool canNotMove = false;
    public int defaultScore = 10;

    public override void Collide(CollisionEvent collisionEvent) {
        if (collisionEvent.GetType ().Equals (typeof(BottomCollision)))
            return;
        
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted) && inCE.Contains (collisionEvent)) {
            inCollision = collisionEvent;
            TaskStartRun ();
        } else if (eState == EvenState.Ongoing) {
            if (collisionEvent.Equals (obj)) {
                TaskFiled (T("Construction failed1"));
            } else if (outCE.Contains (collisionEvent) && inCollision != collisionEvent) {
                // While stopTime is still float.MaxValue the difference is negative, so exiting
                // without ever stopping fails.
                if (Time.realtimeSinceStartup - stopTime < 0) {
                    TaskFiled (T("Construction failed2"));
                } else {
                    TaskSucess (T("Construction success") + score);
                }
            }
        }

        collidedObjs.Add (collisionEvent);
    }

    public override void RoboLeave() {   
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("Construction failed3"));
                break;
            default:
                break;
        }
    }

    public override void TaskSucess(string sucessMsg) {
        base.TaskSucess (sucessMsg);
        gameObject.SetActive (false);
    }

    public override void ResetEvent() {
        base.ResetEvent ();
        stopTime = float.MaxValue;
        canNotMove = false;
    }

    void Start () {
        MyStart (defaultScore);
    }

    void Update () {
        if (start && eState == EvenState.Ongoing) {
            List<Motor> modors = CarHJ.GetInstance ().motors.Values.ToList ();
            int useNum = 0;
            // useNum counts the motors reading zero before the first nonzero one, so it equals the
            // motor count only when all motors are still; an empty motor list also counts as
            // stopped.
            for (int i = 0; i < modors.Count; i++) {
                if (modors [i].GetData () != 0) {
                    // Example: with a stop recorded at 10.0 s, a motor moving at 12.0 s fails the
                    // task and one moving at 13.0 s does not; canNotMove stays true until
                    // ResetEvent, so later movement is free.
                    if (canNotMove && Time.realtimeSinceStartup - stopTime < 2.8f) {
                        TaskFiled (T("Construction failed2"));
                    }

                    break;
                }

                useNum++;
            }

            if (useNum == modors.Count && !canNotMove) {
                canNotMove = true;
                stopTime = Time.realtimeSinceStartup;
            }
        }
    }
}
