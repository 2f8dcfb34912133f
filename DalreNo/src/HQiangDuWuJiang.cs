/*
 * Runs the ShiKuai task. Once IsRockInRiver reports Triggered, the task starts, Update releases
 * the ShiKuai rigidbody, and the TaskStart coroutine watches the CarHJ motors. Every motor must
 * then stay at zero. After about 2.9 seconds of stillness, TaskCheck succeeds if IsRockInRiver has
 * not raised OutTrigger, while moving again before that fails the task. SuccessEvent hides
 * Barriers and ShiKuai, stops the RiverwaveMove flow and shows Road, and ResetEvent undoes all of
 * this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;

/// <summary>
/// 强渡乌江
/// </summary>
public class HQiangDuWuJiang : EventBase2 {

    public int defaultScore = 100;

    public CollisionEvent2 IsRockInRiver;

    private Transform ShiKuai;
    private Rigidbody ShiKuaird;
    private Vector3 oriEul;
    private Vector3 oriP;

    float stopTime;
    private bool canNotMove;
    private bool lastCanNotMove;
    
    private void Start() {
        MyStart( defaultScore );
        ShiKuai = GetComponentInChildren<Transform>().Find( "ShiKuai" );
        ShiKuaird = ShiKuai.GetComponent<Rigidbody>();
        oriEul = ShiKuai.localEulerAngles;
        oriP = ShiKuai.localPosition;
        ShiKuaird.isKinematic = true;
        GetComponentInChildren<RiverwaveMove>().isFlow = true;
        // float.MaxValue keeps the elapsed-time test in TaskStart negative until a stop is
        // actually recorded.
        stopTime = float.MaxValue;
        canNotMove = false;
        lastCanNotMove = false;
    }

    public override void Collide(CollisionEvent collisionEvent) {

        if (!collidedObjs.Contains( IsRockInRiver ) && IsRockInRiver.Triggered) {
            TaskStartRun();
            // The coroutine is started by name, so renaming TaskStart breaks this without a
            // compile error.
            StartCoroutine( "TaskStart" );
        }


        collidedObjs.Add( collisionEvent );

    }

    public void Update() {
        // Acts only once per run, because it sets isKinematic to false; only ResetEvent sets it
        // back to true.
        if (start && ShiKuaird.isKinematic) {
            ShiKuaird.isKinematic = false;
            GetComponentInChildren<RiverwaveMove>().isFlow = true;
        }
    }

    IEnumerator TaskStart() {
        var list = CarHJ.GetInstance().motors.Values.ToList();
        // canNotMove becomes true only when every motor's GetData is zero. With an empty motor
        // list it stays false and the loop just waits.
        while(eState == SignBase.EvenState.Ongoing) {
            for (int i = 0; i < list.Count; i++) {
                if (list[i].GetData() != 0) {
                    canNotMove = false;
                    break;
                } if (i == (list.Count - 1)) {
                    canNotMove = true;
                }
            }


            // Example: stillness first seen at 10.0 sets stopTime, and at 12.95 the difference of
            // 2.95 exceeds 2.9, so TaskCheck runs. This test comes before the transition test, so
            // it wins once the time has passed.
            if (Time.realtimeSinceStartup - stopTime > 2.9f) {
                StartCoroutine( "TaskCheck" );
                yield break;
            } else if (lastCanNotMove != canNotMove) {
                if (!canNotMove) {
                    TaskFiled( T("hqdwj_wait_time_less") );
                    yield break;
                } else {
                    stopTime = Time.realtimeSinceStartup;
                }
            }

            lastCanNotMove = canNotMove;

            yield return null;
        }
    }


    IEnumerator TaskCheck() {
        if (!IsRockInRiver.OutTrigger) {
            SuccessEvent();
            TaskSucess( T("hqdwj_succees") + defaultScore );
        } else {
            TaskFiled( T("hqdwj_filed") );
        }

        yield return null;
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
        IsRockInRiver.Triggered = false;
        IsRockInRiver.OutTrigger = false;
        ShiKuai.gameObject.SetActive( true );
        ShiKuai.localEulerAngles = oriEul;
        ShiKuai.localPosition = oriP;
        ShiKuaird.isKinematic = true;
        GetComponentInChildren<Transform>().Find( "Barriers" ).gameObject.SetActive( true );
        GetComponentInChildren<RiverwaveMove>().isFlow = true;
        GetComponentInChildren<Transform>().Find( "River" ).GetComponentInChildren<Transform>().Find( "Road" ).gameObject.SetActive( false );
        stopTime = float.MaxValue;
        canNotMove = false;
        lastCanNotMove = false;

}

public void SuccessEvent() {
        GetComponentInChildren<Transform>().Find( "Barriers" ).gameObject.SetActive( false );
        GetComponentInChildren<RiverwaveMove>().isFlow = false;
        GetComponentInChildren<Transform>().Find( "River" ).GetComponentInChildren<Transform>().Find( "Road" ).gameObject.SetActive( true );
        ShiKuai.gameObject.SetActive( false );
    }
}
