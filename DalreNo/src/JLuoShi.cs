/*
 * Runs a drop task. The first collision while NotStarted makes obj's Rigidbody non-kinematic, and
 * a later collision while Ongoing, once TaskSuccessCollison has triggered, ends in success with
 * the score appended. Start records the local poses of obj and Caozuogan so ResetEvent can restore
 * both.
 */
using UnityEngine;
using DalreNo;


public class JLuoShi : EventBase2
{
    public int defaultScore = 80;

    public TriggerBottomCollision	TaskSuccessCollison;

    public Transform		obj;
    public Transform 		Caozuogan;

    private Rigidbody		rd;

    private Vector3			oriEul;
    private Vector3			oriP;

    private Vector3         iEul;
    private Vector3         iP;

    // Use this for initialization
    void Start()
    {
        this.TaskSuccessCollison.Triggered = false;
        this.TaskSuccessCollison.OutTrigger = false;

        this.oriP = this.obj.localPosition;
        this.oriEul = this.obj.localEulerAngles;

        this.rd = this.obj.GetComponent<Rigidbody>();

        // Kinematic keeps obj in place until TaskStartRun releases it.
        this.rd.isKinematic = true;

        this.iP = this.Caozuogan.localPosition;
        this.iEul = this.Caozuogan.localEulerAngles;

        this.MyStart(this.defaultScore);

    }


    public override void Collide(CollisionEvent collisionEvent)
    {
        // Every collision event is recorded at the end, so this branch needs an empty collidedObjs
        // and fires for the first event only.
        if( this.collidedObjs.Count==0 && this.eState.Equals(EvenState.NotStarted) )
        {
            this.TaskStartRun();	// 任务开始 触发碰撞
        }
        else if( !this.collidedObjs.Contains(this.TaskSuccessCollison) &&
                 this.TaskSuccessCollison.Triggered	&& 
                 this.eState.Equals(EvenState.Ongoing) )
        {
            this.TaskSucess(SingletonObject<LocalizationManager>.instance.GetString ("jls_tasksuccess")+this.score);
        }
        this.collidedObjs.Add(collisionEvent);
    }

    // 任务执行逻辑
    override public void TaskStartRun()
    {
        base.TaskStartRun();

        this.rd.isKinematic = false;
    }

    override public void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
    }

    override public void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);
    }

    // 复位逻辑
    override public void ResetEvent()
    {
        base.ResetEvent();

        this.TaskSuccessCollison.Triggered	= false;
        this.TaskSuccessCollison.OutTrigger	= false;

        //自由落体的小球
        this.obj.localPosition = this.oriP;
        this.obj.localEulerAngles = this.oriEul;
        // Made kinematic again after the pose is restored, so obj stays there until the next
        // start.
        this.rd.isKinematic = true;

        //操纵杆
        this.Caozuogan.localEulerAngles = this.iEul;
        this.Caozuogan.localPosition = this.iP;
    }
}
