/*
 * Declares the patrol event's state for an EventBase2ToLua base: lamp materials, remaining count,
 * lamp lists, task colour, rotation tween and a callback slot. It defines no methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DalreNo;

public class NDingDianXunLuolua : EventBase2ToLua
{
    public List<Material> colorList;  //红、黄、绿、蓝 灯组
    [HideInInspector] public int TaskNum; //定点巡逻任务个数
    [HideInInspector] public List<SensorBase> checkList = new List<SensorBase>(); //检测灯列表
    [HideInInspector] public List<SensorBase> caidengs = new List<SensorBase>(); //存储场景中的彩灯。

    Action luaOverseeCaidengColor = null;

    public TweenRotation RotationAction;  //机器人上的旋转组件
    public int color;  //任务灯色
}
