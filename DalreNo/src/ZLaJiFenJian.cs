/*
 * Runs a rubbish-sorting event: while the car is outside a 1.5-unit square around LocalBlock, the
 * Rubbish object's ZLaJiFenJian2 colour changes at random once a second, and it stays on the
 * colour showing when the car drives in. model picks the colour pair, 1 and 2 or 3 and 4, and the
 * chosen number is also written into this object's name. Update starts the flashing once per run,
 * starts the task on entering the block, and resets the event, car package and rubbish once after
 * the run stops.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class ZLaJiFenJian : EventBase2
{
    //任务分数
    public int defaultScore=40;

    public GameObject Rubbish;
    
    public GameObject LocalBlock;

    /// <summary>
    /// One cached wait object is reused by every StartFlash loop.
    /// </summary>
    WaitForSeconds waitFor1second = new WaitForSeconds(1f);

    //垃圾分类模式：1、红蓝 2、绿色黄色
    public int model;

    private bool isReset;
    /// <summary>
    /// Only counts flash starts for the log.
    /// </summary>
    private int count = 0;

    private Vector3 oriEul;
    private Vector3 oriP;

    void Start()
    {
        //原始角度
        oriEul = gameObject.transform.localEulerAngles;
        //原始坐标
        oriP = gameObject.transform.localPosition;
        // 重置碰撞体
        switch (model)
        {
            case 1:
                Rubbish.GetComponent<ZLaJiFenJian2>().SetColor(1);
                this.name = "1";
                break;
            case 2:
                Rubbish.GetComponent<ZLaJiFenJian2>().SetColor(3);
                this.name = "3";
                break;
            default:
                model = 1;
                Rubbish.GetComponent<ZLaJiFenJian2>().SetColor(1);
                this.name = "1";
                break;
        }

        isReset = true;
    }

    // Update is called once per frame
    public void Update()
    {
        if (start == true)
        {
            //  开始前重置边框以及垃圾位姿
            if (start && isReset == true)
            {
                // This block runs once per start, because isReset is set again only after the run
                // stops.
                count++;
                StartCoroutine(StartFlash());
                Debug.Log(count);
                isReset = false;
            }

            if (!isOutBlock() && this.eState.Equals(EvenState.NotStarted))
            {
                TaskStartRun();
            }

            // Leaving while Ongoing restarts the flashing and returns to NotStarted, so driving
            // back in starts the task anew.
            if (this.eState.Equals(EvenState.Ongoing) && isOutBlock())
            {
                StartCoroutine(StartFlash());
                eState = EvenState.NotStarted;
            }
        }
        else
        {
            // The reset runs once per stop, wherever the car is.
            if (isReset == false)
            {
                isReset = true;
                Rubbish.SetActive(true);
                //垃圾和边框显示
                ResetEvent();
                Rubbish.GetComponent<ZLaJiFenJian2>().ResetEvent();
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
        // 复位
        gameObject.transform.localEulerAngles = oriEul;
        gameObject.transform.localPosition = oriP;
        CarHJ car = CarHJ.GetInstance();
        // The whole package is emptied, not only this task's items.
        car.carPackage.Clear();
        Rubbish.GetComponent<ZLaJiFenJian2>().SetCollisionClear();
    }

    private bool isOutBlock()
    {
        float distanceX = Mathf.Abs(CarHJ.GetInstance().gameObject.transform.position.x - LocalBlock.transform.position.x);
        float distanceZ = Mathf.Abs(CarHJ.GetInstance().gameObject.transform.position.z - LocalBlock.transform.position.z);
        // 允许事件触发和完成是否方块，是否前门的小范围
        if (distanceX < 1.5 && distanceZ < 1.5)
        {
            return false;
        }

        return true;
    }

    IEnumerator StartFlash()
    {
        // Each call makes its own generator; Next excludes its upper bound.
        Random random = new Random();
        Rubbish.GetComponent<ZLaJiFenJian2>().SetCollisionClear();
        while (this.start)
        {
            // Ends once the car is inside the block, leaving the last colour, or when the run
            // stops.
            if (!isOutBlock())
            {
                yield break;
            }

            switch (model)
            {
                case 1:
                {
                    // Yields 1 or 2; the model 2 branch yields 3 or 4.
                    int num = random.Next(1, 3);
                    Rubbish.GetComponent<ZLaJiFenJian2>().SetColor(num);
                    this.name = num.ToString();
                    break;
                }
                case 2:
                {
                    int num = random.Next(3, 5);
                    Rubbish.GetComponent<ZLaJiFenJian2>().SetColor(num);
                    this.name = num.ToString();
                    break;
                }
            }

            // The colour changes once per second.
            yield return waitFor1second;
        }
    }
}
