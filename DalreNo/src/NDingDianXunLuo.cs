/*
 * Runs a fixed-point patrol task: the first contact while not started begins it, and a coroutine
 * for each colour lamp waits until one shows this point's colour for 3 s without a break. Success
 * plays the robot's rotation tween, and leaving mid-task fails it. A static counter shared by all
 * patrol points tracks how many remain, and the point that empties it also sends an all-done
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NDingDianXunLuo : EventBase2
{
    public List<Material> colorList;  //红、黄、绿、蓝 灯组

    static int TaskNum;  //定点巡逻任务个数
    List<SensorBase> checkList = new List<SensorBase>();  //检测灯列表
    List<SensorBase> caidengs = new List<SensorBase>();  //存储场景中的彩灯。

    public MeshRenderer light1;  //任务点灯组
    public MeshRenderer light2;

    public TweenRotation RotationAction;  //机器人上的旋转组件
    
    public int color;  //任务灯色

    int defaultScore = 100;
    
    // Start is called before the first frame update
    
    void Start()
    {
        // Colours outside 1 to 4 fall back to 1, because the colour indexes colorList at color -
        // 1.
        if (color < 1 || color > 4)
            color = 1; 
        if (light1) 
            light1.material = colorList[color - 1];
        if (light2)
            light2.material = colorList[color - 1];
        RotationAction.enabled = false;
        
        MyStart(defaultScore);
    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted)) //未开始任务 且 检测碰撞数为0
            TaskStartRun();  //开始任务
        collidedObjs.Add(collisionEvent);
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
        CheckCaiDeng();
        if (caidengs.Count != 0)
            foreach (SensorBase caideng in caidengs)
                StartCoroutine(OverseeCaidengColor(caideng));   //监测传感器数据协程 
    }
    
    public override void RoboLeave()
    {
        // Leaving before the start resets the point, leaving mid-task fails it, and a finished
        // point is kept.
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("nddxl_outbottom"));
                break;
            case EvenState.Done:
                break;
        }
    }
    
    public override void ResetEvent()
    {
        base.ResetEvent();
        collidedObjs.Clear();
        RotationAction.ResetToBeginning();
        // This recounts over every patrol instance on each reset; for example, three points with
        // one done gives 2.
        TaskNum = Array.FindAll(FindObjectsOfType<NDingDianXunLuo>(), t => t.eState != EvenState.Done).Length; //查找未完成的定点巡逻数量
        RotationAction.enabled = false;
    }
    
    public void CheckCaiDeng()
    {
        if (caidengs.Count == 0)
        {
            foreach (KeyValuePair<int, SensorBase> caideng in CarHJ.GetInstance().pSensors)
                if (caideng.Value.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(caideng.Value);
                }
        }
    }

    IEnumerator OverseeCaidengColor(SensorBase caideng)  //监测传感器数据
    {
        checkList.Add(caideng);  //添加检测的彩灯
        float TaskSuccess = Time.realtimeSinceStartup;
        while (eState.Equals(EvenState.Ongoing) && checkList.Count != 0)
        {
            yield return null;
            // The timer restarts on every frame whose reading differs from color, so the 3 s must
            // be an unbroken match.
            if (caideng.GetData() == color && Time.realtimeSinceStartup - TaskSuccess >= 3f)  //彩灯颜色=任务颜色 且 累计时间>=3s  
            {
                TaskNum -= 1;
                TaskSucess(T("") + defaultScore);
                // Only the success that brings the shared count to zero adds the all-done message.
                if (TaskNum == 0)
                    TaskSucess(T("nddxl_taskallsuccess") + defaultScore);
                RotationAction.enabled = true;
                RotationAction.PlayForward();  //播放转动动画
                break;
            }
            else if (caideng.GetData() != color)
            {
                TaskSuccess = Time.realtimeSinceStartup;  //彩灯颜色!=任务颜色 时间重置
            }
        }
    }
}
