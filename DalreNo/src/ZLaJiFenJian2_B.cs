/*
 * Drives a piece of rubbish that can be loaded several times: RubbishLife counts the loads left
 * and is shown in textMesh. SetColor is applied on the next frame as a material and a name. A
 * qualifying trigger starts a task and a coroutine, which first takes the ZhjnTaskControler task
 * slot, reporting failures if another script holds it. It then waits for the CarCollision time
 * span to exceed 2 before loading showBox into the shared CarHJ package. Each load lowers
 * RubbishLife; at zero the event is marked Done, the object is hidden and later triggers start
 * nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalreNo;
using UnityEngine;

public class ZLaJiFenJian2_B : EventBase2
{
    //颜色列表
    public List<Material> colorList;
    //积分数
    public int defaultScore = 40;
    //垃圾碰撞
    public CarCollision ChuPengCollision;
    //判定成功物体
    public GameObject showBox;
    //垃圾材质
    private Material material;
    /// <summary>
    /// Requested colour code; Update copies it into color and applies it on the next frame, but
    /// codes outside 1–4 change only that copy.
    /// </summary>
    private int setColor;
    //垃圾颜色
    public int color;
    /// <summary>
    /// Loads left; it is set by SetRubbishLife and shown at Start, after each load and on
    /// ResetEvent. Nothing in this class restores it, so a reset shows whatever value was last set.
    /// </summary>
    internal int RubbishLife;
    public TextMesh textMesh;
    private void Start()
    {
        this.ChuPengCollision.Triggered = false;
        this.ChuPengCollision.OutTrigger = false;
        textMesh.text = RubbishLife.ToString();
        MyStart(defaultScore);
    }
    private void Update()
    {
        if (this.setColor != this.color)
        {
            this.color = this.setColor;
            switch (this.color)
            {
                case 1:
                    //可回收物材质（绿色）
                    this.material = this.colorList[0];
                    this.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                    this.gameObject.name = this.color.ToString();
                    break;
                case 2:
                    //厨余垃圾材质（黄色）
                    this.material = this.colorList[1];
                    this.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                    this.gameObject.name = this.color.ToString();
                    break;
                case 3:
                    //有害垃圾材质（红色）
                    this.material = this.colorList[2];
                    this.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                    this.gameObject.name = this.color.ToString();
                    break;
                case 4:
                    //其他垃圾材质（黑色）
                    this.material = this.colorList[3];
                    this.gameObject.GetComponentInChildren<MeshRenderer>().material = this.material;
                    this.gameObject.name = this.color.ToString();
                    break;
            }
        }
    }
    
    //设置垃圾颜色
    public void SetColor(int color)
    {
        this.setColor = color;
    }
    //获得垃圾颜色
    public int GetColot() {
        return this.color;
    }
    //设置垃圾生命值
    public void SetRubbishLife(int life)
    {
        this.RubbishLife = life;
    }
    //开启碰撞检测
    public void SetStart() {
        this.start = true;
    }
    //关闭碰撞检测
    public void CloseStart()
    {
        this.start = false;
    }
    public void SetCollisionClear() {
        this.ChuPengCollision.Triggered = false;
        this.ChuPengCollision.OutTrigger = false;
        this.collidedObjs.Clear();
    }
    public override void ResetEvent()
    {
        // The task slot is released first, then base state, collision flags and the shared
        // package; the label is refreshed last, so a life set with SetRubbishLife before this call
        // is the one displayed.
        ZhjnTaskControler.ResetTaskControl();
        base.ResetEvent();
        SetCollisionClear();
        CarHJ.GetInstance().carPackage.Clear();
        textMesh.text = RubbishLife.ToString();
    }
    /// <summary>
    /// Besides the trigger and detection checks, a Done event starts nothing, so used-up rubbish
    /// ignores the car even while still active.
    /// </summary>
    public override void Collide(CollisionEvent collisionEvent)
    {
        //垃圾碰撞检测
        if (!collidedObjs.Contains(this.ChuPengCollision)&&this.ChuPengCollision.Triggered&&this.start&&eState!=EvenState.Done)
        {
            this.TaskStartRun();
            StartCoroutine(this.StartCarry());
            
        }
        collidedObjs.Add(collisionEvent);

    }
    //任务开始
    public override void TaskStartRun()
    {
        base.TaskStartRun();
    }
    //任务成功
    public override void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }
    //任务失败
    public override void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }
    //垃圾存放
    private IEnumerator StartCarry()
    {
        // If the controller holds a different script, both of its task failures are reported
        // before this script claims the slot.
        if (ZhjnTaskControler.IsExistTask() && !ZhjnTaskControler.IsEqualScript(this))
        {
            ZhjnTaskControler.LaJiFenJianFaild();
            ZhjnTaskControler.QingLiZaWuFaild();
        }
        // The slot is claimed before any waiting, so it stays with this script even if the loop
        // ends without a load.
        ZhjnTaskControler.SetTaskOn(this);
        CarHJ carHJ = CarHJ.GetInstance();
        while (this.eState.Equals(EvenState.Ongoing)&&this.start)
        {
            if (this.ChuPengCollision.Lastime - this.ChuPengCollision.Firstime > 2)
            {
                if (carHJ.carPackage.Count >= 1)
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljfj_packagefull"), 2);
                    // A full package gives the slot back; a successful load keeps it.
                    ZhjnTaskControler.SetTaskOff(this); 
                }
                else
                {
                    this.showBox.name = this.gameObject.name;                   
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljfj_successpickup"), 2);
                    // Example: a life of 4 takes four successful loads, with the package emptied
                    // between them, before the branch below runs.
                    RubbishLife -= 1;
                    textMesh.text = RubbishLife.ToString();
                    carHJ.carPackage.Add(this.showBox);
                    if (RubbishLife <= 0)
                    {
                        // Done is set before hiding, so later Collide calls start no new loads,
                        // and the label is cleared so no count is left showing.
                        this.eState = EvenState.Done;
                        this.gameObject.SetActive(false);
                        textMesh.text = "";
                    }
                }
                break;
            }
            yield return null;
        }
        yield break;
    }
}
