/*
 * Runs a harvest task driven by the car's CaiDeng sensors. Touching Trigger starts it, and it
 * fails at once if the car's package list is not empty or no CaiDeng is found. Otherwise one
 * CheckLight coroutine runs per light. Each waits up to 100 real seconds for the reading 1, then
 * needs that reading to hold through a run of 0.1-second samples. The first light to hold long
 * enough hides the produce and clamp and adds the produce to carPackage. checkList holds the
 * lights still being checked, and a failure is reported only when it empties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
public class NShouHuoNongChanPin : EventBase2
{
    private int defaultscore = 100;
    public GameObject Nongchanpin;
    public GameObject Jiazi;
    public CarCollision Trigger;
    private List<SensorBase> checkList =new List<SensorBase>();
    private List<SensorBase> caidengs = new List<SensorBase>();
    private WaitForSecondsRealtime wait0_1seconds = new WaitForSecondsRealtime(0.1f);
    private Dictionary<int, SensorBase> pSensors = new Dictionary<int, SensorBase>();
    private List<GameObject> carPackage = new List<GameObject>();

    void Start()
    {
        MyStart(defaultscore);
        CarHJ carHJ = CarHJ.GetInstance();
        // Without a CarHJ instance both collections stay empty, so TaskStartRun fails for lack of
        // lights.
        if (carHJ)
        {
            pSensors = carHJ.pSensors;
            carPackage = carHJ.carPackage;
        }
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        if (!collidedObjs.Contains(collisionEvent) && collisionEvent.Equals(Trigger))
        {
            TaskStartRun();
        }
        collidedObjs.Add(collisionEvent);
    }
    public override void TaskStartRun()
    {
        base.TaskStartRun();
        if (CheckPackage())
        {
            TaskFiled(T("NShouHuoNongChanPin_filed_packconflict"));
            return;
        }
        CheckCaiDeng();
        if (caidengs.Count != 0)
        {
            foreach (var item in caidengs)
            {
                StartCoroutine(CheckLight(item));
            }
        }
        else
        {
            TaskFiled(T("NShouHuoNongChanPin_filed_lackcaidengs"));
        }
    }
    public void CheckCaiDeng()
    {
        // The list is built once and kept across resets; later runs reuse the lights found on the
        // first run.
        if (caidengs.Count == 0)
        {
            foreach (var item in pSensors.Values)
            {
                // Only sensors whose exact runtime type is CaiDeng qualify.
                if (item.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(item);
                }
            }
        }
    }

    public bool CheckPackage()
    {
        if (carPackage.Count != 0)
        {
            return true;
        }
        return false;
    }
    IEnumerator CheckLight(SensorBase CaiDeng)
    {
        checkList.Add(CaiDeng);
        // The reading of 1 that ends the waiting loop counts as the first good sample.
        int count = 1;
        float startTime = Time.realtimeSinceStartup;
        while (eState.Equals(EvenState.Ongoing))
        {
            if (!checkList.Contains(CaiDeng))
            {
                yield break;
            }
            // Realtime is used, so time scale does not affect the 100-second timeout. A timed-out
            // light only drops out; the task fails when it is the last one left.
            if (Time.realtimeSinceStartup - startTime > 100)
            {
                checkList.Remove(CaiDeng);
                if (checkList.Count == 0)
                {
                    TaskFiled(T("NShouHuoNongChanPin_outoftime"));
                }
                yield break;
            }
            if (CaiDeng.GetData() == 1)
            {
                break;
            }
            yield return null;
        }
        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(CaiDeng))
        {
            // Each step waits 0.1 s of real time and then samples. A single sample other than 1
            // drops this light. count goes from 1 to 29 after 28 good samples, about 2.8 s of
            // steady reading.
            yield return wait0_1seconds;
            if (CaiDeng.GetData() == 1)
            {
                count++;
            }
            else
            {
                checkList.Remove(CaiDeng);
                if (checkList.Count == 0)
                {
                    TaskFiled(T("NShouHuoNongChanPin_frequencywrong"));
                    // StopAllCoroutines also ends the other lights' coroutines, since they share
                    // this component.
                    StopAllCoroutines();
                }
                yield break;
            }
            if (count >= 29)
            {
                TaskSucess(T("NShouHuoNongChanPin_success") + defaultscore);
                Nongchanpin.SetActive(false);
                Jiazi.SetActive(false);
                // The produce goes into the car's package list, so a later start of this task
                // fails CheckPackage until ResetEvent removes it.
                carPackage.Add(Nongchanpin);
                StopAllCoroutines();
                yield break;
            }
        }
    }
    public override void ResetEvent()
    {
        // The produce and clamp are made visible again, and the produce is taken out of the
        // package before the base reset runs.
        Nongchanpin.SetActive(true);
        Jiazi.SetActive(true);
        if (carPackage.Contains(Nongchanpin))
        {
            carPackage.Remove(Nongchanpin);
        }
        StopAllCoroutines();
        checkList.Clear();
        Trigger.Triggered = false;
        Trigger.OutTrigger = false;
        base.ResetEvent();
    }
}
