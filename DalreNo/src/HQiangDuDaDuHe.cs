/*
 * Runs a Boat crossing. The Boat stays kinematic until its TaskStartTrigger collides; then physics
 * takes over and the task starts. While ongoing, touching any OutRiverTrigger fails the task,
 * Trigger1 grants defaultScore as an intermediate reward without ending it, and Trigger2 ends it
 * in success. ResetEvent puts the Boat back to its recorded pose and clears every trigger flag so
 * the run can repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;

/// <summary>
/// 强渡大渡河
/// </summary>
public class HQiangDuDaDuHe : EventBase2 {
    
    public Transform Boat;
    private Vector3 oriP;
    private Vector3 oriEul;
    private Rigidbody rd;

    private CarCollision TaskStartTrigger;

    private CollisionEvent2 Trigger1;
    private CollisionEvent2 Trigger2;
    private List<CollisionEvent2> OutRiverTrigger;//船离河
    public int defaultScore = 50;



    void Start() {
        MyStart( defaultScore );

        // transform.GetComponentInChildren<Transform>() returns this object's own Transform,
        // because the search includes the object itself. The child names River, Trigger1,
        // Trigger2, OutRiverTrigger and TaskStartTrigger must match the hierarchy, or Find returns
        // null and the chained call throws.
        Trigger1 = transform.GetComponentInChildren<Transform>().Find( "River" ).GetComponentInChildren<Transform>().Find( "Trigger1" ).GetComponent<CollisionEvent2>();
        Trigger2 = transform.GetComponentInChildren<Transform>().Find( "River" ).GetComponentInChildren<Transform>().Find( "Trigger2" ).GetComponent<CollisionEvent2>();
        OutRiverTrigger = new List<CollisionEvent2>( transform.GetComponentInChildren<Transform>().Find( "OutRiverTrigger" ).GetComponentsInChildren<CollisionEvent2>() );
        TaskStartTrigger = Boat.GetComponentInChildren<Transform>().Find( "TaskStartTrigger" ).GetComponent<CarCollision>();
        // The local pose is captured here so ResetEvent can restore it.
        oriP = Boat.localPosition;
        oriEul = Boat.localEulerAngles;
        rd = Boat.GetComponent<Rigidbody>();
        rd.isKinematic = true;
    }

    public override void Collide(CollisionEvent collisionEvent) {
        if (start) {
            if (TaskStartTrigger == collisionEvent) {
                TaskStartRun();
                rd.isKinematic = false;
            }


            // The else-if order gives an OutRiverTrigger hit priority over the checkpoints in the
            // same call. The Contains guards compare against collidedObjs, which grows only after
            // these checks.
            if (eState.Equals(SignBase.EvenState.Ongoing) && collisionEvent is CollisionEvent2 && OutRiverTrigger.Contains(collisionEvent as CollisionEvent2)) {
                TaskFiled(T("hqdddh_filed"));
            } else if (!collidedObjs.Contains( Trigger1 ) && Trigger1.Triggered && eState.Equals((SignBase.EvenState.Ongoing))) {
                MsgBox.ShowMsg(T("hqdddh_success1") + defaultScore, 2f);
                // Score is added directly here instead of through TaskSucess, so the task keeps
                // running toward Trigger2.
                CarHJ.GetInstance().score += defaultScore;
            } else if (!collidedObjs.Contains( Trigger2 ) && Trigger2.Triggered && eState.Equals((SignBase.EvenState.Ongoing))) {
                TaskSucess(T("hqdddh_success2") + defaultScore);
            }

            collidedObjs.Add( collisionEvent );
        }
    }

    public override void TaskStartRun() {
        base.TaskStartRun();
    }


    public override void TaskSucess(string sucessMsg) {
        base.TaskSucess( sucessMsg );

    }

    public override void TaskFiled(string filedMsg) {
        base.TaskFiled( filedMsg );
        
    }

    public override void ResetEvent() {
        base.ResetEvent();
        collidedObjs.Clear();
        Boat.localPosition = oriP;
        Boat.localEulerAngles = oriEul;
        rd.isKinematic = true;
        Trigger1.Triggered = false;
        Trigger1.OutTrigger = false;
        Trigger2.Triggered = false;
        Trigger2.OutTrigger = false;
        foreach (var item in OutRiverTrigger) {
            item.Triggered = false;
            item.OutTrigger = false;
        }
        TaskStartTrigger.Triggered = false;
        TaskStartTrigger.OutTrigger = false;
    }

}
