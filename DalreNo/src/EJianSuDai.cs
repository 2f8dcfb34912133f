/*
 * Scores a speed bump task. Entry through an entry trigger starts it, leaving through a different
 * trigger succeeds, and leaving the area while Ongoing fails. Update fails the task as soon as any
 * motor runs too fast.
 */
using System.Linq;
using UnityEngine;

public class EJianSuDai : EventBase {
    public int defaultScore = 5;

    public override void Collide(CollisionEvent collisionEvent) {
        if (collisionEvent.GetType ().Equals (typeof(BottomCollision)))
            return;
        
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted) && inCE.Contains (collisionEvent)) {
            inCollision = collisionEvent;
            TaskStartRun ();
        } else if (eState == EvenState.Ongoing && outCE.Contains (collisionEvent) && inCollision != collisionEvent) {
            TaskSucess (T("speed bump success") + score);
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
                TaskFiled(T("speed bump failed1"));
                break;
            default:
                break;
        }
    }
		
    void Start () {
        MyStart (defaultScore);
    }

    void Update () {
        if (start && eState == EvenState.Ongoing) {
            foreach (Motor modor in CarHJ.GetInstance().motors.Values) {
                // The limit is on magnitude, so -31 fails just as 31 does, while a reading of
                // exactly 30 passes; the break stops the scan after the first failure.
                if (Mathf.Abs (modor.GetData ()) > 30) {
                    TaskFiled (T("speed bump failed2"));
                    break;
                }
            }
        }
    }
}
