/*
 * Runs a carry task: touching the shed collider puts the GongRen object into the car's package,
 * hides it and adds 20 points, and driving onto the yellow pad takes it back out. Update starts
 * the task when the car comes within 1.5 units of yellowbottomInBrick while NotStarted, and scores
 * it once the car leaves that square while Ongoing. collidedObjs remembers which colliders have
 * already fired, so each pickup or drop-off coroutine starts only on the first hit. When start
 * turns false, the event resets once and restores the pose saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZHuanWeiGongRen : EventBase2
{
    public int defaultScore = 0;
    public CarCollision ChuPengCollision;
    public CarCollision YellowbottomCollision;
    public GameObject yellowbottomInBrick; 
    public GameObject GongRen;
    public Transform yellowbottom;
    Vector3 oriEul;
    Vector3 oriP;
    bool isReset = false;
    // Start is called before the first frame update
    void Start()
    {
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        YellowbottomCollision.Triggered = false;
        YellowbottomCollision.OutTrigger = false;
        // These are saved once so ResetEvent can put the object back where the scene placed it.
        oriEul = this.gameObject.transform.localEulerAngles;
        oriP = this.gameObject.transform.localPosition;
        if(bottomRender) bottomRender.enabled = false;
        // Registers this event with every child CollisionEvent through SetParent.
        var events = GetComponentsInChildren<CollisionEvent>();
        foreach(var e in events){
            e.SetParent(this);
        }
        GongRen.SetActive(true);
        isReset = true;
    }

    /// <summary>
    /// Both branches test the two colliders' own flags rather than which event was passed in. The
    /// shed check wins when both apply, and the passed event is recorded either way.
    /// </summary>
    public override void Collide(CollisionEvent collisionEvent){
        if (!collidedObjs.Contains(ChuPengCollision) && ChuPengCollision.Triggered){
            StartCoroutine(StartCarry());
        }else if(!collidedObjs.Contains(YellowbottomCollision) && YellowbottomCollision.Triggered && !YellowbottomCollision.OutTrigger){
            StartCoroutine(EnterYellowBottom());
        }
        collidedObjs.Add(collisionEvent);
    }
    // Update is called once per frame
    public void Update()
    {
        if(start)
        {
            // Clearing isReset while running lets the else branch reset the event exactly once
            // after start turns false.
            if (start&&isReset)
            {
                isReset = false;
            }

            if (!isOutBlock() && eState.Equals(EvenState.NotStarted))
            {
                TaskStartRun();
            }
            else if(isOutBlock() && eState.Equals(EvenState.Ongoing))
            {
                // StartCount sets eState to Done before its first yield, so this branch runs only
                // once per run.
                StartCoroutine(StartCount());
            }
        }
        else{
            if(!isReset){
                ResetEvent();
                isReset = true;
            }
        }
    }
    
    bool isOutBlock(){
        var distanceX = Mathf.Abs(CarHJ.GetInstance().transform.position.x - yellowbottomInBrick.transform.position.x);
        var distanceZ = Mathf.Abs(CarHJ.GetInstance().transform.position.z - yellowbottomInBrick.transform.position.z);
        // For example, a car 1.2 units off in x and 0.5 in z is inside the square, so it counts as
        // in the block.
        if (distanceX < 1.5 && distanceZ < 1.5)
            return false;
        return true;
    }

    bool isOutBottom(){
        var distanceX = Mathf.Abs(CarHJ.GetInstance().transform.position.x - yellowbottom.position.x);
        var distanceZ = Mathf.Abs(CarHJ.GetInstance().transform.position.z - yellowbottom.position.z);
        // The pad uses a tighter 0.8 unit square than the block.
        if (distanceX < 0.8 && distanceZ < 0.8)
            return false;
        return true;
    }
        
    public override void TaskStartRun()
    {
        base.TaskStartRun();
        // A pad touch before the start is cleared so it does not block the drop-off.
        YellowbottomCollision.Triggered = false;
        YellowbottomCollision.OutTrigger = false;
        collidedObjs.Remove(YellowbottomCollision);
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
        base.ResetEvent();
        this.gameObject.transform.localEulerAngles = oriEul;
        this.gameObject.transform.localPosition = oriP;
        var car = CarHJ.GetInstance();
        if(car.carPackage.Contains(GongRen))
            car.carPackage.Remove(GongRen);
        GongRen.SetActive(true);
        collidedObjs.Clear();
        ChuPengCollision.Triggered = false;
        ChuPengCollision.OutTrigger = false;
        YellowbottomCollision.Triggered = false;
        YellowbottomCollision.OutTrigger = false;
    }



    IEnumerator EnterYellowBottom(){
        var car = CarHJ.GetInstance();
        // Polls each frame until the car is on the pad, and gives up without a message if the task
        // stops being Ongoing or start clears.
        while (start && eState.Equals(EvenState.Ongoing))
        {
            if (isOutBottom())
            {
                yield return null;
                continue;
            }
            if(car.carPackage.Contains(GongRen)){
                car.carPackage.Remove(GongRen);
                MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_successremove"), 2);
            }
            else{
                MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_notinpackage"), 2);
            }
            yield break;
        }
    }

    IEnumerator StartCarry(){
        var car = CarHJ.GetInstance();
        if(!car.carPackage.Contains(GongRen))
        {
            car.carPackage.Add(GongRen);
        }
        car.score+=20;
        MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_successtouch"), 2);
        GongRen.SetActive(false);
        // A pickup while the event is not running is undone by ResetEvent, which takes GongRen out
        // of the package and shows it again; the 20 points stay.
        if (!start)
        {
            ResetEvent();
        }
        yield break;
    }

    IEnumerator StartCount(){
        var car = CarHJ.GetInstance();
        // Success needs the shed touched and GongRen no longer in the package, that is, picked up
        // and then dropped on the pad.
        if(collidedObjs.Contains(ChuPengCollision) && !car.carPackage.Contains(GongRen)){
            MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_tasksuccess"), 2);
            CarHJ.GetInstance().score+=40;
        }
        else{
            MsgBox.ShowMsg(LocalizationManager.instance.GetString("zhwgr_taskfaild"), 2);
        }
        eState = EvenState.Done;
        // The shed counts as touched once the task is done, so no later touch picks the worker up.
        collidedObjs.Add(ChuPengCollision);
        yield break;
    }

}
