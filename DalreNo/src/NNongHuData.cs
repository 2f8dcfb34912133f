/*
 * Runs a data-pickup task. It starts on the first non-bottom contact from an allowed trigger and
 * fails if the robot's package already holds anything; otherwise it watches every colour lamp.
 * Each lamp watcher waits up to 100 s for a reading of 1 or 3, then samples every 0.5 s and needs
 * the reading to alternate between 1 and 3. On success the data and clip objects are hidden, and
 * the data object is put into the CarHJ singleton's own package list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NNongHuData : EventBase2
{
    public int defaultScore;
    public GameObject nonghudata; 
    public GameObject jiazi; 

    private List<SensorBase> checkList = new List<SensorBase>(); 
    //把被触发的传感器（线路）放入这个列表里，用于判断是哪个线路被触发。从而执行该线路所对应的代码
    List<SensorBase> caidengs = new List<SensorBase>(); //存储场景中的彩灯。
    WaitForSeconds waitFor0_5seconds = new WaitForSeconds(0.5f); 
    Dictionary<int, SensorBase> pSensors = new Dictionary<int, SensorBase>();
    //Key是每个传感器编辑的ID位;Value是传感器的实例;
    //也就是这个字典里储存了场景中所有的传感器的ID位跟它的实例。
    List<GameObject> carPackage = new List<GameObject>();
    //机器人的背包
    void Start()
    {
        MyStart(defaultScore); 
        if (CarHJ.GetInstance())
        { 
            pSensors = CarHJ.GetInstance().pSensors;
            carPackage = CarHJ.GetInstance().carPackage;
        }
    }

    public override void Collide(CollisionEvent collisionEvent)
    { 
        // Bottom contacts are ignored entirely and are not even recorded.
        if (collisionEvent.GetType().Equals(typeof(BottomCollision))) return;

        // Only a contact listed in inCE can start the task, and only when nothing has touched it
        // yet.
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted) && inCE.Contains(collisionEvent))
        {
            inCollision = collisionEvent; 
            TaskStartRun(); 
        }
        collidedObjs.Add(collisionEvent);   
    }

    public void CheckCaiDeng()
    { 
        if (caidengs.Count == 0)
        { 
            List<SensorBase> sensors = new List<SensorBase>(pSensors.Values);
            //在这个字典里，每个数据的Value都是一个SensorBase
            //定义一个列表叫sensors,把pSensors字典里的Value值放入这个列表
            foreach (SensorBase sensor in sensors) //传感器类型-实例化
                if (sensor.GetType().Equals(typeof(CaiDeng))) 
                    //判断出来这个实体就是个彩灯
                { 
                   
                    caidengs.Add(sensor); //这个列表就放这些彩灯
                }
        }
       
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
        // The task fails unless the package is empty, because success puts the data object into
        // it.
        if (CheckPackage()) //背包不为空
        {
            TaskFiled(T("Nnonghudata_filed_packconflict"));
            return;
        }
        CheckCaiDeng();
        if (caidengs.Count != 0)
            foreach (SensorBase caideng in caidengs)

                StartCoroutine(CheckLight(caideng));
                //开启CheckLight检测彩灯。给checklight里的CaiDENG信息是caideng【这个是在for each语法里定义的】
        else 
            TaskFiled(T("Nnonghudata_filed_lackcaidengs"));
    }

    public bool CheckPackage()
    { 
        if (carPackage.Count != 0) 
            return true;
        else
            return false;
    }

    IEnumerator CheckLight(SensorBase CaiDeng)    //（参数：这里的CaiDeng可以理解为一个变量名，类型是Sensorbase）
    {
        checkList.Add(CaiDeng); 
        int TaskCount = 2;
        int TaskState = 1;
        float startTime = Time.realtimeSinceStartup;
        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(CaiDeng)) 
        {
            if (Time.realtimeSinceStartup - startTime > 100)  
            {
                checkList.Remove(CaiDeng);//从checklist中把彩灯除去
                if (checkList.Count == 0) 
                    TaskFiled(T("Nnonghudata_outoftime"));
                break;
            }
            if (CaiDeng.GetData() == 3 || CaiDeng.GetData() == 1) break;
            yield return null;
        }

        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(CaiDeng))
        {
            // value is the reading expected after the wait: a reading of 1 expects 3, and a
            // reading of 3 expects 1.
            float value = 4 - CaiDeng.GetData();
            yield return waitFor0_5seconds;
            if (CaiDeng.GetData() == value && (CaiDeng.GetData() == 1 || CaiDeng.GetData() == 3))   //数据在1和3之间交替
            {
                ++TaskState;
            }
            else
            {
                // TaskCount starts at 2, so one wrong sample is tolerated and the second drops the
                // lamp; misses are never refunded.
                if (--TaskCount == 0)
                {
                    checkList.Remove(CaiDeng);
                    if (checkList.Count == 0) 
                    {
                        TaskFiled(T("Nnonghudata_frequencywrong"));
                        StopAllCoroutines();
                    }
                    break;
                }
            }
            // TaskState starts at 1, so five correct switches finish the task, such as 1,3,1,3,1,3
            // over about 2.5 s.
            if (TaskState >= 6)
            { 
                TaskSucess(T("Nnonghudata_success") + defaultScore); 
                nonghudata.SetActive(false); 
                jiazi.SetActive(false);
                carPackage.Add(nonghudata);  //添加到背包中
                StopAllCoroutines();
                break;
            }
        }
        yield break;
        //当判断执行完数据之后,停止函数的执行。
    }

    public override void ResetEvent()
    {
        // The objects are restored and the package entry removed before the base reset, so a retry
        // finds the pickup back in the scene.
        nonghudata.SetActive(true);
        jiazi.SetActive(true);
        if (carPackage.Contains(nonghudata))
            carPackage.Remove(nonghudata);
        StopAllCoroutines();
        checkList.Clear();
        base.ResetEvent(); 
    }
    
    public override void RoboLeave()
    {
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("Nnonghudata_filed"));
                break;
            case EvenState.Done:
                break;
        }
    }
}
