/*
 * Runs a rubbish-bin task. SetColor tints the bin, the task starts whenever the car enters a
 * 3-by-3 square around the bin, and it drops back to not started when the car leaves. A contact on
 * ChuPengCollision starts one coroutine per CaiDeng sensor on the car: grey and blue bins (1, 2)
 * run RemoveCarry and green and red bins (3, 4) run RemoveCarry2. Each coroutine waits for a
 * starting reading, then samples every half second and scores the carried package once the reading
 * has switched correctly for three seconds. checkList is shared by these coroutines, and isReset
 * makes a stop reset the task only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// @module 垃圾桶拓展任务
/// </summary>
public class ZLaJiTong : EventBase2
{
    /// <summary>
    /// 单个垃圾桶的颜色列表
    /// </summary>
    /// <param><paramref name="colorList"/> 灰色垃圾桶,蓝色垃圾桶,绿色垃圾桶,红色垃圾桶</param>
    public List<Material> colorList;
    /// <summary>
    /// 垃圾桶材质变量
    /// </summary>
    private Material material;
    /// <summary>
    /// 垃圾桶颜色
    /// 1:灰色
    /// 2:蓝色
    /// 3:绿色
    /// 4:红色
    /// </summary>
    public int SetColor;
    /// <summary>
    /// 垃圾桶碰撞体判断
    /// </summary>
    public CarCollision ChuPengCollision;
    /// <summary>
    /// 地面物体
    /// </summary>
    public GameObject LocalBlock;
    /// <summary>
    /// 正在检测的传感器队列
    /// </summary>
    private List<SensorBase> checkList = new List<SensorBase>();
    /// <summary>
    /// 小车传感器队列
    /// </summary>
    private List<SensorBase> caidengs = new List<SensorBase>();
    /// <summary>
    /// 等待设定的时间
    /// </summary>
    private WaitForSeconds waitFor0_5seconds = new WaitForSeconds(0.5f);
    /// <summary>
    /// 判断是否第一次离开垃圾桶
    /// </summary>
    private bool isReset;
    /// <summary>
    /// 初始判断
    /// </summary>
    void Start()
    {
        MyStart(20);
        // Contact flags are cleared before the first Update so a stale contact cannot start sensor
        // checks.
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        isReset = true;
        // SetColor 1 to 4 picks colorList[0] to [3], so 3 gives the third material. Any other
        // value leaves the child renderer's material as it is.
        switch (SetColor)
        {
            case 1:
                material = colorList[0];
                this.gameObject.GetComponentInChildren<MeshRenderer>().material = material;
                break;
            case 2:
                material = colorList[1];
                this.gameObject.GetComponentInChildren<MeshRenderer>().material = material;
                break;
            case 3:
                material = colorList[2];
                this.gameObject.GetComponentInChildren<MeshRenderer>().material = material;
                break;
            case 4:
                material = colorList[3];
                this.gameObject.GetComponentInChildren<MeshRenderer>().material = material;
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// 添加更新
    /// </summary>
    public void Update()
    {
        if (start)
        {
            // Clearing isReset on a running frame arms the one-time reset in the else branch for
            // the next stop.
            if (start && isReset)
            {
                isReset = false;
            }
            // Entering the square starts the task only from NotStarted, so it is not restarted
            // while Ongoing.
            if (!isOutLaJiTong() && this.eState.Equals(EvenState.NotStarted))
            {
                TaskStartRun();
            }

            // Leaving while Ongoing clears contacts and returns to NotStarted, so the next entry
            // starts the task again. Running coroutines also test isOutLaJiTong and end on their
            // own.
            if (isOutLaJiTong() && this.eState.Equals(EvenState.Ongoing))
            {

                SetCollisionClear();
                this.eState = EvenState.NotStarted;
            }
        }
        else
        {
            // When the task is stopped, this resets once per stop; isReset stops it repeating every
            // frame.
            if (isReset == false)
            {
                ResetEvent();
                isReset = true;
            }
        }
    }
    /// <summary>
    /// 里程碑碰撞方法
    /// 通过传感器判断事件是否完成
    /// </summary>
    /// <param name="collisionEvent">碰撞信息</param>
    public override void Collide(CollisionEvent collisionEvent)
    {
        // Checks start only while ChuPengCollision is triggered and not yet in collidedObjs. Each
        // event is added to collidedObjs below whether or not checks start.
        if (!collidedObjs.Contains(ChuPengCollision) && ChuPengCollision.Triggered)
        {

            CheckCaiDeng();
            if (caidengs.Count == 0)
            {
                // Having no CaiDeng sensor fails the task at once.
                TaskFiled(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_lackcaideng"));
            }
            else
            {
                // Each sensor gets its own coroutine, and any other SetColor value starts nothing.
                foreach (var item in caidengs)
                {
                    switch (SetColor)
                    {
                        case 1:
                            StartCoroutine(RemoveCarry(item));
                            break;
                        case 2:
                            StartCoroutine(RemoveCarry(item));
                            break;
                        case 3:
                            StartCoroutine(RemoveCarry2(item));
                            break;
                        case 4:
                            StartCoroutine(RemoveCarry2(item));
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        collidedObjs.Add(collisionEvent);
    }
    /// <summary>
    /// 任务开始
    /// </summary>
    public override void TaskStartRun()
    {
        base.TaskStartRun();
    }
    /// <summary>
    /// 任务成功
    /// </summary>
    /// <param name="sucessMsg">成功消息</param>
    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }
    /// <summary>
    /// 任务失败
    /// </summary>
    /// <param name="filedMsg">失败消息</param>
    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }
    /// <summary>
    /// 重置事件
    /// </summary>
    public override void ResetEvent()
    {
        base.ResetEvent();
        // Dropping the contact flags and collidedObjs keeps a stale hit from starting checks after
        // the reset.
        SetCollisionClear();
    }
    /// <summary>
    /// 是否离开垃圾桶
    /// </summary>
    /// <returns>离开或未离开</returns>

    bool isOutLaJiTong()
    {
        // X and z are compared separately, giving a square of side 3 and ignoring height. For
        // example, a car offset of (1.0, 2.0) has distanceZ 2.0, which is not under 1.5, so the
        // car counts as out.
        var distanceX = Mathf.Abs(CarHJ.GetInstance().transform.position.x - this.gameObject.transform.position.x);
        var distanceZ = Mathf.Abs(CarHJ.GetInstance().transform.position.z - this.gameObject.transform.position.z);
        if ((distanceX < 1.5) && (distanceZ < 1.5))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 碰撞清零
    /// </summary>
    public void SetCollisionClear()
    {
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        // Emptying collidedObjs lets Collide start checks again on the next trigger.
        collidedObjs.Clear();
    }
    /// <summary>
    /// 查找小车上的彩灯传感器
    /// </summary>
    public void CheckCaiDeng()
    {

        {
            // The search runs only while caidengs is empty, and nothing here empties it, so the
            // first non-empty result is reused for later contacts.
            if (caidengs.Count == 0)
            {
                foreach (var sensor in CarHJ.GetInstance().pSensors.Values)
                {
                    // This is an exact type match, so sensors of a class derived from CaiDeng are
                    // not picked.
                    if (Equals(sensor.GetType(), typeof(CaiDeng)))
                        caidengs.Add(sensor);
                }
            }
        }
    }
    /// <summary>
    /// 是否放入红绿垃圾桶
    /// </summary>
    /// <param name="caideng">包装</param>
    /// <returns>成功放入包装盒或未成功</returns>
    IEnumerator RemoveCarry2(SensorBase caideng)
    {
        // A sensor stays under check while it is in checkList. Removing it, or clearing the list,
        // makes this coroutine quit at its next test.
        this.checkList.Add(caideng);
        CarHJ carhj = CarHJ.GetInstance();
        float lastdata;
        while (this.start && !isOutLaJiTong())
        {
            if (!checkList.Contains(caideng))
            {
                yield break;
            }
            if (!this.eState.Equals(EvenState.Ongoing))
            {
                yield break;
            }
            // Checking begins on the first frame that is triggered with a reading of 1 or 3.
            if (ChuPengCollision.Triggered && (caideng.GetData() == 1f || caideng.GetData() == 3f))
            {
                break;
            }
            yield return null;
        }
        // Three misses are tolerated: remain goes 2, 1, 0, and the fourth miss takes it to -1 and
        // drops this sensor.
        var remain = 3;
        while (this.eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng) && !isOutLaJiTong())
        {
            // lastdata is the reading expected next: 1 expects 3 and 3 expects 1. A reading of 4
            // gives 0, which the test below counts as a miss.
            lastdata = 4 - caideng.GetData();
            yield return waitFor0_5seconds;
            // A miss is a reading that did not switch as expected, or a reading of 2. Each
            // tolerated miss sets Firstime to now, restarting the three-second hold.
            if (caideng.GetData() != lastdata || caideng.GetData() == 2f || lastdata <= 0f)
            {
                remain--;
                if (remain < 0)
                {
                    checkList.Remove(caideng);
                    // The task fails only when the last sensor under check drops out, and
                    // StopAllCoroutines then ends every check on this bin.
                    if (checkList.Count == 0)
                    {
                        TaskFiled(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_frequencywrong"));
                        this.StopAllCoroutines();
                    }
                    yield break;
                }
                else
                    ChuPengCollision.Firstime = Time.realtimeSinceStartup;

            }

            // The package is judged once ChuPengCollision's Lastime is at least three seconds past
            // Firstime.
            if (this.eState.Equals(EvenState.Ongoing) && ChuPengCollision.Lastime - ChuPengCollision.Firstime >= 3f)
            {
                // With too many or no packages, the coroutine only shows a message and ends,
                // leaving the package, checkList and task state unchanged.
                if (carhj.carPackage.Count > 1)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_packagexcess"), 2);
                    yield break;
                }
                else if (carhj.carPackage.Count == 0)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_package_empty"), 2);
                    yield break;
                }
                else if (carhj.carPackage[0].name == SetColor.ToString() /*包装盒颜色要等于垃圾桶的颜色*/)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_rubbish_throw_success"), 2f);
                    carhj.score += 20;
                }
                else
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_wrong"), 2);
                    carhj.score -= 20;
                }
                // After a judged drop, the package is emptied and every other sensor's coroutine
                // is stopped, so one drop is scored once.
                carhj.carPackage.Clear();
                this.checkList.Clear();
                this.StopAllCoroutines();
                yield break;
            }
        }
        yield break;
    }

    /// <summary>
    /// 是否放入灰蓝垃圾桶
    /// </summary>
    /// <param name="caideng">包装</param>
    /// <returns>成功放入包装盒或未成功</returns>
    IEnumerator RemoveCarry(SensorBase caideng)
    {
        // The flow matches RemoveCarry2, but the starting reading and the switching rule are based
        // on the value 2.
        this.checkList.Add(caideng);
        var carhj = CarHJ.GetInstance();
        bool wasOn = false; //上一帧传感器数据是否不为2
        while (this.start && !isOutLaJiTong())
        {
            if (!checkList.Contains(caideng))
            {
                yield break;
            }
            if (!this.eState.Equals(EvenState.Ongoing))
            {
                yield break;
            }
            // Checking starts on the first triggered frame with a reading of 2, so the first
            // sample has wasOn false.
            if (ChuPengCollision.Triggered && caideng.GetData() == 2f)
            {
                break;
            }
            yield return null;
        }
        var remain = 3;
        // Grey and blue bins expect the reading to alternate between 2 and anything else every
        // half second; wasOn records whether the previous sample was not 2, so two equal kinds
        // of sample in a row count as a miss.
        while (this.eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng) && !isOutLaJiTong())
        {
            wasOn = true;
            if (caideng.GetData() == 2f)
            {
                wasOn = false;
            }
            yield return waitFor0_5seconds;
            if (wasOn)
            {
                if (caideng.GetData() != 2f)
                {
                    // As in RemoveCarry2, a tolerated miss restarts the hold through Firstime, and
                    // the fourth miss drops the sensor.
                    remain--;
                    if (remain < 0)
                    {
                        checkList.Remove(caideng);
                        if (checkList.Count == 0)
                        {
                            TaskFiled(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_frequencywrong"));
                            this.StopAllCoroutines();
                        }
                        yield break;
                    }
                    else
                        ChuPengCollision.Firstime = Time.realtimeSinceStartup;
                }
            }
            else
            {
                if (caideng.GetData() == 2f)
                {
                    remain--;
                    if (remain < 0)
                    {
                        checkList.Remove(caideng);
                        if (checkList.Count == 0)
                        {
                            TaskFiled(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_frequencywrong"));
                            this.StopAllCoroutines();
                        }
                        yield break;
                    }
                    else
                        ChuPengCollision.Firstime = Time.realtimeSinceStartup;
                }

            }
            // The hold test and package judging match RemoveCarry2: +20 for a package named after
            // SetColor, -20 otherwise.
            if (this.eState.Equals(EvenState.Ongoing) && ChuPengCollision.Lastime - ChuPengCollision.Firstime >= 3f)
            {
                if (carhj.carPackage.Count > 1)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_package_excess"), 2);
                    yield break;
                }
                else if (carhj.carPackage.Count == 0)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_package_empty"), 2);
                    yield break;
                }
                else if (carhj.carPackage[0].name == SetColor.ToString() /*包装盒颜色要等于垃圾桶的颜色*/)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_success"), 2);
                    carhj.score += 20;
                }
                else
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_wrong"), 2);
                    carhj.score -= 20;
                }
                carhj.carPackage.Clear();
                this.checkList.Clear();
                this.StopAllCoroutines();
                yield break;
            }
        }
        yield break;
    }
}
