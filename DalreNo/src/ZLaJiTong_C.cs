/*
 * Drives a trash-bin task block. Start tints the bin meshes by SetColor. When the bin's trigger
 * collider fires while the event is started, Collide starts the task, gathers the car's CaiDeng
 * sensors and launches one checking coroutine per sensor, each sampling every half second. Bins 1
 * and 2 use RemoveCarry, which wants the reading to toggle between 2 and other values, while bins
 * 3 and 4 use RemoveCarry2, which wants it to toggle between 1 and 3. The coroutines share
 * checkList: the first to succeed clears it so the others stop, and failure is reported only when
 * the last one drops out. LaJiTongReset wipes all state once the car leaves the 1.5-unit square
 * around the bin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class ZLaJiTong_C : EventBase2
{
    /// <summary>
    /// Indexed 0 to 3 for SetColor 1 to 4, so it needs at least four entries.
    /// </summary>
    public List<Material> colorList;
    private Material material;
    public int SetColor;  // 设置垃圾桶颜色
    public CarCollision ChuPengCollision;  // 垃圾桶的出碰模型
    public GameObject Skin;  // 用于设置颜色的桶的模型
    public GameObject LocalBlock;  // block本身
    /// <summary>
    /// Sensors whose checking coroutine is still live; emptying it on success or reset makes every
    /// other coroutine for this bin exit on its next check.
    /// </summary>
    List<SensorBase> checkList;  // 检查完成度
    /// <summary>
    /// Filled lazily by CheckCaiDeng and cleared by LaJiTongReset, so the car's sensors are scanned
    /// once per visit.
    /// </summary>
    private List<SensorBase> caidengs;  // 场景内的所有caideng类型的传感器
    /// <summary>
    /// Cached and reused for every half-second sample in both checking coroutines.
    /// </summary>
    private WaitForSeconds waitFor0_5seconds;

    private bool flag;

    private void Start()
    {
        MyStart(20);
        // Both trigger flags start false; Collide only proceeds once Triggered is set again.
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        flag = true;
        
        // 垃圾桶染色
        var rds = Skin.GetComponentsInChildren<MeshRenderer>();
        // Only values 1 to 4 pick a material; any other value leaves material unassigned before it
        // is applied to every renderer.
        switch (SetColor)
        {
            case 1:       // 1：绿色 可回收垃圾
                material = colorList[0];
                break;
            case 2:       // 2：蓝色 有害垃圾
                material = colorList[1];
                break;
            case 3:       // 3：黄色 湿垃圾
                material = colorList[2];
                break;
            case 4:       // 4：白色 干垃圾
                material = colorList[3];
                break;                
        }
        for (int i = 0; i < rds.Length; i++)
        {
            rds[i].material = material;
        }
    }

  // 出碰垃圾桶进入条件触发
    public override void Collide(CollisionEvent collisionEvent)
    {
        if (start)
        {
            // Proceeds only while ChuPengCollision is absent from collidedObjs; every incoming
            // event is appended at the end, and only SetCollisionClear empties the list again.
            if (!collidedObjs.Contains(ChuPengCollision) && ChuPengCollision.Triggered)
            {
                TaskStartRun();
                // Runs alongside the checks and wipes all per-visit state once the car leaves the
                // bin square.
                StartCoroutine(LaJiTongReset());
                CheckCaiDeng();
                // The car has no CaiDeng sensor: the package is emptied and the sorting task fails
                // at once.
                if (caidengs.Count == 0)
                {
                    CarHJ.GetInstance().carPackage.Clear();
                    ZhjnTaskControler.LaJiFenJianFaild();
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_lackcaideng"),2);
                }
                else {
                    foreach(SensorBase item in caidengs)
                    {
                        // Each sensor gets its own coroutine; which one depends only on SetColor.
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
                        }
                    }    
                }                            
            }            
            collidedObjs.Add(collisionEvent); 
        }            
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
    }

     /// <summary>
     /// 正确完成任务
     /// </summary>
    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }

    /// <summary>
    /// 任务失败
    /// </summary>
    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }

    // 重置Event
    public override void ResetEvent()
    {
        // The task controller is reset first, then the base event, then the trigger flags and
        // collision list.
        ZhjnTaskControler.ResetTaskControl();
        base.ResetEvent();
        SetCollisionClear();
    }

    // 判断是否离开block，
    private bool isOutLaJiTong()
    {
        // This is a square test on X and Z with half-width 1.5, and height is ignored. A car
        // offset of (1.0, 1.4) is inside and returns false; an offset of (1.6, 0) is outside.
        float distanceX = Mathf.Abs(CarHJ.GetInstance().transform.position.x - this.gameObject.transform.position.x);
        float distanceZ = Mathf.Abs(CarHJ.GetInstance().transform.position.z - this.gameObject.transform.position.z);
        if (distanceX < 1.5 && distanceZ < 1.5)
            return false;
        return true;
    }

    public void SetCollisionClear()
    {
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        collidedObjs.Clear();
    }

    public void CheckCaiDeng()
    {
        // Scans only when the list is empty, so repeated calls add no duplicates; the exact type
        // match skips subclasses of CaiDeng.
        if (caidengs.Count == 0)
        {
            foreach (SensorBase item in CarHJ.GetInstance().pSensors.Values)
            {
                if (item.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(item);
                }
            }
        }
    }
    /// <summary>
    /// 出碰垃圾桶进入条件触发（湿垃圾桶和干垃圾桶使用）
    /// </summary>
    private IEnumerator RemoveCarry2(SensorBase caideng)
    {
        // Registered before waiting so the success clear and the last-survivor failure check both
        // see this sensor.
        checkList.Add(caideng);
        CarHJ car = CarHJ.GetInstance();
        // Waits frame by frame for the trigger and a reading of 1 or 3. If the car leaves the
        // square first, this loop ends and the checking loop below does not run.
        while (start && !isOutLaJiTong())
        {
            // Another coroutine already succeeded, or a reset cleared the list.
            if (!checkList.Contains(caideng))
            {
                yield break;
            }

            if (!eState.Equals(EvenState.Ongoing))
            {
                checkList.Remove(caideng);
                yield break;
            }

            if (ChuPengCollision.Triggered && (caideng.GetData() == 1 || caideng.GetData() == 3))
            {
                break;
            }
            yield return null;
        }
        int state = 0;  // 记录caideng在(1,3)之间正确切换的次数 达到5次表示完成
        int waittime = 3;  //超过waittime次 caideng 没有正确切换，表示异常，退出

        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng) && !isOutLaJiTong())
        {
            // A reading of 1 gives 3, and 3 gives 1. A reading of 4 gives 0 and 2 gives 2; both
            // are rejected below.
            float expected = 4f - caideng.GetData();  // caideng下一次应处于的状态（1与3交替）
            yield return waitFor0_5seconds;

            if (caideng.GetData() != expected || caideng.GetData() == 2 || expected <= 0)
            {
                // Each mismatch uses up one of three spares and restarts the count. The fourth
                // mismatch (3, 2, 1, 0, then -1) abandons this sensor.
                waittime -= 1;
                state = 0;
                // 异常结束流程
                if (waittime < 0)
                {
                    checkList.Remove(caideng);  // 将caideng模型从检测列表中删除
                    // Only the last remaining sensor reports failure, fails the event and empties
                    // the package.
                    if (checkList.Count == 0)  // 若检测列表为空表示该场景所有的caideng模型都失败了
                    {   
                        MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_frequencywrong"),2);
                        eState = EvenState.Undone;
                        car.carPackage.Clear();
                    }                                                
                    yield break;
                }

                // Restamped on every tolerated mismatch.
                ChuPengCollision.Firstime = Time.realtimeSinceStartup;
            }

            Debug.Log(string.Format("lasttime:{0},time{1}", ChuPengCollision.Lastime - ChuPengCollision.Firstime, state));
            // Also counts the sample just after a mismatch. After a reset to 0, this makes 1, so
            // four more matching samples, about two seconds, reach 5.
            state += 1;

            // 正常结束流程
            if (eState.Equals(EvenState.Ongoing) && state >= 5)
            {                  
                // Cleared before the package checks so sibling coroutines exit whatever the
                // outcome below.
                checkList.Clear();
                // 垃圾包里包裹超过1个，任务失败
                if (car.carPackage.Count > 1)
                {
                    // Exactly one package item is required; more or none fails the event without
                    // any score change.
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_package_excess"), 2);
                    eState = EvenState.Undone;
                    yield break;
                }
                // 任务失败，垃圾包里是空的垃圾
                if (car.carPackage.Count == 0)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_package_empty"), 2);
                    eState = EvenState.Undone;
                    yield break;
                }
                // 任务失败，垃圾包中是工人
                if (car.carPackage[0].name == "GongRen")
                {
                    // A worker in the package fails the event before any name match is tried.
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_gongren"), 2);
                    eState = EvenState.Undone;
                    yield break;
                }
                // 任务成功/失败                    
                if (car.carPackage[0].name == SetColor.ToString())
                {
                    // An item whose name equals SetColor as text, for example "3" for bin 3,
                    // scores +20; any other name costs 20.
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_success"), 2);
                    car.score += 20;
                }
                else
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_wrong"), 2);
                    car.score -= 20;
                }
                // 垃圾分拣机减去生命值
                if (car.carPackage[0].GetComponentInParent<ZLaJiFenJian_B>().Rubbish.GetComponent<ZLaJiFenJian2_B>().RubbishLife - 1 <= 0)
                {
                    // Turned off when the sorter's RubbishLife is 1 or less; the value itself is
                    // not changed here.
                    ZhjnTaskControler.LaJiFenJianOff();
                }
                // The scored item leaves the package and the event becomes Done, which ends the
                // first-phase wait of any sibling coroutine.
                car.carPackage.Remove(car.carPackage[0]);
                eState = EvenState.Done;
                yield break;
            }                
        }
    }
    /// <summary>
    /// 出碰垃圾桶进入条件触发（可回收垃圾桶和有害垃圾桶使用）
    /// </summary>
    private IEnumerator RemoveCarry(SensorBase caideng)
    {
        checkList.Add(caideng);
        CarHJ car = CarHJ.GetInstance();
        while (start && !isOutLaJiTong())
        {
            if (!checkList.Contains(caideng))
            {
                yield break;
            }

            if (!eState.Equals(EvenState.Ongoing))
            {
                checkList.Remove(caideng);
                yield break;
            }

            // Checking starts only once the trigger is set and the sensor reads 2.
            if (ChuPengCollision.Triggered && caideng.GetData() == 2)
            {
                break;
            }
            yield return null;
        }
        bool wasOn = false;  // wasOn 为True表示 caideng 应回到 2
        int state = 0;  // 记录检测次数 达到5次表示完成
        int waittime = 3;  //超过waittime次 caideng 状态不对，表示异常，退出

        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng) && !isOutLaJiTong())
        {
            // wasOn records the reading before the wait. The sample after it must differ: 2 then
            // non-2, or non-2 then 2.
            if (caideng.GetData() == 2)
            {
                wasOn = false;
            }
            else
            {
                wasOn = true;
            }
            yield return waitFor0_5seconds;

            // Counted on every sample, matched or not, so the count never restarts here.
            state += 1;        

            if ((!wasOn && caideng.GetData() == 2) || (wasOn && caideng.GetData() != 2))
            {
                // The fourth mismatch drops the sensor; unlike RemoveCarry2, the package is left
                // as it is when the last sensor fails.
                waittime -= 1;
                // 异常结束流程
                if (waittime < 0)
                {
                    checkList.Remove(caideng);  // 将caideng模型从检测列表中删除
                    if (checkList.Count == 0)  // 若检测列表为空表示该场景所有的caideng模型都失败了
                    {   
                        MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_frequencywrong"),2);
                        eState = EvenState.Undone;
                    }                                                
                    yield break;
                }

                // Moves the window start to now, so the 3-unit span tested below has to build up
                // again.
                ChuPengCollision.Firstime = Time.realtimeSinceStartup;
            }
            // 正常结束流程
            if (eState.Equals(EvenState.Ongoing) && ChuPengCollision.Lastime - ChuPengCollision.Firstime >= 3 && checkList.Contains(caideng) && state >= 5)
            {                  
                // Reached only after at least five samples and with ChuPengCollision.Lastime minus
                // Firstime at least 3.
                checkList.Clear();
                // 垃圾包里包裹超过1个，任务失败
                if (car.carPackage.Count > 1)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_package_excess"), 2);
                    eState = EvenState.Undone;
                    yield break;
                }
                // 任务失败，垃圾包里是空的垃圾
                if (car.carPackage.Count == 0)
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_package_empty"), 2);
                    eState = EvenState.Undone;
                    yield break;
                }
                // 任务成功/失败                    
                if (car.carPackage[0].name == SetColor.ToString())
                {
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_success"), 2);
                    car.score += 20;
                }
                else
                {
                    // 垃圾包中是工人
                    if (car.carPackage[0].name == "GongRen")
                    {
                        // Reached only when the name differs from SetColor. It shows the message
                        // and stops with no score change, no sorter check, and the item left in
                        // the package.
                        MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_gongren"), 2);
                        yield break;
                    }
                    MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_wrong"), 2);
                    car.score -= 20;
                }
                // 垃圾分拣机减去生命值
                if (car.carPackage[0].GetComponentInParent<ZLaJiFenJian_B>().Rubbish.GetComponent<ZLaJiFenJian2_B>().RubbishLife - 1 <= 0)
                {
                    ZhjnTaskControler.LaJiFenJianOff();
                }
                car.carPackage.Remove(car.carPackage[0]);
                eState = EvenState.Done;
                yield break;
            }                
        }  
    }


    /// <summary>
    /// 重进出碰垃圾桶触发
    /// </summary>
    private IEnumerator LaJiTongReset()
    {
        // Polls every frame until the car leaves the bin square or the event stops. Setting
        // NotStarted then lets the next entry begin a fresh run, and clearing checkList ends any
        // checking coroutine still waiting.
        while (!isOutLaJiTong() && start) {
            yield return null;
        }
        SetCollisionClear();
        caidengs.Clear();
        checkList.Clear();
        eState = EvenState.NotStarted;                
    }

    public ZLaJiTong_C()
    {
        // Created here so the lists exist before Start or any Collide call touches them.
        checkList = new List<SensorBase>();
        caidengs = new List<SensorBase>();
        waitFor0_5seconds = new WaitForSeconds(0.5f);
    }
}
