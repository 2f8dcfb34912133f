#if !EXCLUDE_ISHOTFIXABLE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AirCargo;
using AirCargo.Events;

namespace AirCargo.Events
{
    public class NWenShiDaPeng : EventBase2
    {
        public TweenPosition tr1;
        public TweenRotation tr2;
        public TweenRotation tr3;
        public TweenRotation tr4;
        public TouchCollision TaskTrigger;
        private int defaultscore = 120;
        private List<SensorBase> caidengs = new List<SensorBase>();//盘点机器人上的所有采灯传感器
        private List<SensorBase> checkList = new List<SensorBase>();//存储采灯直到采灯绿灯通过，多个检测线程会按顺序配到不同的采灯，检测结束的采灯从checklist中移除
        private CarHJ carHJ;
        private EventDelegate.Callback OnFinish;

        private static int RedlightNum;
        [XLua.Hotfix]
        private void Start()
        {
            tr1.timeScale = 0.0f;
            tr1.enabled = true;
            tr2.timeScale = 0.0f;
            tr2.enabled = true;
            tr3.timeScale = 0.0f;
            tr3.enabled = true;
            tr4.timeScale = 0.0f;
            tr4.enabled = true;

            MyStart(defaultscore);
            carHJ = CarHJ.GetInstance();
            OnFinish = () => { TaskSucess(T("NWenShiDaPeng_success") + defaultscore); };
            tr1.SetOnFinished(OnFinish);
        }

        [XLua.Hotfix]
        public override void Collide(CollisionEvent collisionEvent)
        {
            if (eState.Equals(EvenState.NotStarted) && collisionEvent.Equals(TaskTrigger) && !collidedObjs.Contains(collisionEvent))
            {
                TaskStartRun();
            }
            collidedObjs.Add(collisionEvent);
        }

        [XLua.Hotfix]
        public override void TaskStartRun()
        {
            base.TaskStartRun();
            CheckCaiDeng();//这里保证了，如果盘点机器人不在activedrones中，只有等到盘点机器人再次启动游戏后重新搜索盘点机上的采灯
            if (caidengs.Count != 0)
            {
                foreach (SensorBase sensorBase in caidengs)
                {
                    StartCoroutine(CheckLight(sensorBase));
                }
            }
            else
            {
                TaskFiled(T("NWenShiDaPeng_filed_lackcaidengs"));
            }
        }

        [XLua.Hotfix]
        public void CheckCaiDeng()
        {
            if (caidengs.Count == 0)
            {
                foreach (SensorBase sensorBase in carHJ.pSensors.Values)
                {
                    if (Equals(sensorBase.GetType(), typeof(CaiDeng)))
                    {
                        caidengs.Add(sensorBase);
                    }
                }
            }
        }
        [XLua.Hotfix]
        IEnumerator CheckLight(SensorBase CaiDeng)
        {
            checkList.Add(CaiDeng);
            float starttime = Time.realtimeSinceStartup;
            int data;
            int last = 0;
            while (eState.Equals(EvenState.Ongoing))
            {
                if (!checkList.Contains(CaiDeng))
                {
                    yield break;
                }
                else if (Time.realtimeSinceStartup - starttime > 200.0f)//采集200秒还未收到采灯符合问诗打瞌睡则不检测，从checklist中移除
                {
                    checkList.Remove(CaiDeng);
                    if(checkList.Count == 0)
                    {
                        TaskFiled(T("NWenShiDaPeng_outoftime"));
                    }
                    yield break;
                }
                data = (int)CaiDeng.GetData();
                if (data != last)
                {
                    if (data == 1)
                    {
                        RedlightNum++;
                    }
                    else if (data != 1 && last == 1)
                    {
                        RedlightNum--;
                    }
                }
                if (RedlightNum > 0 && TaskTrigger.Triggered)
                {
                    tr1.timeScale = 1.0f;
                    tr2.timeScale = 1.0f;
                    tr3.timeScale = 1.0f;
                    tr4.timeScale = 1.0f;
                }
                else if (RedlightNum <= 0 || !TaskTrigger.Triggered)
                {
                    tr1.timeScale = 0.0f;
                    tr2.timeScale = 0.0f;
                    tr3.timeScale = 0.0f;
                    tr4.timeScale = 0.0f;
                }
                last = data;
                yield return null;
            }
        }

        [XLua.Hotfix]
        public override void ResetEvent()
        {
            base.ResetEvent();
            StopAllCoroutines();
            collidedObjs.Clear();
            checkList.Clear();
            TaskTrigger.Triggered = false;
            TaskTrigger.OutTrigger = false;
            tr1.ResetToBeginning();
            tr1.PlayForward();
            tr1.timeScale = 0.0f;

            tr2.ResetToBeginning();
            tr2.PlayForward();
            tr2.timeScale = 0.0f;

            tr3.ResetToBeginning();
            tr3.PlayForward();
            tr3.timeScale = 0.0f;

            tr4.ResetToBeginning();
            tr4.PlayForward();
            tr4.timeScale = 0.0f;
            RedlightNum = 0;
        }
    }
}
#endif
