/*
 * Runs a roadblock-clearing task. A CarCollision starts it and releases the obstacle's rigidbody
 * into physics. While the task is ongoing, each OutriggerCollision report starts its own one-frame
 * CheckLuZhang coroutine. That coroutine succeeds if LineBottomCollision.Lastime stays the same
 * over the frame. Start records the obstacle's local pose, and ResetEvent restores that pose
 * together with the kinematic flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AirCargo.Events;
using XLua;
public class NQingChuLuZhang : EventBase2
{
    public int defaultScore= 50;
    public GameObject Colliders;
    private List<Collider> colliders = new List<Collider>();
    private CollisionEvent LineBottomCollision;
    public CarCollision Cubecollision;
    public GameObject LuZhang;
    private Vector3 oriEul;
    private Vector3 oriP;
    private Transform LuZhangrigbody;
    void Start()
    {
        // TaskStartRun and ResetEvent use LuZhangrigbody and LineBottomCollision without checks,
        // so they expect this block to have run.
        if (LuZhang)
        {
            // GetComponentInChildren checks the object itself first, so the search starts at
            // LuZhang's own transform. Find then matches a direct child by name.
            LuZhangrigbody = LuZhang.GetComponentInChildren<Transform>().Find("LuZhangrigbody");

            oriEul = LuZhangrigbody.transform.localEulerAngles;
            oriP = LuZhangrigbody.transform.localPosition;
            LuZhangrigbody.GetComponent<Rigidbody>().isKinematic = true;
            LineBottomCollision = LuZhangrigbody.GetComponentInChildren<Transform>().Find("LuZhangCollider").GetComponent<OutriggerCollision>();
            LineBottomCollision.Triggered = false;
            LineBottomCollision.OutTrigger = false;

            colliders = new List<Collider>(Colliders.GetComponentsInChildren<Collider>());
            // The obstacle's sensor gets every collider found under Colliders as its
            // Rightful_ColliderMember list.
            LineBottomCollision.GetComponent<OutriggerCollision>().Rightful_ColliderMember = colliders;
        }

        MyStart(defaultScore);
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        // The exact runtime type is compared, so a subclass of CarCollision would not start the
        // task.
        if (eState.Equals(EvenState.NotStarted) && !collidedObjs.Contains(Cubecollision) && collisionEvent.GetType().Equals(typeof(CarCollision)))
        {
            TaskStartRun();
        }
        if (eState.Equals(EvenState.Ongoing) && collisionEvent.GetType().Equals(typeof(OutriggerCollision)))
        {
            StartCoroutine(CheckLuZhang());
        }

        collidedObjs.Add(collisionEvent);
    }

    public override void TaskStartRun()
    {
        // Physics is released before the base start logic runs.
        LuZhangrigbody.GetComponent<Rigidbody>().isKinematic = false;
        base.TaskStartRun();
    }

    IEnumerator CheckLuZhang()
    {
        // Lastime is read before and after one frame. If nothing updated it in between, the
        // difference is exactly 0 and the task succeeds. For example, 4.5 then 4.5 succeeds, while
        // 4.5 then 4.52 does not.
        float Lastime = LineBottomCollision.Lastime;
        yield return null;
        float currentLastime = LineBottomCollision.Lastime;
        if (eState.Equals(EvenState.Ongoing) && currentLastime - Lastime == 0)
        {
            TaskSucess(T("Nqclz_success") + defaultScore);
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        // Pending CheckLuZhang runs are stopped so a check started before the reset cannot finish
        // after it.
        StopAllCoroutines();
        LineBottomCollision.Triggered = false;
        LineBottomCollision.OutTrigger = false;
        Cubecollision.Triggered = false;
        Cubecollision.OutTrigger = false;
        LuZhangrigbody.transform.localEulerAngles = oriEul;
        LuZhangrigbody.transform.localPosition = oriP;
        LuZhangrigbody.GetComponent<Rigidbody>().isKinematic = true;
        collidedObjs.Clear();
    }
}
