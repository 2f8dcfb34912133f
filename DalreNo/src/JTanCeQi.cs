/*
 * Runs a two-stage task on CaiDeng light sensors. In stage one, a collision after
 * CangmensuoCollison triggers starts a StartRun coroutine per sensor; the first sensor to show
 * blue wins, and holding the Cangmensuo contact over 0.9 seconds plays trs[0] and sets
 * IsOpenCangmensuo. That flag gates stage two, where StartRun2 needs red and a Caozuogan contact
 * over 1.9 seconds, then plays trs[1] and wakes obj's Rigidbody. A winning light that changes
 * colour fails the task, and a collision while SphereOnGroundCollison is triggered ends it in
 * success.
 */
using UnityEngine;
using System.Collections;
using DalreNo;

public class JTanCeQi : EventBase2
{
    public  int				defaultScore = 80;
    public  CarCollision	CangmensuoCollison;
    public  CarCollision	CaozuoganCollison;	
    public  TriggerBottomCollision	SphereOnGroundCollison;

    public  Transform		obj;

    [SerializeField]
    private TweenRotation[] trs;


    /// <summary>
    /// Coroutines of the current stage still running; the failure check uses its count.
    /// </summary>
    private System.Collections.Generic.List<SensorBase>	checkList = new System.Collections.Generic.List<SensorBase>();
    /// <summary>
    /// CaiDeng sensor cache; the stage-two branch clears it to force a fresh scan.
    /// </summary>
    private System.Collections.Generic.List<SensorBase>	caidengs = new System.Collections.Generic.List<SensorBase>();


    void Start()
    {
        this.CangmensuoCollison.Triggered	= false;
        this.CangmensuoCollison.OutTrigger	= false;

        this.CaozuoganCollison.Triggered		= false;
        this.CaozuoganCollison.OutTrigger		= false;

        this.CoroutineContro = false;
        this.CoroutineContro2 = false;

        this.SphereOnGroundCollison.Triggered		= false;
        this.SphereOnGroundCollison.OutTrigger		= false;

        this.IsOpenCangmensuo = false;

        this.oriP = this.obj.localPosition;
        this.oriEul = this.obj.localEulerAngles;

        this.rd = this.obj.GetComponent<Rigidbody>();

        // Kinematic keeps obj still until TaskStartRun.
        this.rd.isKinematic = true;

        this.MyStart(this.defaultScore);

        // Tweens are only disabled here; ResetEvent also rewinds them and zeroes their rotation.
        foreach (TweenRotation tr in this.trs)
        {
            tr.enabled = false;
        }
    }


    // Update is called once per frame
    void Update()
    {
    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        // The branches are tried in order, so the Cangmensuo branch wins whenever its conditions
        // hold, and the Caozuogan branch runs only when they do not.
        if( this.collidedObjs.Count==0 && this.eState.Equals(EvenState.NotStarted) )
        {
            this.TaskStartRun();	// 任务开始 触发碰撞
        }

        else if( !this.collidedObjs.Contains(this.CangmensuoCollison)	&& 
                 this.CangmensuoCollison.Triggered				&& 
                 this.eState.Equals(EvenState.Ongoing) )
        {
            this.CheckCaiDeng();

            if( this.caidengs.Count==0 )
                this.TaskFiled(SingletonObject<LocalizationManager>.instance.GetString ("jtcq_lackcaideng"));
            else
            {
                foreach(SensorBase caideng in this.caidengs)
                {
                    this.StartCoroutine(this.StartRun(caideng));
                }
            }
        }
        else if( !this.collidedObjs.Contains(this.CaozuoganCollison) && 
                 this.CaozuoganCollison.Triggered				&& 
                 this.CangmensuoCollison.OutTrigger				&&
                 this.IsOpenCangmensuo					&&
                 this.eState.Equals(EvenState.Ongoing) )
        {
            // Stops any stage-one coroutines still running and rebuilds the sensor list before
            // starting StartRun2 on each sensor.
            this.StopAllCoroutines();

            this.checkList.Clear();
            this.caidengs.Clear();

            this.CheckCaiDeng();

            if( this.caidengs.Count==0 )
                this.TaskFiled(SingletonObject<LocalizationManager>.instance.GetString ("jtcq_lackcaideng"));
            else
            {
                foreach(SensorBase caideng in this.caidengs)
                {
                    this.StartCoroutine(this.StartRun2(caideng));
                }
            }
        }
        else if( this.SphereOnGroundCollison.Triggered && this.eState.Equals(EvenState.Ongoing) )
        {
            this.TaskSucess(SingletonObject<LocalizationManager>.instance.GetString ("jtcq_tasksuccess")+this.score);
        }
        this.collidedObjs.Add(collisionEvent);
    }

