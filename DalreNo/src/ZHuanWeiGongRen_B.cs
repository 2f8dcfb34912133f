/*
 * Runs a worker-transfer task: touching the shed collider puts GongRen into the car's package, and
 * driving onto the yellowbottom area while the task is Ongoing drops the worker there. Leaving the
 * 1.5-unit square around yellowbottomInBrick scores the task. Start hands each child
 * CollisionEvent to this component, so hits come back through Collide, which launches the
 * StartCarry or EnterYellowBottom coroutines. Update checks the car's position every frame to
 * start the task, score it through StartCount, or call ResetEvent once after the run stops, with
 * isReset guarding that single reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZHuanWeiGongRen_B : EventBase2
{
    //任务分数
    public int defaultScore;

    public CarCollision ChuPengCollision;

    public CarCollision YellowbottomCollision;

    public GameObject yellowbottomInBrick;

    public GameObject GongRen;

    public GameObject GongRenArrive;

    public Transform yellowbottom;

    /// <summary>
    /// Start captures the pose so ResetEvent can put the object back exactly.
    /// </summary>
    private Vector3 oriEul; //原始角度

    private Vector3 oriP; //原始坐标

    /// <summary>
    /// True while the event sits in its reset state; Update clears it on the first frame of a run
    /// and sets it again after the reset that follows the run's end, so ResetEvent runs once per
    /// stop.
    /// </summary>
    private bool isReset;

    void Start()
    {
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        YellowbottomCollision.Triggered = false;
        YellowbottomCollision.OutTrigger = false;
        if (GongRenArrive) GongRenArrive.SetActive(false);
        oriEul = gameObject.transform.localEulerAngles;
        oriP = gameObject.transform.localPosition;
        // 重置碰撞体
        if (bottomRender)
        {
            bottomRender.enabled = false;
        }

        // Without this registration the children's hits would never reach Collide.
        CollisionEvent[] CEarr = GetComponentsInChildren<CollisionEvent>();
        foreach (CollisionEvent CE in CEarr)
        {
            CE.SetParent(this);
        }

        GongRen.SetActive(true);
        isReset = true;
    }

    /// <summary>
    /// Each collider counts only while it is still absent from collidedObjs, and the shed branch
    /// wins when both qualify; the drop branch also needs OutTrigger false and the task Ongoing,
    /// which TaskStartRun prepares.
    /// </summary>
    public override void Collide(CollisionEvent collisionEvent)
    {
        // 触发距离提示
        if (!this.collidedObjs.Contains(ChuPengCollision) && ChuPengCollision.Triggered)
        {
            StartCoroutine(StartCarry());
        }
        else if (!this.collidedObjs.Contains(YellowbottomCollision)
                 && YellowbottomCollision.Triggered
                 && !YellowbottomCollision.OutTrigger
                 && this.eState.Equals(EvenState.Ongoing))
        {
            StartCoroutine(EnterYellowBottom());
        }

        // Recorded after the checks, so the hit that starts a coroutine does not block itself, but
        // blocks any repeat of that collider.
        this.collidedObjs.Add(collisionEvent);
    }

    // Update is called once per frame
    public void Update()
    {
        if (this.start)
        {
            if (isReset)
            {
                isReset = false;
            }

            if (!isOutBlock() && this.eState.Equals(EvenState.NotStarted))
            {
                TaskStartRun();
            }
            else if (isOutBlock() && this.eState.Equals(EvenState.Ongoing))
            {
                // StartCount reaches its yield break within this call and sets eState to Done, so
                // the next frame does not score again.
                StartCoroutine(StartCount());
            }
        }
        else
        {
            // After a stop the reset waits until the car is outside the block.
            if (!isReset
                && isOutBlock())
            {
                ResetEvent();
                isReset = true;
            }
        }
    }

    /// <summary>
    /// Square test per axis, not a circle: a car 1.0 away in x and 2.0 in z counts as outside.
    /// </summary>
    private bool isOutBlock()
    {
        float distanceX = Mathf.Abs(CarHJ.GetInstance().gameObject.transform.position.x - yellowbottomInBrick.transform.position.x);
        float distanceZ = Mathf.Abs(CarHJ.GetInstance().gameObject.transform.position.z - yellowbottomInBrick.transform.position.z);
        // 允许事件触发和完成是否方块，是否前门的小范围
        if (distanceX < 1.5 && distanceZ < 1.5)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The margin is 30% of the mesh bounds per axis; a bottom 2 units wide in x gives 0.6.
    /// </summary>
    private bool isOutBottom()
    {
        float distanceX = Mathf.Abs(CarHJ.GetInstance().gameObject.transform.position.x - yellowbottom.position.x);
        float distanceZ = Mathf.Abs(CarHJ.GetInstance().gameObject.transform.position.z - yellowbottom.position.z);
        if (distanceX < 0.3 * yellowbottom.GetComponent<MeshRenderer>().bounds.size.x
            && distanceZ < 0.3 * yellowbottom.GetComponent<MeshRenderer>().bounds.size.z)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Polls once per frame until the car is inside the bottom, then shows one message and ends
    /// whether or not the worker was carried; it ends silently if the run stops or the task leaves
    /// Ongoing.
    /// </summary>
    IEnumerator EnterYellowBottom()
    {
        CarHJ car = CarHJ.GetInstance();
        while (this.start && this.eState.Equals(EvenState.Ongoing))
        {
            if (!isOutBottom())
            {
                if (car.carPackage.Contains(GongRen))
                {
                    car.carPackage.Remove(GongRen);

                    if(GongRenArrive)
                    {
                        GongRenArrive.SetActive(true);
                    }

                    MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_successremove"), 2);
                    yield break;
                }
                else
                {
                    MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_notinpackage"), 2);
                    yield break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Clearing the drop collider's flags and record lets each new task start trigger a drop again.
    /// </summary>
    public override void TaskStartRun()
    {
        base.TaskStartRun();
        YellowbottomCollision.Triggered = false;
        YellowbottomCollision.OutTrigger = false;
        if (collidedObjs.Contains(YellowbottomCollision))
        {
            collidedObjs.Remove(YellowbottomCollision);
        }
    }

    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }

    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }

    /// <summary>
    /// Brings everything back to the state Start left: pose, a visible worker outside the package,
    /// no recorded hits and cleared collider flags.
    /// </summary>
    public override void ResetEvent()
    {
        base.ResetEvent();
        ZhjnTaskControler.ResetTaskControl();
        // 复位
        gameObject.transform.localEulerAngles = oriEul;
        gameObject.transform.localPosition = oriP;
        CarHJ car = CarHJ.GetInstance();
        if(car.carPackage.Contains(GongRen))
        {
            car.carPackage.Remove(GongRen);
        }
        GongRen.SetActive(true);
        collidedObjs.Clear();
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        YellowbottomCollision.Triggered = false;
        YellowbottomCollision.OutTrigger = false;
        if (GongRenArrive) GongRenArrive.SetActive(false);
    }

    /// <summary>
    /// 开始数
    /// </summary>
    IEnumerator StartCount()
    {
        if (ZhjnTaskControler.IsExistTask())
        {
            ZhjnTaskControler.QingLiZaWuFaild();
            ZhjnTaskControler.LaJiFenJianFaild();
        }

        CarHJ car = CarHJ.GetInstance();
        // Success needs the shed touched and the worker already dropped by EnterYellowBottom;
        // failure empties the whole package.
        if (collidedObjs.Contains(ChuPengCollision) && !car.carPackage.Contains(GongRen))
        {
            MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_tasksuccess"), 2);
            car.score += 40;
        }
        else
        {
            MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_taskfaild"), 2);
            car.carPackage.Clear();
        }

        ZhjnTaskControler.SetTaskOff(this);
        this.eState = EvenState.Done;
        GongRen.SetActive(false);
        // Marking the shed collider as triggered and touched after scoring is undone only by
        // ResetEvent, so no later collision picks the worker up.
        ChuPengCollision.Triggered = true;
        ChuPengCollision.OutTrigger = true;
        this.collidedObjs.Add(ChuPengCollision);
        yield break;
    }

    private IEnumerator StartCarry()
    {
        if (ZhjnTaskControler.IsExistTask())
        {
            ZhjnTaskControler.QingLiZaWuFaild();
            ZhjnTaskControler.LaJiFenJianFaild();
        }

        ZhjnTaskControler.SetTaskOn(this);

        CarHJ car = CarHJ.GetInstance();

        // The guard keeps a second carry from adding the worker twice.
        if (!car.carPackage.Contains(GongRen))
        {
            car.carPackage.Add(GongRen);
        }

        car.score += 20;
        MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_successtouch"), 2);
        GongRen.SetActive(false);
        // A touch while the run is not started is undone at once; the worker leaves the package
        // and reappears, but the 20 points stay added.
        if (!this.start)
        {
            ResetEvent();
        }

        yield break;
    }
}
