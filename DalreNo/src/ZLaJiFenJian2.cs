/*
 * Drives one pickable piece of rubbish: a colour code passed to SetColor is applied on the next
 * frame as a material and as the object's name. When ChuPengCollision has fired and detection is
 * switched on, a task starts along with a coroutine that tries to load the item into the car.
 * Loading waits until the CarCollision's Lastime minus Firstime exceeds 2. It then either reports
 * a full package, or puts showBox, renamed to the colour code, into the shared CarHJ package and
 * hides this object. SetStart and CloseStart gate both the trigger check and the waiting loop, and
 * ResetEvent empties the shared package along with the collision flags.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DalreNo;

public class ZLaJiFenJian2:EventBase2  {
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
    /// Requested colour code, which Update copies into color on the next frame. Both fields start
    /// at 0, which matches no case, so nothing is applied until SetColor gives a value from 1 to 4.
    /// </summary>
    private int setColor;
    //垃圾颜色
    private int color;
    private void Start()
    {
        this.ChuPengCollision.Triggered = false;
        this.ChuPengCollision.OutTrigger = false;
        MyStart(defaultScore);
    }
    private void Update()
    {
        // A code outside 1–4 is still copied into color but changes nothing else, and it is not
        // retried because the two fields now match. Example: SetColor(3) makes the next frame use
        // colorList[2] and rename the object to "3"; code 4 needs colorList to hold at least four
        // entries.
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
        // Returns the applied code, which lags SetColor until the next Update has run.
        return this.color;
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
        base.ResetEvent();
        SetCollisionClear();
        // The package belongs to the CarHJ singleton, so resetting this event also drops anything
        // other rubbish put into it.
        CarHJ.GetInstance().carPackage.Clear();
    }
    /// <summary>
    /// The task and the loading coroutine start only when ChuPengCollision has fired and detection
    /// is on, but the incoming event is added to collidedObjs on every call, whether or not
    /// anything started.
    /// </summary>
    public override void Collide(CollisionEvent collisionEvent)
    {
        //垃圾碰撞检测
        if (!collidedObjs.Contains(this.ChuPengCollision)&&this.ChuPengCollision.Triggered&&this.start)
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
        CarHJ carHJ = CarHJ.GetInstance();
        while (this.eState.Equals(EvenState.Ongoing)&&this.start)
        {
            // Loading is attempted only once this span exceeds 2; if detection is closed or the
            // state leaves Ongoing before then, the loop ends with nothing loaded.
            if (this.ChuPengCollision.Lastime - this.ChuPengCollision.Firstime > 2)
            {
                // The package holds one item: any existing entry gives the full message, and this
                // object stays active.
                if (carHJ.carPackage.Count >= 1)
                {
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljfj_packagefull"), 2);
                }
                else
                {
                    this.showBox.name = this.gameObject.name;
                    carHJ.carPackage.Add(this.showBox);
                    MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("zljfj_successpickup"), 2);
                    // Hiding the object ends this frame's processing; the loop exits through the
                    // break below.
                    this.gameObject.SetActive(false);
                }
                // Both branches leave the loop, so each coroutine makes a single attempt; another
                // attempt needs Collide to start a new coroutine.
                break;
            }
            yield return null;
        }
        yield break;
    }
}
