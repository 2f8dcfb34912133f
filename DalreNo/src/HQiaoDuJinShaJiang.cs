/*
 * Runs a crossing gated by two switches. Holding JiGuan1 or JiGuan2 for more than 0.9 seconds
 * shows ZhuFa1 or ZhuFa2, and both together hide Barrier. Reaching TaskSuccessTrigger succeeds
 * only while both are active. JiGuanCountTime polls each frame through Not1SecondYet, which calls
 * ShowZhuFa once the hold is long enough. ResetEvent restores Barrier, hides both ZhuFa objects
 * and clears the trigger flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XLua;

/// <summary>
/// 巧渡金沙江
/// </summary>
public class HQiaoDuJinShaJiang : EventBase2 {
    
    public CollisionEvent2 JiGuan1;
    public CollisionEvent2 JiGuan2;

    public CarCollision TaskSuccessTrigger;

    private GameObject Barrier;//拦截障碍物
    private GameObject ZhuFa1;
    private GameObject ZhuFa2;
    public int defaultScore = 100;

    private void Start() {
        MyStart( defaultScore );
        Barrier = GetComponentInChildren<Transform>().Find( "Barrier" ).gameObject;
        ZhuFa1 = transform.GetComponentInChildren<Transform>().Find( "River" ).GetComponentInChildren<Transform>().Find( "Zhufa1" ).gameObject;
        ZhuFa2 = transform.GetComponentInChildren<Transform>().Find( "River" ).GetComponentInChildren<Transform>().Find( "Zhufa2" ).gameObject;

        Barrier.SetActive( true );
        ZhuFa1.SetActive( false );
        ZhuFa2.SetActive( false );

        // GetComponentInParent includes the object itself, so this freezes the rigidbodies on and
        // under JiGuan1's own object.
        foreach (var item in JiGuan1.GetComponentInParent<Transform>().GetComponentsInChildren<Rigidbody>()) {
            item.isKinematic = true;
        }

        foreach (var item in JiGuan2.GetComponentInParent<Transform>().GetComponentsInChildren<Rigidbody>()) {
            item.isKinematic = true;
        }

    }


    public override void Collide(CollisionEvent collisionEvent) {
        if (start) {
            if (!collidedObjs.Contains( JiGuan1 ) && JiGuan1.Triggered) {
                // The coroutine times the event passed in, and ShowZhuFa changes a ZhuFa object
                // only when that event is JiGuan1 or JiGuan2 itself.
                StartCoroutine( JiGuanCountTime( collisionEvent ) );
            } else if (!collidedObjs.Contains( JiGuan2 ) && JiGuan2.Triggered) {
                StartCoroutine( JiGuanCountTime( collisionEvent ) );
            } else if (!collidedObjs.Contains( TaskSuccessTrigger ) && TaskSuccessTrigger.Triggered && ZhuFa1.activeSelf && ZhuFa2.activeSelf) {
                TaskSucess( T("hqdjsj_success") + defaultScore );
            }

            collidedObjs.Add( collisionEvent );
        }
    }


    IEnumerator JiGuanCountTime(CollisionEvent collider) {
        // The loop also ends when start becomes false, and in that case ShowZhuFa is never called.
        while (start && Not1SecondYet( collider )) {
            yield return null;
        }
    }

    bool Not1SecondYet(CollisionEvent collider) {
        // Example: Firstime 5.0 and Lastime 5.95 give 0.95 > 0.9, so ShowZhuFa runs and polling
        // stops. With Lastime at 5.8 it keeps waiting.
        if (collider.Lastime - collider.Firstime > 0.9f) {
            ShowZhuFa( collider );
            return false;
        } else {
            return true;
        }
    }

    private void ShowZhuFa(CollisionEvent collider) {
        if (collider == JiGuan1) {
            ZhuFa1.SetActive( true );
        } else if (collider == JiGuan2) {
            ZhuFa2.SetActive( true );
        }

        if (ZhuFa1.activeSelf && ZhuFa2.activeSelf) {
            Barrier.SetActive( false );
        } else {
            Barrier.SetActive( true );
        }

        // Forgetting an earlier touch of TaskSuccessTrigger lets the success check in Collide pass
        // after the ZhuFa objects change, instead of being blocked by the Contains guard.
        if (collidedObjs.Contains( TaskSuccessTrigger )) {
            TaskSuccessTrigger.Triggered = false;
            TaskSuccessTrigger.OutTrigger = false;
            collidedObjs.Remove( TaskSuccessTrigger );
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
        Barrier.SetActive( true );
        ZhuFa1.SetActive( false );
        ZhuFa2.SetActive( false );
        JiGuan1.Triggered = false;
        JiGuan1.OutTrigger = false;
        JiGuan2.Triggered = false;
        JiGuan2.OutTrigger = false;
        TaskSuccessTrigger.Triggered = false;
        TaskSuccessTrigger.OutTrigger = false;
    }
}
