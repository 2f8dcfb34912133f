/*
 * Runs a scored task that the first collision starts. A later collision made while it is ongoing
 * succeeds once TriggerRedanBlack has fired, but only before TriggerRedanBlack itself has been
 * recorded in collidedObjs. Success plays the rotation tweens. ResetEvent rewinds them and returns
 * CaoZuoGantransf to the local pose captured in Start.
 */
using DalreNo;
using UnityEngine;
public class JYinJiMen : EventBase2
{
    public int defaultScore = 80;
    public TriggerBottomCollision TriggerRedanBlack;

    [SerializeField]
    private TweenRotation[] trs;
    [SerializeField]
    private Transform CaoZuoGantransf;
    private Vector3 iEul, iPos;

    void Start()
    {
        TriggerRedanBlack.Triggered = false;
        TriggerRedanBlack.OutTrigger = false;
        MyStart(defaultScore);
        foreach (TweenRotation item in trs)
        {
            item.enabled = false;
            item.ResetToBeginning();
            item.transform.localEulerAngles = Vector3.zero;
        }
        // Captured once, so ResetEvent always restores the pose held at Start.
        iEul = CaoZuoGantransf.localEulerAngles;
        iPos = CaoZuoGantransf.localPosition;
    }


    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            TaskStartRun();
        }
        else
        {
            // TriggerRedanBlack reports itself here through eb.Collide, and once it is in
            // collidedObjs later collisions cannot succeed again.
            if (!collidedObjs.Contains(TriggerRedanBlack) && TriggerRedanBlack.Triggered && eState.Equals(EvenState.Ongoing))
            {
                TaskSucess(SingletonObject<LocalizationManager>.instance.GetString("jyjm_tasksuccess") + score);
            }
        }
        // Every collision is recorded, including the one that started the task.
        collidedObjs.Add(collisionEvent);
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
    }
    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);

        foreach (TweenRotation item in trs)
        {
            item.enabled = true;
            item.PlayForward();
        }
    }
    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }
    public override void ResetEvent()
    {
        base.ResetEvent();
        TriggerRedanBlack.Triggered = false;
        TriggerRedanBlack.OutTrigger = false;

        foreach (TweenRotation item in trs)
        {
            item.enabled = false;
            item.ResetToBeginning();
            item.transform.localEulerAngles = Vector3.zero;
        }
        CaoZuoGantransf.localEulerAngles = iEul;
        CaoZuoGantransf.localPosition = iPos;
    }
}
