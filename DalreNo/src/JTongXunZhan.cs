/*
 * Runs a scored task that the first collision starts. When a later collision finds
 * CaozuoganCollision triggered, every CaiDeng sensor on the car gets its own coroutine. Each
 * coroutine waits up to 200 s for its light to show red or white while the collider is triggered.
 * It then samples every 0.3 s and expects the light to alternate between those colours. checkList
 * holds the lights still in play, so failure is reported only when the last one times out or
 * misses too often. Ten counted blinks with the collider held for at least 2 s plays the rotation
 * tweens and succeeds.
 */
using DalreNo;
using System.Collections.Generic;
using UnityEngine;
public class JTongXunZhan : EventBase2
{
    public int defaultScore = 80;
    public CarCollision CaozuoganCollision;

    [SerializeField]
    private TweenRotation[] trs;

    private List<SensorBase> checkList = new List<SensorBase>();
    private List<SensorBase> caidengs = new List<SensorBase>();
    /// <summary>
    /// Cached so every yield reuses the same wait objects instead of allocating new ones.
    /// </summary>
    private WaitForSeconds wait03Second = new WaitForSeconds(0.3f), wait2Second = new WaitForSeconds(2);

    void Start()
    {
        CaozuoganCollision.Triggered = false;
        CaozuoganCollision.OutTrigger = false;
        MyStart(defaultScore);
        foreach (TweenRotation item in trs)
        {
            item.enabled = false;
            item.ResetToBeginning();
            item.transform.localEulerAngles = Vector3.zero;
        }
    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        // The collision that starts the task does not check the lights, so they are launched on a
        // later collision.
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            TaskStartRun();
        }
        else if (!collidedObjs.Contains(CaozuoganCollision)
            && CaozuoganCollision.Triggered
            && eState.Equals(EvenState.Ongoing))
        {
            // This branch stops running once CaozuoganCollision itself has been added to
            // collidedObjs.
            CheckCaiDeng();
            if (caidengs.Count == 0)
            {
                TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jtxz_nocaideng"));
            }
            else
            {
                foreach (SensorBase item in caidengs)
                {
                    StartCoroutine(StartRun(item));
                }
            }
        }
        // Every collision is recorded, including the one that started the task.
        collidedObjs.Add(collisionEvent);
    }
    public void CheckCaiDeng()
    {
        // The scan runs only while the list is empty, so a car without CaiDeng sensors is scanned
        // again on each call, and that case fails the task in Collide.
        if (caidengs.Count == 0)
        {
            foreach (var item in CarHJ.GetInstance().pSensors.Values)
            {
                // The exact-type match leaves out subclasses of CaiDeng.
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
    }

    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }
    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }
    public override void ResetEvent()
    {
        // The light coroutines are stopped, so none reports after the reset.
        base.ResetEvent();
        StopAllCoroutines();
        // Emptying checkList also ends any light coroutine that survives, at its next membership
        // check.
        checkList.Clear();
        CaozuoganCollision.Triggered = false;
        CaozuoganCollision.OutTrigger = false;
        foreach (TweenRotation item in trs)
        {
            item.enabled = false;
            item.ResetToBeginning();
            item.transform.localEulerAngles = Vector3.zero;
        }
    }

    private System.Collections.IEnumerator StartRun(SensorBase caideng)
    {
        // checkList is shared by every light coroutine, and removing this sensor from it elsewhere
        // ends this one.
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
            // The 200 s limit is real time from the coroutine's start, so Time.timeScale does not
            // affect it.
            if (Time.realtimeSinceStartup - nLighttime > 200)
            {
                checkList.Remove(caideng);
                if (checkList.Count == 0)
                {
                    TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jtxz_outoftime"));
                }

                yield break;
            }
            if (CaozuoganCollision.Triggered && (caideng.GetData() == (float)CaiDeng.Color.red || caideng.GetData() == (float)CaiDeng.Color.white))
            {
                break;
            }
            else
            {
                // The waiting phase polls once per frame until the collider is triggered and the
                // light shows red or white.
                yield return null;
            }
        }
        Greentime = 3;

        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng))
        {
            float nostate = caideng.GetData();
            // The light must switch to the other blink colour after 0.3 s: red becomes white and
            // white becomes red.
            nLinghtdata = (float)CaiDeng.Color.red + (float)CaiDeng.Color.white - nostate;
            yield return wait03Second;
            // A sample counts only when the light shows the expected other colour. Anything else
            // costs one from Greentime, so the fourth miss takes it from 3 to -1 and drops this
            // light.
            if (caideng.GetData() == nLinghtdata)
            {
                if (caideng.GetData() == (float)CaiDeng.Color.white || caideng.GetData() == (float)CaiDeng.Color.red)
                {
                    time += 1;
                }
                else
                {
                    Greentime -= 1;
                }
            }
            else
            {
                Greentime -= 1;
            }
            // One failed light leaves the task running while other lights are still tracked in
            // checkList.
            if (Greentime < 0)
            {
                checkList.Remove(caideng);
                if (checkList.Count == 0)
                {
                    TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jtxz_frequencywrong"));
                    StopAllCoroutines();
                }
                yield break;
            }
            // time starts at 1, so reaching 10 needs nine counted alternations, at least 2.7 s of
            // sampling. The collider's Lastime minus Firstime must also be at least 2 s.
            if (time >= 10 && eState.Equals(EvenState.Ongoing) && CaozuoganCollision.Lastime - CaozuoganCollision.Firstime >= 2)
            {
                MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("jtxz_tianxianopen"), 2);
                foreach (var item in trs)
                {
                    item.enabled = true;
                    item.PlayForward();
                }
                // Emptying checkList makes the other light coroutines exit during the 2 s wait, so
                // only this one reports success.
                checkList.Clear();
                yield return wait2Second;
                TaskSucess(SingletonObject<LocalizationManager>.instance.GetString("jtxz_tasksuccess") + score);
                StopAllCoroutines();
                yield break;
            }
        }
    }
}
