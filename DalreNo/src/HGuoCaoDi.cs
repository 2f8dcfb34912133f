/*
 * Runs an entry-to-exit pass task. BottomCollision events are ignored, an inCE hit with nothing
 * recorded yet starts the task, and an outCE hit while ongoing succeeds with defaultScore
 * appended. RoboLeave resets or fails depending on eState.
 */
using System;
using System.Linq;
using UnityEngine;
using XLua;

/// <summary>
/// 过草地
/// </summary>
public class HGuoCaoDi : EventBase2 {

    public int defaultScore = 100;

    private void Start() {
        MyStart( defaultScore );
    }

    public override void Collide(CollisionEvent collisionEvent) {
        if (collisionEvent.GetType().Equals(typeof(BottomCollision))) {
            return;
        }

        if (collidedObjs.Count == 0 && eState.Equals(SignBase.EvenState.NotStarted)) {

            if (inCE.Contains(collisionEvent)) {

                inCollision = collisionEvent;
                TaskStartRun();

            }

        } else if (eState == SignBase.EvenState.Ongoing) {

            if (outCE.Contains(collisionEvent)) {
                TaskSucess(T("hgcd_success") + defaultScore);
            }

        }

        collidedObjs.Add( collisionEvent );
    }


    /// <summary>
    /// States other than NotStarted and Ongoing fall through, so a RoboLeave call after success or
    /// failure changes nothing.
    /// </summary>
    public override void RoboLeave() {
        switch (eState) {
            case SignBase.EvenState.NotStarted:
                ResetEvent();
                break;

            case SignBase.EvenState.Ongoing:
                TaskFiled( T("hgcd_filed") );
                break;
        }
    }
}