    IEnumerator StartRun(SensorBase caideng)
    {
        this.checkList.Add(caideng);

        while( this.eState.Equals(EvenState.Ongoing) )
        {
            // Another coroutine has already won stage one, so this one drops out.
            if( this.CoroutineContro )
            {
                this.checkList.Remove(caideng);
                yield break;
            }

            if( this.CangmensuoCollison.Triggered && caideng.GetData()==(float)CaiDeng.Color.blue )
                break;

            yield return null;
        }

        // Set with no yield after the break, so any other coroutine checking later, even in the
        // same frame, sees it and exits; the flag stays true until ResetEvent.
        this.CoroutineContro = true;

        while( this.eState.Equals(EvenState.Ongoing) )
        {
            // The winning light must stay blue; if it changes and no other coroutine remains in
            // checkList, the task fails.
            if( caideng.GetData() != (float)CaiDeng.Color.blue )
            {
                this.checkList.Remove(caideng);
                if (this.checkList.Count == 0 && this.eState.Equals(EvenState.Ongoing))
                    this.TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jtcq_nobluelight"));
                yield break;
            }

            yield return null;

            // The Cangmensuo contact must span more than 0.9 seconds; e.g. Firstime 3.0 and
            // Lastime 3.95 give 0.95 and pass.
            if( this.CangmensuoCollison.Lastime-this.CangmensuoCollison.Firstime>0.9f && 
                this.eState.Equals(EvenState.Ongoing) )
            {
                this.trs[0].enabled = true;
                this.trs[0].PlayForward();

                this.checkList.Remove(caideng);
                MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString ("jtcq_opencangmensuo"),2f);

                // Lets the Caozuogan branch in Collide run.
                this.IsOpenCangmensuo = true;
                this.StopAllCoroutines();
                yield break;
            }
        }
    }

    IEnumerator StartRun2(SensorBase caideng)
    {
        this.checkList.Add(caideng);

        while( this.eState.Equals(EvenState.Ongoing) )
        {
            if( this.CoroutineContro2 )
            {
                this.checkList.Remove(caideng);
                yield break;
            }

            if( this.CaozuoganCollison.Triggered && caideng.GetData()==(float)CaiDeng.Color.red )
                break;

            yield return null;
        }

        // Same single-winner guard as stage one, with its own flag so stage-one state does not
        // block it.
        this.CoroutineContro2 = true;

        while( this.eState.Equals(EvenState.Ongoing) )
        {
            if( caideng.GetData() != (float)CaiDeng.Color.red )
            {
                this.checkList.Remove(caideng);
                if (this.checkList.Count == 0 && this.eState.Equals(EvenState.Ongoing))
                    this.TaskFiled(SingletonObject<LocalizationManager>.instance.GetString("jtcq_noredlight"));
                yield break;
            }

            yield return null;

            // Needs more than 1.9 seconds; e.g. Firstime 5.0 and Lastime 7.0 give 2.0 and pass.
            if( this.CaozuoganCollison.Lastime-this.CaozuoganCollison.Firstime>1.9f && this.eState.Equals(EvenState.Ongoing) )
            {
                this.trs[1].enabled = true;
                this.trs[1].PlayForward();

                this.checkList.Remove(caideng);
                MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString ("jtcq_caozuochenggong"),2f);
                // Wakes the body, which has been non-kinematic since TaskStartRun, so physics
                // resumes moving it.
                this.obj.GetComponent<Rigidbody>().WakeUp();
                this.StopAllCoroutines();
            }
        }
    }

    public void CheckCaiDeng()
    {
        // Scans only when the cache is empty; the exact type match excludes subclasses of CaiDeng.
        if( this.caidengs.Count == 0 )
        {
            foreach(var sensor in CarHJ.GetInstance().pSensors.Values)
            {
                if( sensor.GetType().Equals(typeof(CaiDeng)) )
                {
                    this.caidengs.Add(sensor);
                }
            }
        }
    }


    // 任务执行逻辑
    override public void TaskStartRun()
    {
        base.TaskStartRun();

        this.rd.isKinematic			= false;
    }

    override public void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);

        // Freezes the body where it ended.
        this.rd.isKinematic			= true;
    }

    override public void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }

    // 复位逻辑
    override public void ResetEvent()
    {
        base.ResetEvent();

        this.checkList.Clear();   

        this.CangmensuoCollison.Triggered	= false;
        this.CangmensuoCollison.OutTrigger	= false;

        this.CaozuoganCollison.Triggered		= false;
        this.CaozuoganCollison.OutTrigger	= false;

        this.SphereOnGroundCollison.Triggered 	= false;
        this.SphereOnGroundCollison.OutTrigger	= false;

        this.CoroutineContro = false;
        this.CoroutineContro2 = false;

        this.obj.localPosition = this.oriP;
        this.obj.localEulerAngles = this.oriEul;

        this.rd.isKinematic = true;

        this.IsOpenCangmensuo = false;

        // Rewinds each tween and zeroes its rotation so both start from the same pose next run.
        foreach (TweenRotation tr in this.trs)
        {
            tr.enabled = false;
            tr.ResetToBeginning();
            tr.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Single-winner flags for the two stages; only Start and ResetEvent clear them.
    /// </summary>
    private bool CoroutineContro;
    private bool CoroutineContro2;
    private bool IsOpenCangmensuo;

    private Rigidbody	rd;

    private Vector3     oriEul;
    private Vector3     oriP;

}
