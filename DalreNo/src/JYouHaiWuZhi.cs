/*
 * Runs a two-stage scored task. The first collision starts it and sets the trs rotation looping.
 * When a later collision finds ZhuanZhouCollision triggered, each CaiDeng sensor on the car gets a
 * coroutine. Each coroutine waits up to 200 s for white or yellow and then samples every 0.5 s,
 * expecting the light to alternate between those colours. TaskStep is shared by all coroutines, so
 * the first to qualify releases the first YouHaiWuZhi object and awards score without ending the
 * task. A later qualification releases the second object and calls TaskSucess.
 */
using DalreNo;
using System.Collections.Generic;
using UnityEngine;
public class JYouHaiWuZhi : EventBase2
{
    public int defaultScore = 40;
    /// <summary>
    /// False until the first stage is met, and set back to false by the second stage and by
    /// ResetEvent.
    /// </summary>
    private bool TaskStep = false;
    public CarCollision ZhuanZhouCollision;
    [SerializeField]
    private Transform[] YouHaiWuZhi;
    /// <summary>
    /// Scratch fields reassigned for each object, so they hold only the last one touched.
    /// </summary>
    private TweenPosition TP;
    private Rigidbody RB;
    [SerializeField]
    private TweenRotation trs;

    private List<SensorBase> checkList = new List<SensorBase>();
    private List<SensorBase> caidengs = new List<SensorBase>();
    private WaitForSeconds wait05Second = new WaitForSeconds(0.5f);

