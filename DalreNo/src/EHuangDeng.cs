/*
 * Runs an amber-light zone event. The first entry collision since reset starts it, and Update then
 * checks every motor reading each frame while it runs. An exit collision ends it in success, while
 * leaving the zone or a motor reading over the limit ends it in failure.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Amber light: reaching an exit passes, but any motor reading above 30 in either direction while
/// inside fails.
/// </summary>
public class EHuangDeng : EventBase {
    public int defaultScore = 5;

    public override void Collide(CollisionEvent collisionEvent) {
        if (collisionEvent.GetType ().Equals (typeof(BottomCollision)))
            return;
        
        // Bottom collisions were skipped above. Any outCE member then passes, with no check
        // against inCollision.
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted) && inCE.Contains (collisionEvent)) { 
            inCollision = collisionEvent;
            TaskStartRun ();
        } else if (eState == EvenState.Ongoing && outCE.Contains (collisionEvent)) {
            TaskSucess (T("yellow success") + score);
        }

        collidedObjs.Add (collisionEvent);
    }

    /// <summary>
    /// Leaving before the start resets the event. Leaving while it runs fails it, and after an
    /// outcome nothing happens.
    /// </summary>
    public override void RoboLeave() {   
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("yellow failed1"));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces the base start without calling it, only setting Ongoing and enabling bottomRender.
    /// </summary>
    public override void TaskStartRun() {
        eState = EvenState.Ongoing;
        bottomRender.enabled = true;
    }
		
    void Start () {
        MyStart (defaultScore);
    }

    void Update () {
        if (start && eState == EvenState.Ongoing) {
            // The break stops a second failure call in the same frame.
            foreach (Motor modor in CarHJ.GetInstance().motors.Values) {
                // Strictly greater: a reading of 30 or -30 is allowed, 31 or -31 fails.
                if (Mathf.Abs (modor.GetData ()) > 30) {
                    TaskFiled (T("yellow failed2"));
                    break;
                }
            }
        }
    }
}
