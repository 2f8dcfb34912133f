/*
 * Runs one colored sorting bin in a vehicle task. When the vehicle's ChuPengCollision fires at the
 * bin, Collide gathers the vehicle's CaiDeng sensors and starts one check coroutine per sensor:
 * RemoveCarry for SetColor 1 or 2, RemoveCarry2 for 3 or 4. The coroutines share checkList and
 * eState, so clearing checkList or leaving Ongoing stops them. The first one to see its blink
 * pattern held grades the single carried item by name against SetColor, changes the score and sets
 * Done or Undone. LaJiTongReset runs alongside, waits for the car to leave a 1.5-unit square
 * around the bin, then wipes the shared state; every method first defers to its static XLua
 * delegate when one is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using DalreNo;
using UnityEngine;
public class ZLaJiTong_B : EventBase2
{
    /// <summary>
    /// Indexed by SetColor - 1 in Start, so it needs at least SetColor entries for SetColor 1 to 4.
    /// </summary>
    public List<Material> colorList;
    private Material material;
    /// <summary>
    /// Bin color code 1 to 4. It picks the material, the check routine started in Collide, and the
    /// item name (its decimal string) that scores as correct; other values leave the material
    /// unchanged and start no check.
    /// </summary>
    public int SetColor;
    /// <summary>
    /// Its Triggered flag gates Collide and the first phase of both check routines, and its
    /// Firstime and Lastime bound the hold window a check must reach.
    /// </summary>
    public CarCollision ChuPengCollision;
    public GameObject LocalBlock;
    /// <summary>
    /// Sensors whose check routine is still running; a routine stops once its sensor is absent, so
    /// clearing the list ends all of them.
    /// </summary>
    private List<SensorBase> checkList;
    /// <summary>
    /// CaiDeng sensors found on the vehicle; filled only while empty, so it stays cached until
    /// LaJiTongResetRoutine clears it.
    /// </summary>
    private List<SensorBase> caidengs;
    /// <summary>
    /// One half-second wait shared by every check routine for sampling sensors.
    /// </summary>
    private WaitForSeconds waitFor0_5seconds;
    private bool flag;
    /// <summary>
    /// When assigned, this static XLua delegate replaces Start's body; each method below follows
    /// the same pattern with its own delegate.
    /// </summary>
    static XLua.__XLua_Gen_Delegate0 __Hotfix0_Start;
    void Start()
    {
        XLua.__XLua_Gen_Delegate0 __nativeFunction = ZLaJiTong_B.__Hotfix0_Start;
        if (__nativeFunction != null)
        {
            __nativeFunction(this);
            return;
        }
        base.MyStart(20);
        // Clearing the trigger flags here keeps a stale trigger from starting a check.
        this.ChuPengCollision.Triggered = false;
        this.ChuPengCollision.OutTrigger = false;
        this.flag = true;
        // Example: SetColor 3 takes colorList[2] and puts it on the first MeshRenderer found in
        // this object or its children.
        switch (this.SetColor)
        {
            case 1:
                this.material = this.colorList[0];
                base.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                break;
            case 2:
                this.material = this.colorList[1];
                base.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                break;
            case 3:
                this.material = this.colorList[2];
                base.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                break;
            case 4:
                this.material = this.colorList[3];
                base.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                break;
        }
    }
    static XLua.__XLua_Gen_Delegate6 __Hotfix0_Collide;
    public override void Collide(CollisionEvent collisionEvent)
    {
        XLua.__XLua_Gen_Delegate6 __nativeFunction = ZLaJiTong_B.__Hotfix0_Collide;
        if (__nativeFunction != null)
        {
            __nativeFunction(this, collisionEvent);
            return;
        }
        if (base.start)
        {
            // A check starts only while ChuPengCollision is triggered and absent from
            // collidedObjs, which SetCollisionClear empties.
            if (!this.collidedObjs.Contains(this.ChuPengCollision) && this.ChuPengCollision.Triggered)
            {
                this.TaskStartRun();
                // The reset coroutine starts before the sensor scan, so shared state is wiped when
                // the car leaves even if no sensor is found.
                base.StartCoroutine(this.LaJiTongReset());
                this.CheckCaiDeng();
                // With no CaiDeng on the vehicle, the carried items are dropped and the sorting
                // task is reported failed.
                if (this.caidengs.Count == 0)
                {
                    CarHJ.GetInstance().carPackage.Clear();
                    ZhjnTaskControler.LaJiFenJianFaild();
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_lackcaideng"), 2f);
                }
                else
                {
                    foreach (SensorBase sensorBase in this.caidengs)
                    {
                        // Colors 1 and 2 need a sensor switching between 2 and another value every
                        // half second; colors 3 and 4 need it alternating between 1 and 3.
                        switch (this.SetColor)
                        {
                            case 1:
                                base.StartCoroutine(this.RemoveCarry(sensorBase));
                                break;
                            case 2:
                                base.StartCoroutine(this.RemoveCarry(sensorBase));
                                break;
                            case 3:
                                base.StartCoroutine(this.RemoveCarry2(sensorBase));
                                break;
                            case 4:
                                base.StartCoroutine(this.RemoveCarry2(sensorBase));
                                break;
                        }
                    }
                }
            }
            // Every event seen while started is recorded, whether it triggered a check or not.
            this.collidedObjs.Add(collisionEvent);
        }
    }
    static XLua.__XLua_Gen_Delegate0 __Hotfix0_TaskStartRun;
    public override void TaskStartRun()
    {
        XLua.__XLua_Gen_Delegate0 __nativeFunction = ZLaJiTong_B.__Hotfix0_TaskStartRun;
        if (__nativeFunction != null)
        {
            __nativeFunction(this);
            return;
        }
        base.TaskStartRun();
    }
    static XLua.__XLua_Gen_Delegate6 __Hotfix0_TaskSucess;
    public override void TaskSucess(string sucessMsg)
    {
        XLua.__XLua_Gen_Delegate6 __nativeFunction = ZLaJiTong_B.__Hotfix0_TaskSucess;
        if (__nativeFunction != null)
        {
            __nativeFunction(this, sucessMsg);
            return;
        }
        base.TaskSucess(sucessMsg);
    }
    static XLua.__XLua_Gen_Delegate6 __Hotfix0_TaskFiled;
    public override void TaskFiled(string filedMsg)
    {
        XLua.__XLua_Gen_Delegate6 __nativeFunction = ZLaJiTong_B.__Hotfix0_TaskFiled;
        if (__nativeFunction != null)
        {
            __nativeFunction(this, filedMsg);
            return;
        }
        base.TaskFiled(filedMsg);
    }
    static XLua.__XLua_Gen_Delegate0 __Hotfix0_ResetEvent;
    public override void ResetEvent()
    {
        XLua.__XLua_Gen_Delegate0 __nativeFunction = ZLaJiTong_B.__Hotfix0_ResetEvent;
        if (__nativeFunction != null)
        {
            __nativeFunction(this);
            return;
        }
        // The task controller is reset before the base event state, then the trigger flags and
        // collidedObjs are cleared.
        ZhjnTaskControler.ResetTaskControl();
        base.ResetEvent();
        this.SetCollisionClear();
    }
    static XLua.__XLua_Gen_Delegate15 __Hotfix0_isOutLaJiTong;
    private bool isOutLaJiTong()
    {
        XLua.__XLua_Gen_Delegate15 __nativeFunction = ZLaJiTong_B.__Hotfix0_isOutLaJiTong;
        if (__nativeFunction != null)
        {
            return ((bool)(__nativeFunction(this)));
        }
        // Inside means both horizontal offsets are under 1.5, and y is ignored. Example: offsets x
        // 1.0 and z 2.0 return true because z is outside.
        var carPositionX = Mathf.Abs(CarHJ.GetInstance().transform.position.x - base.gameObject.transform.position.x);
        var carPositionZ = Mathf.Abs(CarHJ.GetInstance().transform.position.z - base.gameObject.transform.position.z);
        if (carPositionX < 1.5f && carPositionZ < 1.5f)
        {
            return false;
        }
        return true;
    }
    static XLua.__XLua_Gen_Delegate0 __Hotfix0_SetCollisionClear;
    /// <summary>
    /// Lets the next triggered Collide start a check again.
    /// </summary>
    public void SetCollisionClear()
    {
        XLua.__XLua_Gen_Delegate0 __nativeFunction = ZLaJiTong_B.__Hotfix0_SetCollisionClear;
        if (__nativeFunction != null)
        {
            __nativeFunction(this);
            return;
        }
        this.ChuPengCollision.Triggered = false;
        this.ChuPengCollision.OutTrigger = false;
        this.collidedObjs.Clear();
    }
    static XLua.__XLua_Gen_Delegate0 __Hotfix0_CheckCaiDeng;
    public void CheckCaiDeng()
    {
        XLua.__XLua_Gen_Delegate0 __nativeFunction = ZLaJiTong_B.__Hotfix0_CheckCaiDeng;
        if (__nativeFunction != null)
        {
            __nativeFunction(this);
            return;
        }
        // Rescans only when empty, so repeated collisions reuse the list until
        // LaJiTongResetRoutine clears it.
        if (this.caidengs.Count == 0)
        {
            foreach (SensorBase sensorBase in CarHJ.GetInstance().pSensors.Values)
            {
                // Exact type match, so subclasses of CaiDeng are not collected.
                if (object.Equals(sensorBase.GetType(), typeof(CaiDeng)))
                {
                    this.caidengs.Add(sensorBase);
                }
            }
        }
    }
    static XLua.__XLua_Gen_Delegate421 __Hotfix0_RemoveCarry2;
    private IEnumerator RemoveCarry2(SensorBase caideng)
    {
        XLua.__XLua_Gen_Delegate421 __nativeFunction = ZLaJiTong_B.__Hotfix0_RemoveCarry2;
        if (__nativeFunction != null)
        {
            return ((IEnumerator)(__nativeFunction(this, caideng)));
        }
        // RemoveCarry2 itself is not an iterator, so the hotfix check runs at call time and the
        // native body lives in the separate routine.
        return this.RemoveCarry2Routine(caideng);
    }
    private IEnumerator RemoveCarry2Routine(SensorBase caideng)
    {
        // Registering the sensor lets the reset, or a sibling routine that finishes, stop this
        // routine by removing or clearing it.
        this.checkList.Add(caideng);
        CarHJ car = CarHJ.GetInstance();
        // Phase one, checked each frame, waits until the trigger is set and the sensor reads 1 or
        // 3. If the car leaves or start drops, the second loop's condition fails too and the
        // routine ends.
        while (this.start && !this.isOutLaJiTong())
        {
            if (!this.checkList.Contains(caideng))
            {
                yield break;
            }
            if (!this.eState.Equals(SignBase.EvenState.Ongoing))
            {
                this.checkList.Remove(caideng);
                yield break;
            }
            if (this.ChuPengCollision.Triggered && ((caideng.GetData() == 1f) || (caideng.GetData() == 3f)))
            {
                break;
            }
            yield return null;
        }
        int checkCount = 0;
        int missCount = 3;
        while (this.eState.Equals(SignBase.EvenState.Ongoing) && this.checkList.Contains(caideng) && !this.isOutLaJiTong())
        {
            // The reading after half a second must be the other of 1 and 3: 1 expects 3, and 3
            // expects 1. A reading of 2 expects 2 but still counts as a miss, and 4 or more gives
            // an expected value of 0 or below.
            float expectedData = 4f - caideng.GetData();
            yield return this.waitFor0_5seconds;
            checkCount++;
            if ((caideng.GetData() != expectedData) || (caideng.GetData() == 2f) || (expectedData <= 0f))
            {
                // Three misses are tolerated and the fourth drops this sensor. Only the last
                // remaining sensor reports the failure, marks Undone and empties the package.
                missCount--;
                if (missCount < 0)
                {
                    this.checkList.Remove(caideng);
                    if (this.checkList.Count == 0)
                    {
                        MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_frequencywrong"), 2f);
                        this.eState = SignBase.EvenState.Undone;
                        car.carPackage.Clear();
                    }
                    yield break;
                }
                // Each tolerated miss restarts the hold window from now, so the 3-second span must
                // pass without a miss.
                this.ChuPengCollision.Firstime = Time.realtimeSinceStartup;
            }
            // Success needs Lastime - Firstime of at least 3 seconds, where Lastime is not set in
            // this class, and at least five samples, about 2.5 seconds.
            if (this.eState.Equals(SignBase.EvenState.Ongoing) && ((this.ChuPengCollision.Lastime - this.ChuPengCollision.Firstime) >= 3f) && (checkCount >= 5))
            {
                // Clearing the list stops every sibling routine, so only one of them grades the
                // delivery.
                this.checkList.Clear();
                // Exactly one carried item is required, and a GongRen item is refused before the
                // color comparison.
                if (car.carPackage.Count > 1)
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_package_excess"), 2f);
                    this.eState = SignBase.EvenState.Undone;
                    yield break;
                }
                if (car.carPackage.Count == 0)
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_package_empty"), 2f);
                    this.eState = SignBase.EvenState.Undone;
                    yield break;
                }
                if (car.carPackage[0].name == "GongRen")
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_gongren"), 2f);
                    this.eState = SignBase.EvenState.Undone;
                    yield break;
                }
                // An item named with the SetColor digits, such as "3", earns 20 points; any other
                // name loses 20.
                if (car.carPackage[0].name == this.SetColor.ToString())
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_success"), 2f);
                    car.score += 20;
                }
                else
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_wrong"), 2f);
                    car.score -= 20;
                }
                // The sorting task is switched off when the item's rubbish source is on its last
                // life; RubbishLife itself is not decremented here.
                if (car.carPackage[0].GetComponentInParent<ZLaJiFenJian_B>().Rubbish.GetComponent<ZLaJiFenJian2_B>().RubbishLife - 1 <= 0)
                {
                    ZhjnTaskControler.LaJiFenJianOff();
                }
                car.carPackage.Remove(car.carPackage[0]);
                // Leaving Ongoing also ends phase one of any routine still waiting.
                this.eState = SignBase.EvenState.Done;
                yield break;
            }
        }
    }
    static XLua.__XLua_Gen_Delegate421 __Hotfix0_RemoveCarry;
    private IEnumerator RemoveCarry(SensorBase caideng)
    {
        XLua.__XLua_Gen_Delegate421 __nativeFunction = ZLaJiTong_B.__Hotfix0_RemoveCarry;
        if (__nativeFunction != null)
        {
            return ((IEnumerator)(__nativeFunction(this, caideng)));
        }
        return this.RemoveCarryRoutine(caideng);
    }
    private IEnumerator RemoveCarryRoutine(SensorBase caideng)
    {
        this.checkList.Add(caideng);
        CarHJ car = CarHJ.GetInstance();
        // Phase one waits, each frame, for the trigger and a sensor reading of 2.
        while (this.start && !this.isOutLaJiTong())
        {
            if (!this.checkList.Contains(caideng))
            {
                yield break;
            }
            if (!this.eState.Equals(SignBase.EvenState.Ongoing))
            {
                this.checkList.Remove(caideng);
                yield break;
            }
            if (this.ChuPengCollision.Triggered && (caideng.GetData() == 2f))
            {
                break;
            }
            yield return null;
        }
        int checkCount = 0;
        int missCount = 3;
        while (this.eState.Equals(SignBase.EvenState.Ongoing) && this.checkList.Contains(caideng) && !this.isOutLaJiTong())
        {
            // wasOn records whether the sensor read anything but 2 before the half-second wait.
            bool wasOn;
            if (caideng.GetData() == 2f)
            {
                wasOn = false;
            }
            else
            {
                wasOn = true;
            }
            yield return this.waitFor0_5seconds;
            checkCount++;
            // A miss is a reading that did not change state: not 2 and still not 2, or 2 and still
            // 2. Example: 2 then 1 is fine, but 1 then 3 is a miss.
            if ((!wasOn || (caideng.GetData() != 2f)) && (wasOn || (caideng.GetData() == 2f)))
            {
                // Unlike RemoveCarry2, failure here leaves the carried items in place.
                missCount--;
                if (missCount < 0)
                {
                    this.checkList.Remove(caideng);
                    if (this.checkList.Count == 0)
                    {
                        MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_frequencywrong"), 2f);
                        this.eState = SignBase.EvenState.Undone;
                    }
                    yield break;
                }
                this.ChuPengCollision.Firstime = Time.realtimeSinceStartup;
            }
            // Same hold rule as RemoveCarry2, but this sensor must also still be registered.
            if (this.eState.Equals(SignBase.EvenState.Ongoing) && ((this.ChuPengCollision.Lastime - this.ChuPengCollision.Firstime) >= 3f) && this.checkList.Contains(caideng) && (checkCount >= 5))
            {
                this.checkList.Clear();
                if (car.carPackage.Count > 1)
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_package_excess"), 2f);
                    this.eState = SignBase.EvenState.Undone;
                    yield break;
                }
                if (car.carPackage.Count == 0)
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_package_empty"), 2f);
                    this.eState = SignBase.EvenState.Undone;
                    yield break;
                }
                // The color match is tested first, so GongRen is caught only when it does not
                // match.
                if (car.carPackage[0].name == this.SetColor.ToString())
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_success"), 2f);
                    car.score += 20;
                }
                else
                {
                    if (car.carPackage[0].name == "GongRen")
                    {
                        MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_gongren"), 2f);
                        // Exits after the message without changing eState or the package;
                        // checkList is already cleared, so the other routines stop too.
                        yield break;
                    }
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljt_throw_wrong"), 2f);
                    car.score -= 20;
                }
                if (car.carPackage[0].GetComponentInParent<ZLaJiFenJian_B>().Rubbish.GetComponent<ZLaJiFenJian2_B>().RubbishLife - 1 <= 0)
                {
                    ZhjnTaskControler.LaJiFenJianOff();
                }
                car.carPackage.Remove(car.carPackage[0]);
                this.eState = SignBase.EvenState.Done;
                yield break;
            }
        }
    }
    static XLua.__XLua_Gen_Delegate1 __Hotfix0_LaJiTongReset;
    private IEnumerator LaJiTongReset()
    {
        XLua.__XLua_Gen_Delegate1 __nativeFunction = ZLaJiTong_B.__Hotfix0_LaJiTongReset;
        if (__nativeFunction != null)
        {
            return ((IEnumerator)(__nativeFunction(this)));
        }
        return this.LaJiTongResetRoutine();
    }
    private IEnumerator LaJiTongResetRoutine()
    {
        // Polls each frame until the car leaves the bin square or start drops. It then clears the
        // trigger state, the cached sensors and checkList, which stops any running check, and
        // returns eState to NotStarted.
        while (!this.isOutLaJiTong() && this.start)
        {
            yield return null;
        }
        this.SetCollisionClear();
        this.caidengs.Clear();
        this.checkList.Clear();
        this.eState = SignBase.EvenState.NotStarted;
    }
    static XLua.__XLua_Gen_Delegate0 _c__Hotfix0_ctor;
    public ZLaJiTong_B()
    {
        // The fields are set before the hotfix check, so they exist even when the delegate
        // replaces the constructor body.
        this.checkList = new List<SensorBase>();
        this.caidengs = new List<SensorBase>();
        this.waitFor0_5seconds = new WaitForSeconds(0.5f);
        XLua.__XLua_Gen_Delegate0 __nativeFunction = ZLaJiTong_B._c__Hotfix0_ctor;
        if (__nativeFunction != null)
        {
            __nativeFunction(this);
            return;
        }
    }
    /// <summary>
    /// Calls the base implementation directly, skipping this class's override and its hotfix check;
    /// the wrappers below do the same for their methods.
    /// </summary>
    private void BaseCollide(CollisionEvent collisionEvent)
    {
        base.Collide(collisionEvent);
    }
    private void BaseTaskStartRun()
    {
        base.TaskStartRun();
    }
    private void BaseTaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }
    private void BaseTaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }
    private void BaseResetEvent()
    {
        base.ResetEvent();
    }
}
