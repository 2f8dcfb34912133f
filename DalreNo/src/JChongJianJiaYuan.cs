/*
 * Runs a timed task on CaiDeng light sensors. The first collision starts it and sets the trs[0]
 * tween looping. Once ZhuanZhouCollision has triggered, a later collision starts one StartRun
 * coroutine for each CaiDeng sensor found on the CarHJ instance. Each coroutine waits for its
 * sensor to read purple, then needs five unbroken seconds of purple with the beep clip playing,
 * plus a ZhuanZhouCollision span of at least five seconds. The shared checkList tracks live
 * coroutines: success clears it, and a timeout fails the task only when the last one leaves.
 * ResetEvent returns tweens, flags and coroutines to their Start state.
 */
using System.Collections;
using DalreNo;

public class JChongJianJiaYuan : EventBase2
{
    public  int				defaultScore = 80;
    public  CarCollision ZhuanZhouCollision;

    public TweenRotation[] trs;



    /// <summary>
    /// Sensors whose StartRun coroutine is still active; a coroutine that finds itself missing from
    /// the list stops.
    /// </summary>
    private System.Collections.Generic.List<SensorBase>	checkList = new System.Collections.Generic.List<SensorBase>();
    /// <summary>
    /// Cached CaiDeng sensors, filled by CheckCaiDeng and not cleared by ResetEvent.
    /// </summary>
    private System.Collections.Generic.List<SensorBase>	caidengs = new System.Collections.Generic.List<SensorBase>();


    private UnityEngine.AudioSource beep;

    private SoundTool soundTool;

    void Start()
    {
        this.MyStart(defaultScore);

        ZhuanZhouCollision.Triggered	= false;
        ZhuanZhouCollision.OutTrigger	= false;

        // 初始不旋转
        for (int i = 0, iCnt = this.trs.Length; i < iCnt; ++i)
        {
            this.trs[i].enabled = false;
            this.trs[i].ResetToBeginning();
        }

        // trs[0] loops from TaskStartRun until TaskSucess or TaskFiled switches it to Once.
        this.trs[0].style = UITweener.Style.Loop;
    }


    public override void Collide(CollisionEvent collisionEvent)
    {
        // Starts the task only when no collision has been recorded yet and the state is
        // NotStarted; every event is still added to collidedObjs at the end.
        if( this.collidedObjs.Count==0 && this.eState.Equals(EvenState.NotStarted) )
        {
            this.TaskStartRun();	// 任务开始 触发碰撞
        }
        else if( !this.collidedObjs.Contains(ZhuanZhouCollision) &&
                 this.ZhuanZhouCollision.Triggered &&
                 this.eState.Equals(EvenState.Ongoing) )
        {
            this.check_beep();

            this.CheckCaiDeng();

            // With no CaiDeng sensor on the car, the task fails at once.
            if( this.caidengs.Count==0 )
                this.TaskFiled(SingletonObject<LocalizationManager>.instance.GetString ("jcjjy_lackcaideng"));
            else
            {
                foreach(SensorBase caideng in this.caidengs)
                {
                    this.StartCoroutine(this.StartRun(caideng));
                }
            }
        }

        this.collidedObjs.Add(collisionEvent);
    }


    IEnumerator StartRun(SensorBase caideng)
    {
        this.checkList.Add(caideng);

        float startTime = UnityEngine.Time.realtimeSinceStartup;

        while( this.eState.Equals(EvenState.Ongoing) )
        {
            if( !this.checkList.Contains(caideng) )
                yield break;

            // Phase one times out after 200 real seconds, and the task fails only if this was the
            // last coroutine left in checkList.
            if( UnityEngine.Time.realtimeSinceStartup - startTime > 200f )
            {
                this.checkList.Remove(caideng);
                if( this.checkList.Count == 0 )
                    this.TaskFiled (SingletonObject<LocalizationManager>.instance.GetString ("jcjjy_outoftime"));
                yield break;
            }

            if( this.ZhuanZhouCollision.Triggered && caideng.GetData() == (float)CaiDeng.Color.purple )
                break;

            yield return null;
        }

        // Phase two measures how long purple and the beep have held without a break.
        startTime = UnityEngine.Time.realtimeSinceStartup;

        while( this.eState.Equals(EvenState.Ongoing) && this.checkList.Contains(caideng) )
        {
            yield return null;

            this.soundTool = SoundTool.GetInstance();

            // Any frame where the light is not purple, or the beep source is not playing a clip
            // named "beep", restarts the count; e.g. purple from 10 s with a gap at 12 s means
            // success no earlier than 17 s.
            if (caideng.GetData () != (float)CaiDeng.Color.purple ||
                !this.soundTool.AudioSource_Beep.clip.name.Equals ("beep") ||
                !this.soundTool.AudioSource_Beep.isPlaying) 
            {
                startTime = UnityEngine.Time.realtimeSinceStartup;
            }

            if (UnityEngine.Time.realtimeSinceStartup - startTime >= 5f &&
                this.ZhuanZhouCollision.Lastime - this.ZhuanZhouCollision.Firstime >= 5f &&
                this.eState.Equals(EvenState.Ongoing)) 
            {
                // Clearing checkList makes sibling coroutines leave their loops at their next
                // check of the list.
                this.checkList.Clear();
                this.trs[1].enabled = true;
                this.trs[1].PlayForward();

                yield return new UnityEngine.WaitForSeconds(5f);

                this.TaskSucess (SingletonObject<LocalizationManager>.instance.GetString ("jcjjy_tasksuccess") + this.score);

                // Ends this coroutine and any others still running once the 5-second wait after
                // the trs[1] tween is over.
                this.StopAllCoroutines ();
                yield break;
            }
        }
    }

    public void CheckCaiDeng()
    {
        if( this.caidengs.Count == 0 )
        {
            foreach(var sensor in CarHJ.GetInstance().pSensors.Values)
            {
                // Uses an exact type match, so subclasses of CaiDeng are not collected.
                if( sensor.GetType().Equals(typeof(CaiDeng)) )
                {
                    this.caidengs.Add(sensor);
                }
            }
        }
    }

    public void check_beep()
    {
    }


    override public void TaskStartRun()
    {
        base.TaskStartRun();

        this.trs[0].enabled = true;
        this.trs[0].PlayForward();
    }


    override public void TaskSucess(string sucessMsg)
    {
        base.TaskSucess(sucessMsg);
        // Once replaces Loop so trs[0] stops repeating after the task ends.
        this.trs[0].style = UITweener.Style.Once;
    }

    override public void TaskFiled(string filedMsg)
    {
        base.TaskFiled(filedMsg);

        this.trs[0].style = UITweener.Style.Once;
    }

    override public void ResetEvent()
    {
        base.ResetEvent();
        this.StopAllCoroutines();

        this.checkList.Clear();

        this.ZhuanZhouCollision.Triggered	= false;
        this.ZhuanZhouCollision.OutTrigger	= false;

        // 初始不旋转
        for (int i = 0, iCnt = this.trs.Length; i < iCnt; ++i) 
        {
            this.trs[i].enabled = false;
            this.trs[i].ResetToBeginning();
        }

        this.trs[0].style = UITweener.Style.Loop;
    }

}
