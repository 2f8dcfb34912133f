/*
 * Controls a pickup zone around LocalBlock and the rubbish object it holds. While the task is
 * started, a coroutine gives the rubbish a random colour from the model's pair once a second as
 * long as the car is outside a 1.5-unit square around LocalBlock. The coroutine stops when the car
 * enters, leaving that colour fixed; entering also starts the task, and leaving returns the state
 * to NotStarted and restarts the cycling. When the task is stopped, ResetEvent runs once,
 * restoring this object's starting pose, reactivating the rubbish and reapplying the model's
 * colour and life. Model 1 uses colours 1 and 2 with a default life of 4; model 2 uses colours 3
 * and 4 with a default of 8.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZLaJiFenJian_B : EventBase2
{
    //积分数
    public int defaultScore = 40;
    //垃圾
    public GameObject Rubbish;
    public GameObject LocalBlock;
    /// <summary>
    /// Cached and reused for each one-second pause in StartFlash.
    /// </summary>
    private WaitForSeconds waitFor1second = new WaitForSeconds(1f);
    public int model;
    /// <summary>
    /// Life given to the rubbish by SetModel for models 1 and 2; 0 means the model's default is
    /// used.
    /// </summary>
    public int RubbishLife;
    //生成状态
    private bool isReset;
    /// <summary>
    /// Pose captured in Start and restored by ResetEvent.
    /// </summary>
    private Vector3 oriEul;
    private Vector3 oriP;

    private void Start()
    {
        oriEul = this.gameObject.transform.localEulerAngles;
        oriP = this.gameObject.transform.localPosition;
        SetModel();
        isReset = true;
    }

    // Update is called once per frame
    public void Update()
    {
        //开始状态
        if (this.start)
        {
            //生成垃圾
            if (this.start && isReset)
            {
                // Starts colour cycling once per run; isReset stays false until the task is
                // stopped, so the coroutine is not stacked each frame.
                StartCoroutine(this.StartFlash());
                isReset = false;
            }
            //判断垃圾是否已脱离范围
            if (!this.isOutBlock() && this.eState.Equals(EvenState.NotStarted))
            {
                // The car inside the zone while NotStarted starts the task; the cycling coroutine
                // ends at its next check without another colour change, so the colour the car
                // found stays.
                this.TaskStartRun();
            }
            else if (this.eState.Equals(EvenState.Ongoing) && this.isOutBlock())
            {
                // Leaving while Ongoing restarts the cycling and returns the state to NotStarted,
                // so re-entering starts the task again.
                StartCoroutine(this.StartFlash());   
                eState = EvenState.NotStarted;
            }
        }
        else
        {
            // Runs once per stop: a false isReset marks that a run happened, so the reset is not
            // repeated every frame.
            if (isReset == false)
            {
                isReset = true;
                ResetEvent();
            }
        }
    }
    public override void TaskStartRun()
    {
        base.TaskStartRun();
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
        // Reactivates the rubbish, which hides itself when its life runs out.
        Rubbish.SetActive(true);
        // SetModel runs before the rubbish's ResetEvent, so the label that reset refreshes shows
        // the restored life.
        SetModel();
        CarHJ.GetInstance().carPackage.Clear();
        Rubbish.GetComponent<ZLaJiFenJian2_B>().ResetEvent();
    }
    //生成垃圾模板
    public void SetModel()
    {
        // Models 1 and 2 start the rubbish at colours 1 and 3, the first of each pair, and name
        // this object to match. Any other value is rewritten to 1 with a fixed life of 4, ignoring
        // RubbishLife, so later StartFlash calls see model 1.
        switch (this.model)
        {
            //绿色垃圾
            case 1:
                Rubbish.GetComponent<ZLaJiFenJian2_B>().SetColor(1);
                if (RubbishLife != 0)
                {
                    Rubbish.GetComponent<ZLaJiFenJian2_B>().SetRubbishLife(this.RubbishLife);
                }
                else {
                    Rubbish.GetComponent<ZLaJiFenJian2_B>().SetRubbishLife(4);
                }
                this.gameObject.name = "1";
                break;
            //红色垃圾
            case 2:
                Rubbish.GetComponent<ZLaJiFenJian2_B>().SetColor(3);
                if (RubbishLife != 0)
                {
                    Rubbish.GetComponent<ZLaJiFenJian2_B>().SetRubbishLife(this.RubbishLife);
                }
                else
                {
                    Rubbish.GetComponent<ZLaJiFenJian2_B>().SetRubbishLife(8);
                }
                this.gameObject.name = "3";
                break;
            default:
                model = 1;
                Rubbish.GetComponent<ZLaJiFenJian2_B>().SetColor(1);
                Rubbish.GetComponent<ZLaJiFenJian2_B>().SetRubbishLife(4);
                this.gameObject.name = "1";
                break;
        }
    }
    private bool isOutBlock() {
        // The zone is a square on the XZ plane, with height ignored. Example: offsets of 1.0 on X
        // and 1.4 on Z are inside, giving false, while an X offset of 1.5 or more is outside.
        float distanceX = Mathf.Abs(CarHJ.GetInstance().transform.position.x - LocalBlock.transform.position.x);
        float distanceZ = Mathf.Abs(CarHJ.GetInstance().transform.position.z - LocalBlock.transform.position.z);
        if (distanceX < 1.5 && distanceZ < 1.5)
        {
            return false;
        }
        else {
            return true;
        }
    }
    private IEnumerator StartFlash()
    {
        System.Random random = new System.Random();
        // The rubbish's collision flags and recorded events are cleared each time cycling starts,
        // so a new trigger is needed before a load can begin.
        Rubbish.GetComponent<ZLaJiFenJian2_B>().SetCollisionClear();
        while (this.start)
        {
            if (this.isOutBlock())
            {
                switch (this.model)
                {
                    case 1:
                        // Next's upper bound is exclusive, so this gives 1 or 2; case 2 gives 3
                        // or 4.
                        int n = random.Next(1, 3);              
                        Rubbish.GetComponent<ZLaJiFenJian2_B>().SetColor(n);
                        this.gameObject.name = n.ToString();
                        break;
                    case 2:
                        int m = random.Next(3, 5);                     
                        Rubbish.GetComponent<ZLaJiFenJian2_B>().SetColor(m);
                        this.gameObject.name = m.ToString();
                        break;
                }
                yield return waitFor1second;
            }
            else 
            {
                // Ends once the car is inside, keeping the last colour; Update starts a new cycle
                // after the car leaves.
                yield break;
            }
        } 
    }
}
