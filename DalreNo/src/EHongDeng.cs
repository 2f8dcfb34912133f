/*
 * Runs a red light task. Collide only starts it, and Update then requires every motor to stay at
 * zero for 1.9 seconds, after which TaskSucess switches the light objects from red to green.
 * Moving within that time, or leaving while Ongoing, fails the task. stopTime and canNotMove
 * record the first full stop, and ResetEvent clears both and shows red again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EHongDeng : EventBase {
    [SerializeField]
    private GameObject lvDeng = null;

    [SerializeField]
    private GameObject hongdeng = null;
    public int defaultScore = 5;

    private float stopTime = 0;
    private bool canNotMove = false;

    private void Start () {
        MyStart (defaultScore);
    }

    public override void ResetEvent() {
        base.ResetEvent ();
        stopTime = float.MaxValue;
        lvDeng.SetActive (false);
        hongdeng.SetActive (true);
        canNotMove = false;
    }

    void Update () {
        if (start && eState == EvenState.Ongoing) {
            // Example: a full stop recorded at 5.0 s gives success on the first frame at or after
            // 6.9 s; this check runs before the motor scan in the same frame.
            if (canNotMove && Time.realtimeSinceStartup - stopTime >= 1.9f) {
                TaskSucess (T("red success") + score);
            }

            List<Motor> modors = CarHJ.GetInstance ().motors.Values.ToList ();
            int useNum = 0;
            for (int i = 0; i < modors.Count; i++) {
                if (modors [i].GetData () != 0) {
                    if (canNotMove && Time.realtimeSinceStartup - stopTime < 1.9f) {
                        TaskFiled (T("red failed"));
                    }

                    break;
                }

                useNum++;
            }

            // Only the first full stop sets stopTime; with no motors, useNum and the count are
            // both zero, which also counts as a stop.
            if (useNum == modors.Count && !canNotMove) {
                canNotMove = true;
                stopTime = Time.realtimeSinceStartup;
            }
        }
    }

    public override void TaskSucess(string sucessMsg) {
        base.TaskSucess (sucessMsg);
        lvDeng.SetActive (true);
        hongdeng.SetActive (false);
    }

    /// <summary>
    /// Replaces the base start step: it sets Ongoing and enables bottomRender without calling
    /// base.TaskStartRun.
    /// </summary>
    public override void TaskStartRun() {
        eState = EvenState.Ongoing;
        bottomRender.enabled = true;
    }

    public override void RoboLeave() {
        switch (eState) {
            case EvenState.NotStarted:
                ResetEvent ();
                break;
            case EvenState.Ongoing:
                TaskFiled (T("red failed"));
                break;
            default:
                break;
        }
    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collisionEvent.GetType().Equals(typeof(BottomCollision)))
            return;

        // Only the NotStarted case does anything, and exit triggers are never checked, so success
        // comes only from Update and failure from Update or RoboLeave.
        switch (eState)
        {
            case EvenState.NotStarted:
                if (collidedObjs.Count == 0 && inCE.Contains(collisionEvent))
                {
                    inCollision = collisionEvent;
                    TaskStartRun();
                }
                break;
            default:
                break;
        }

        collidedObjs.Add(collisionEvent);
    }
}
