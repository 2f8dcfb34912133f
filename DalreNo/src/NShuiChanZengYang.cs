/*
 * Runs a water-oxygenation task. Touching TaskTrigger while the task is not started launches one
 * CheckLight coroutine per CaiDeng sensor on the car. Each coroutine waits up to 100 real seconds
 * for a reading of 3 or 4. It then samples every 0.5 s, expecting the reading to alternate between
 * 3 and 4, and allows a single miss. Once a light reaches five matching swaps, the task succeeds
 * and both tweens start. Reporting OutTrigger on TaskTrigger fails the task, and ResetEvent
 * rewinds and disables the tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
public class NShuiChanZengYang : EventBase2
{
    private int defaultscore = 120;
    public TweenRotation tr1;
    public TweenPosition tr2;
    public CarCollision TaskTrigger;
    private List<SensorBase> caidengs = new List<SensorBase>();
    private List<SensorBase> checkList = new List<SensorBase>();
    private WaitForSeconds wait0_5seconds = new WaitForSeconds(0.5f);
    /// <summary>
    /// The car's singleton, taken in Start.
    /// </summary>
    private CarHJ carHJ;
    void Start()
    {
        // The tweens stay off so they play only after success.
        tr1.enabled = false;
        tr2.enabled = false;
        MyStart(defaultscore);
        carHJ = CarHJ.GetInstance();
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        if (eState.Equals(EvenState.NotStarted) && collisionEvent.Equals(TaskTrigger) && !collidedObjs.Contains(collisionEvent))
        {
            TaskStartRun();
        }
        collidedObjs.Add(collisionEvent);
    }
    public override void TaskStartRun()
    {

        base.TaskStartRun();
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
            TaskFiled(T("Nshuichan_filed_lackcaidengs"));
        }
    }
    public void CheckCaiDeng()
    {
        if (caidengs.Count == 0)
        {
            // This relies on Start having set carHJ, which needs a CarHJ instance to exist.
            foreach (var item in carHJ.pSensors.Values)
            {
                if (item.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(item);
                }
            }
        }
    }
    IEnumerator CheckLight(SensorBase CaiDeng)
    {
        checkList.Add(CaiDeng);
        // count is a miss budget: the first miss takes it to 1, and the second ends this light's
        // check. countMax starts at 1 and needs five matching samples to reach 6. Misses do not
        // lower countMax.
        int count = 2;
        float data;
        int countMax = 1;
        float startTime = Time.realtimeSinceStartup;
        while (eState.Equals(EvenState.Ongoing))
        {
            // An OutTrigger flag on TaskTrigger during the wait fails the task.
            if (TaskTrigger.OutTrigger)
            {
                TaskFiled(T("Nshuichan_filed_OutOfTouch"));
            }
            if (!checkList.Contains(CaiDeng))
            {

                yield break;
            }
            if (Time.realtimeSinceStartup - startTime > 100)
            {
                checkList.Remove(CaiDeng);
                if (checkList.Count == 0)
                {
                    TaskFiled(T("Nshuichan_outoftime"));
                }
                yield break;
            }
            // Only 3 or 4 ends the wait. Any other value keeps polling every frame.
            if (CaiDeng.GetData() == 3 || CaiDeng.GetData() == 4)
            {
                break;
            }
            yield return null;
        }
        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(CaiDeng))
        {
            if (TaskTrigger.OutTrigger)
            {
                TaskFiled(T("Nshuichan_filed_OutOfTouch"));
                StopAllCoroutines();
                yield break;
            }
            data = CaiDeng.GetData();
            // 7 - data swaps 3 and 4: a reading of 3 expects 4 next, and a reading of 4 expects 3.
            // For example, a reading of 5 gives 2, which can never pass the 3/4 test below, so it
            // counts as a miss.
            float nextData = 7 - data;
            // The reading taken before this wait is the one compared with the reading taken after
            // it.
            yield return wait0_5seconds;
            // For example, the sequence 3, 4, 3, 4, 3, 4 gives five matches, so countMax goes from
            // 1 to 6. A repeated 3, 3 is a miss instead.
            if (CaiDeng.GetData() == nextData && (CaiDeng.GetData() == 3 || CaiDeng.GetData() == 4))
            {
                countMax++;
            }
            else
            {
                count--;
                if (count == 0)
                {
                    checkList.Remove(CaiDeng);
                    if (checkList.Count == 0)
                    {
                        TaskFiled(T("Nshuichan_frequencywrong"));
                        StopAllCoroutines();
                    }
                    yield break;
                }
            }
            if (countMax >= 6)
            {
                TaskSucess(T("Nshuichan_success") + defaultscore);
                tr1.enabled = true;
                tr2.enabled = true;
                // Stopping all coroutines ends the other lights' checks once one has succeeded.
                StopAllCoroutines();
                yield break;
            }
        }
    }
    public override void ResetEvent()
    {
        base.ResetEvent();
        collidedObjs.Clear();
        StopAllCoroutines();
        checkList.Clear();
        TaskTrigger.Triggered = false;
        TaskTrigger.OutTrigger = false;
        // Each tween is rewound and disabled so it replays from its start after the next success.
        tr1.ResetToBeginning();
        tr1.enabled = false;
        tr2.ResetToBeginning();
        tr2.enabled = false;
    }
}
