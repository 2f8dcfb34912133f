/*
 * Roadblock event. Contact with any collider under the car starts it and releases the obstacle to
 * physics. When the robot leaves during the task, the two LuZhangCoolision zones decide the
 * result. The task succeeds only when the obstacle is inside lzcBig but not inside lzc.
 */
using UnityEngine;

public class JQingChuLuZhang : EventBase2
{
    [SerializeField]
    private LuZhangCoolision lzcBig;
    [SerializeField]
    private LuZhangCoolision lzc;
    [SerializeField]
    private Transform obj;
    private Rigidbody rd;
    public int defaultScore = 40;
    private Vector3 oriEul;
    private Vector3 oriP;

    private void Start()
    {
        MyStart(defaultScore);
        lzcBig.SetParent(this);
        oriP = obj.localPosition;
        oriEul = obj.localEulerAngles;
        rd = obj.GetComponent<Rigidbody>();
        // Kept kinematic so the obstacle cannot move until the task starts.
        rd.isKinematic = true;
    }
    public override void Collider(Collider collider)
    {
        // Only colliders with a CarHJ in their parents count.
        if (start && eState == EvenState.NotStarted && collider.gameObject.GetComponentInParent<CarHJ>())
        {
            TaskStartRun();
        }
    }

    public override void RoboLeave()
    {
        if (start && eState.Equals(EvenState.Ongoing))
        {
            if(lzcBig.isObjIn && !lzc.isObjIn)
            {
                TaskSucess(T("Roadblock success") + score);
            }
            else if (!lzcBig.isObjIn)
            {
                TaskFiled(T("Roadblock failed1"));
            }
            else if (lzc.isObjIn)
            {
                TaskFiled(T("Roadblock failed2"));
            }
        }
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
        rd.isKinematic = false;
    }
    public override void ResetEvent()
    {
        base.ResetEvent();
        lzc.ResetData();
        lzcBig.ResetData();
        obj.localPosition = oriP;
        obj.localEulerAngles = oriEul;
        // The obstacle is put back and frozen again before the next run.
        rd.isKinematic = true;
    }
}
