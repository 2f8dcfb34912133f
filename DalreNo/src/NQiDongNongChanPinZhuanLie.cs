/*
 * Runs a train-launch task. The train's rigidbody is kinematic until the start trigger is touched,
 * and is then released to move under physics. While the task is ongoing, a touch on any trigger
 * under "OutRiverTrigger" fails it. Trigger1 adds defaultScore to the car's score, and Trigger2
 * completes the task. ResetEvent restores the train's Start pose and clears every trigger flag so
 * the task can run again.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;
public class NQiDongNongChanPinZhuanLie : EventBase2
{
    public int defaultScore= 60;
    public Transform Train;
    private Vector3 oriP;
    private Vector3 oriEul;
    private Rigidbody rd;
    public CarCollision TaskStartTrigger;
    public CollisionEvent2 Trigger1;
    public CollisionEvent2 Trigger2;
    private List<CollisionEvent2> OutRiverTrigger;
    void Start()
    {
        MyStart(defaultScore);
        // Every CollisionEvent2 found below the child named "OutRiverTrigger" becomes a fail zone.
        OutRiverTrigger = new List<CollisionEvent2>(GetComponentInChildren<Transform>().Find("OutRiverTrigger").GetComponentsInChildren<CollisionEvent2>());

        // The pose is stored here because ResetEvent snaps the train back to it.
        oriP = Train.position;
        oriEul = Train.eulerAngles;
        rd = Train.GetComponent<Rigidbody>();
        rd.isKinematic = true;
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        if (start)
        {
            if (TaskStartTrigger == collisionEvent)
            {
                TaskStartRun();
                rd.isKinematic = false;
            }
            // The fail-zone test comes first, so a fail hit is never rewarded in the same call.
            // Trigger1 and Trigger2 are judged by their Triggered flag, not by which event
            // arrived. Each pays out only until that trigger itself is added to collidedObjs.
            if (eState.Equals(EvenState.Ongoing) && collisionEvent is CollisionEvent2&& OutRiverTrigger.Contains((CollisionEvent2)collisionEvent))
            {
                TaskFiled(T("NQiDongZhuanLie_filed"));
            }
            else if (!collidedObjs.Contains(Trigger1) && Trigger1.Triggered && eState.Equals(EvenState.Ongoing))
            {
                MsgBox.ShowMsg(T("NQiDongZhuanLie_success1") + defaultScore, 2f);
                CarHJ.GetInstance().score += defaultScore;
            }
            else if (!collidedObjs.Contains(Trigger2) && Trigger2.Triggered && eState.Equals(EvenState.Ongoing))
            {
                TaskSucess(T("NQiDongZhuanLie_success2") + defaultScore);
            }
            // The add comes after the checks, so a trigger's own first report still passes the
            // Contains tests above.
            collidedObjs.Add(collisionEvent);
        }        
    }
    public override void ResetEvent()
    {
        base.ResetEvent();
        collidedObjs.Clear();

        Train.SetPositionAndRotation(oriP, Quaternion.Euler(oriEul));
        rd.isKinematic = true;

        Trigger1.Triggered = false;
        Trigger1.OutTrigger = false;
        Trigger2.Triggered = false;
        Trigger2.OutTrigger = false;
        foreach (var item in OutRiverTrigger)
        {
            item.Triggered = false;
            item.OutTrigger = false;
        }
        TaskStartTrigger.Triggered = false;
        TaskStartTrigger.OutTrigger = false;
    }
}
