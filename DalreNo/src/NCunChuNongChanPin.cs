/*
 * Runs a storage check: the first contact from the assigned trigger starts it, an empty robot
 * package fails it at once, and otherwise one watcher coroutine runs for each colour lamp among
 * the scene sensors. The first watcher to decide succeeds or fails the whole event and stops the
 * others. The sensor table and package are the same objects the CarHJ singleton holds, so removing
 * an item here changes the robot's package.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NCunChuNongChanPin : EventBase2
{
    int defaultscore = 150;//此任务的默认分数。
    public GameObject Nongchanpin; //农产品
    public CarCollision Trigger; //碰撞触发器。

    List<SensorBase> checkList = new List<SensorBase>(); //检查列表。
    List<SensorBase> caidengs = new List<SensorBase>(); //存储场景中的彩灯。
    WaitForSecondsRealtime wait0_1seconds = new WaitForSecondsRealtime(0.1f); //扫描间隔为0.1秒。
    Dictionary<int, SensorBase> pSensors = new Dictionary<int, SensorBase>(); //存储场景中的传感器。
    List<GameObject> carPackage = new List<GameObject>();

    private void Start()
    {
        MyStart(defaultscore);
        Nongchanpin.SetActive(false); //场景开始的时候，农产品不能是显示状态。
        CarHJ cj = CarHJ.GetInstance();
        if (cj)
        {
            // These are shared references, not copies; if CarHJ is absent the lists stay empty and
            // the task later fails for an empty package.
            pSensors = cj.pSensors;
            carPackage = cj.carPackage;
        }
    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        // Only the first contact from this trigger starts the task; later contacts are still
        // recorded, so they cannot restart it.
        if (!collidedObjs.Contains(collisionEvent) && collisionEvent.Equals(Trigger))
            TaskStartRun();
        collidedObjs.Add(collisionEvent);
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
        if (!CheckPackage())
        {
            TaskFiled(T("NCunChuNongChanPin_filed_PackageEmpty"));
            return;
        }
        CheckCaiDengs();
        if (caidengs.Count != 0)
            foreach (SensorBase caideng in caidengs)
                StartCoroutine(CheckLight(caideng));
        else
            TaskFiled(T("NCunChuNongChanPin_filed_lackcaidengs"));
    }

    public bool CheckPackage()
    {
        if (carPackage.Count != 0)
            return true;
        else
            return false;
    }

    public void CheckCaiDengs()
    {
        // The lamp list is filled once and kept across resets, so it reflects the sensor table as
        // it was on the first start.
        if (caidengs.Count == 0)
        {
            List<SensorBase> sensors = new List<SensorBase>(pSensors.Values);
            foreach (SensorBase sensor in sensors)
                if (sensor.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(sensor);
                }
        }
    }

    IEnumerator CheckLight(SensorBase CaiDeng)
    { 
        checkList.Add(CaiDeng);
        int TaskCount = 1;
        float startTime = Time.realtimeSinceStartup;
        // Phase one polls every frame for up to 100 s. On timeout only this lamp drops out, and
        // the event fails once no lamp is left.
        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(CaiDeng))
        {
            if (Time.realtimeSinceStartup - startTime > 100)
            {
                checkList.Remove(CaiDeng);
                if (checkList.Count == 0)
                    TaskFiled(T("NCunChuNongChanPin_outoftime"));
                break;
            }
            if (CaiDeng.GetData() == 2)
                break;
            yield return null;
        }

        // Phase two samples every 0.1 s, and any reading other than 2 drops this lamp. TaskCount
        // starts at 1, so success needs 28 readings of 2 in a row, about 2.8 s.
        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(CaiDeng))
        {
            yield return wait0_1seconds;
            if (CaiDeng.GetData() == 2)
            {
                TaskCount++;
            }
            else
            {
                checkList.Remove(CaiDeng);
                if (checkList.Count == 0)
                {
                    TaskFiled(T("NCunChuNongChanPin_frequencywrong"));
                    StopAllCoroutines();
                }
                break;
            }
            // The first lamp to reach the count decides the outcome, and StopAllCoroutines ends
            // every other lamp's watcher.
            if (TaskCount >= 29)
            {
                if (CheckNongChanPin())
                    NongChanPinArrive();
                else
                    TaskFiled(T("NCunChuNongChanPin_lackofNongChanPin"));
                StopAllCoroutines();
                break;
            }
        }
        yield break;
    }

    public bool CheckNongChanPin()
    {
        foreach (GameObject t in carPackage)
        if (t.name == "Nongchanpin")
        {
            return true;
        }
        return false;
    }

    public void NongChanPinArrive()
    {
        TaskSucess(T("NCunChuNongChanPin_success") + defaultscore);
        for (int i = 0; i < carPackage.Count; i++)
        if (carPackage[i].name == "Nongchanpin")
        {
            carPackage.RemoveAt(i);
        }
        Nongchanpin.SetActive(true);
    }


    public override void ResetEvent()
    {
        base.ResetEvent();
        collidedObjs.Clear();
        StopAllCoroutines();
        checkList.Clear();
        Trigger.Triggered = false;
        Trigger.OutTrigger = false;
        Nongchanpin.SetActive(false);
    }
}