    void Start()
    {
        ZhuanZhouCollision.Triggered = false;
        ZhuanZhouCollision.OutTrigger = false;
        TaskStep = false;
        MyStart(defaultScore);
        foreach (Transform item in YouHaiWuZhi)
        {
            // Each YouHaiWuZhi object needs a TweenPosition and a Rigidbody, and stays kinematic
            // until its stage releases it.
            TP = item.GetComponent<TweenPosition>();
            RB = item.GetComponent<Rigidbody>();
            TP.enabled = false;
            TP.ResetToBeginning();
            item.transform.localEulerAngles = Vector3.zero;
            RB.isKinematic = true;
        }
        trs.enabled = false;
        // The rotation loops while the task runs, and TaskSucess switches it to Once.
        trs.style = UITweener.Style.Loop;
        trs.ResetToBeginning();
        trs.transform.localEulerAngles = Vector3.zero;
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            TaskStartRun();
        }
        else if (!collidedObjs.Contains(ZhuanZhouCollision)
            && ZhuanZhouCollision.Triggered
            && eState.Equals(EvenState.Ongoing))
        {
            CheckCaiDeng();
            if (caidengs.Count == 0)
            {
                TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jyhwz_lackcaideng"));
            }
            else
            {
                foreach (SensorBase item in caidengs)
                {
                    StartCoroutine(StartRun(item));
                }
            }
        }
        collidedObjs.Add(collisionEvent);
    }
    public void CheckCaiDeng()
    {
        if (caidengs.Count == 0)
        {
            foreach (var item in CarHJ.GetInstance().pSensors.Values)
            {
                if (item.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(item);
                }
            }
        }
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
        trs.enabled = true;
        trs.PlayForward();
    }

    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
        // With Once the looping rotation stops repeating after success.
        trs.style = UITweener.Style.Once;
    }

    /// <summary>
    /// Does not call the base, so the task stays ongoing and the coroutine carries on toward the
    /// second stage. Score is added only when it is positive.
    /// </summary>
    public void TaskSucess1(string sucessMsg)
    {
        MsgBox.ShowMsg(sucessMsg, 2);

        if (score > 0)
        {
            CarHJ.GetInstance().score += score;
        }
    }
    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        StopAllCoroutines();
        checkList.Clear();
        ZhuanZhouCollision.Triggered = false;
        ZhuanZhouCollision.OutTrigger = false;
        TaskStep = false;
        foreach (Transform item in YouHaiWuZhi)
        {
            TP = item.GetComponent<TweenPosition>();
            RB = item.GetComponent<Rigidbody>();
            TP.enabled = false;
            TP.ResetToBeginning();
            item.transform.localEulerAngles = Vector3.zero;
            RB.isKinematic = true;
        }
        trs.style = UITweener.Style.Loop;
        trs.enabled = false;
        trs.ResetToBeginning();
        trs.transform.localEulerAngles = Vector3.zero;
    }
    private System.Collections.IEnumerator StartRun(SensorBase caideng)
    {
        checkList.Add(caideng);
        int time = 1;
        float nLinghtdata = 0, nLighttime = Time.realtimeSinceStartup;
        int Greentime = 3;
        while (eState.Equals(EvenState.Ongoing))
        {
            if (!checkList.Contains(caideng))
            {
                yield break;
            }
            // Real time from the coroutine's start, so Time.timeScale does not affect the limit.
            if (Time.realtimeSinceStartup - nLighttime > 200)
            {
                checkList.Remove(caideng);
                if (checkList.Count == 0)
                {
                    TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jyhwz_outoftime"));
                }
                yield break;
            }
            // Polls once per frame until the collider is triggered and the light shows white or
            // yellow.
            if (ZhuanZhouCollision.Triggered &&
                (caideng.GetData() == (float)CaiDeng.Color.white || caideng.GetData() == (float)CaiDeng.Color.yellow))
            {
                break;
            }
            else
            {
                yield return null;
            }
        }

        Greentime = 3;

        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng))
        {
            float nostate = caideng.GetData();
            // The next colour expected after 0.5 s is the other blink colour, so the light swaps
            // between white and yellow.
            nLinghtdata = (float)CaiDeng.Color.white + (float)CaiDeng.Color.yellow - nostate;
            yield return wait05Second;
            // A sample counts only when the light shows the expected other colour, and any other
            // reading costs one from Greentime, so the fourth miss drops the light.
            if (caideng.GetData() == nLinghtdata)
            {
                if (caideng.GetData() == (float)CaiDeng.Color.white || caideng.GetData() == (float)CaiDeng.Color.yellow)
                {
                    time += 1;
                }
                else { Greentime -= 1; }
            }
            else { Greentime -= 1; }
            if (Greentime < 0)
            {
                checkList.Remove(caideng);
                // Failure is reported only when no other light is still tracked.
                if (checkList.Count == 0)
                {
                    TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jyhwz_frequencywrong"));
                    StopAllCoroutines();
                }
                yield break;
            }
            // Stage one needs time of at least 4, meaning three counted alternations or 1.5 s of
            // sampling, and ZhuanZhouCollision held for at least 2 s. It uses index 0, so
            // YouHaiWuZhi needs at least two entries.
            if (time >= 4 && eState.Equals(EvenState.Ongoing) && ZhuanZhouCollision.Lastime - ZhuanZhouCollision.Firstime >= 2 && !TaskStep)
            {
                TP = YouHaiWuZhi[0].GetComponent<TweenPosition>();
                RB = YouHaiWuZhi[0].GetComponent<Rigidbody>();
                TP.enabled = true;
                TP.PlayForward();
                RB.isKinematic = false;
                TaskStep = true;
                TaskSucess1(SingletonObject<LocalizationManager>.instance.GetString("jyhwz_firstsuccess") + score);
            }
            else if (time >= 8 && eState.Equals(EvenState.Ongoing) &&
                ZhuanZhouCollision.Lastime - ZhuanZhouCollision.Firstime >= 4 && TaskStep)
            {
                // Stage two needs time of at least 8 and a hold of at least 4 s. The else keeps
                // both stages from firing on the same sample, since stage one has just set
                // TaskStep.
                TP = YouHaiWuZhi[1].GetComponent<TweenPosition>();
                RB = YouHaiWuZhi[1].GetComponent<Rigidbody>();
                TP.enabled = true;
                TP.PlayForward();
                RB.isKinematic = false;
                // Emptying checkList ends the other light coroutines at their next check.
                checkList.Clear();
                TaskStep = false;
                TaskSucess(SingletonObject<LocalizationManager>.instance.GetString("jyhwz_secondsuccess") + score);
                StopAllCoroutines();
                yield break;
            }
        }
    }
}
