/*
 * Runs a clearing task on a block. Start records each ZaWu object's local pose and freezes its
 * body. Once the event is started, Update unfreezes the pieces and starts the task when the car
 * enters the 1.5-unit square around LocalBlock. It scores the task through StartCount when the car
 * leaves, or at once if the car is inside with something in its package. StartCount adds 10 points
 * for each LineBottomCollision line that is still inside the block square with OutTrigger set,
 * plus 20 when all three count. When the event stops, Update calls ResetEvent once to restore the
 * saved poses and clear the per-run state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalreNo;
using UnityEngine;
using XLua;

[LuaCallCSharp]
public class ZQingLiZaWu : EventBase2
{
    public int defaultScore;
    public List<CollisionEvent> LineBottomCollision;  // 底部三条线，用于判断垃圾是否移动出block区域
    public GameObject Colliders;  // 与刚体碰撞的部分
    private List<Collider> colliders;
    public GameObject LocalBlock;  // block本身
    public List<GameObject> ZaWu;  // 垃圾模型
    /// <summary>
    /// Kept in the same order as ZaWu; ResetEvent reads indexes 0 to 2 from both lists.
    /// </summary>
    private List<Vector3> oriEul;  // 存储垃圾模型最初旋转角度信息
    private List<Vector3> oriP;  // 存储垃圾最初位置信息
    /// <summary>
    /// True while the pieces are frozen and waiting; it flips on the first started frame and back
    /// after ResetEvent.
    /// </summary>
    private bool isReset;
    /// <summary>
    /// Per-run line results; it must be empty before StartCount, since Dictionary.Add throws on a
    /// repeated key.
    /// </summary>
    Dictionary<GameObject, bool> ZaWuState;


    private void Start()
    {
        foreach (CollisionEvent item in LineBottomCollision)
        {
            item.Triggered = false;
            item.OutTrigger = false;
        }
        foreach(GameObject item in ZaWu)
        {
            oriEul.Add(item.transform.localEulerAngles);
            oriP.Add(item.transform.localPosition);
            // Kept kinematic until the event starts, so the pieces do not move under physics.
            item.GetComponent<Rigidbody>().isKinematic = true;
        }
        foreach (var item in this.GetComponentsInChildren<CollisionEvent>())
        {
            // Hands this block to each child CollisionEvent through SetParent.
            item.SetParent(this);
        }
        gameObject.SetActive(true);
        isReset = true;
    }

    public void Update()
    {
        if (start)
        {
            if (start && isReset)
            {
                // First started frame only: each line is given the list of colliders that count,
                // and the pieces get physics.
                isReset = false;
                colliders = new List<Collider>(Colliders.GetComponentsInChildren<Collider>());
                foreach (CollisionEvent item in LineBottomCollision)
                {
                    item.GetComponent<CollisionEvent2>().Rightful_ColliderMember = colliders;
                    item.OutTrigger = false;
                }
                foreach(GameObject item in ZaWu)
                {
                    item.GetComponent<Rigidbody>().isKinematic = false;
                }
            }
            
            // A package item while inside ends the task early. StartCount sets Done before
            // StartCoroutine returns, so this fires only once.
            if (!isOutBlock() && eState.Equals(EvenState.Ongoing) && CarHJ.GetInstance().carPackage.Count >= 1)
            {
                MsgBox.ShowMsg(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zqlzw_slip_task"),2);
                StartCoroutine(StartCount());
            }            
            if (!isOutBlock() && eState.Equals(EvenState.NotStarted))
            {
                TaskStartRun();
                return;
            }
            // Leaving the square during the task triggers scoring; the early returns keep each
            // frame to one transition.
            if (isOutBlock() && eState.Equals(EvenState.Ongoing))
            {
                StartCoroutine(StartCount());
                return;
            }        
        }
        else if (!isReset)
        {
            // The event has stopped after a run: reset once, guarded by isReset.
            ResetEvent();
            isReset = true;
        }
    }

    /// <summary>
    /// 碰撞事件经过几次调用的，就会产生几次碰撞
    /// </summary>
    public override void Collide(CollisionEvent collisionEvent)
    {
        collidedObjs.Add(collisionEvent);
    }

    // 任务开始运行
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
        base.ResetEvent();
        foreach(CollisionEvent item in LineBottomCollision)
        {
            item.Triggered = false;
            item.OutTrigger = false;
        }
        // The count is fixed at three, so ZaWu, oriEul and oriP need at least three entries.
        for (int i = 0; i < 3; i++)
        {
            ZaWu[i].transform.localEulerAngles = oriEul[i];
            ZaWu[i].transform.localPosition = oriP[i];
            ZaWu[i].GetComponent<Rigidbody>().isKinematic = true;            
        }
        ZaWuState.Clear();
        collidedObjs.Clear();
    }
    // 判断是否离开block
    private bool isOutBlock()
    {
        // Measured against LocalBlock rather than this object, using the same 1.5 square on X and
        // Z.
        float distanceX = Mathf.Abs(CarHJ.GetInstance().transform.position.x - LocalBlock.transform.position.x);
        float distanceZ = Mathf.Abs(CarHJ.GetInstance().transform.position.z - LocalBlock.transform.position.z);
        if (distanceX < 1.5 && distanceZ < 1.5)
            return false;
        return true;
    }

    // 任务运行结束
    private IEnumerator StartCount()
    {
        CarHJ car = CarHJ.GetInstance();

        // 遍历底部三条线体，判定垃圾有没有被移动出来
        foreach (CollisionEvent item in LineBottomCollision)
        {
            var distanceX = Mathf.Abs(item.transform.position.x - LocalBlock.transform.position.x);
            var distanceZ = Mathf.Abs(item.transform.position.z - LocalBlock.transform.position.z);
            // A line outside the block square counts as false whatever its OutTrigger.
            if(distanceX < 1.5)
            {
                if(distanceZ < 1.5)
                {                  
                    ZaWuState.Add(item.gameObject, item.OutTrigger);
                }
                else
                {
                    ZaWuState.Add(item.gameObject, false);
                }
            }
            else
            {
                ZaWuState.Add(item.gameObject, false);
            }
        }             
        int num = 0;
        foreach(KeyValuePair<GameObject, bool> item in ZaWuState)
        {
            if(item.Value == true)
            {
                num += 1;
            }
        }
        // With num 2 the score gains 20 and the message shows 2 and 20. With num 3 it gains
        // 10*3+20 = 50 and no message is shown.
        if(num < 3)
        {
            car.score = car.score + 10 * num;
            var str1 = DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zqlzw_clear1");
            var str2 = DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zqlzw_clear2");
            var str3 = DalreNo.SingletonObject<LocalizationManager>.instance.GetString("zqlzw_clear3");
            MsgBox.ShowMsg(str1 + num + str2 + (10 * num) + str3, 2);
        }
        else
        {
            car.score = car.score + 10 * num + 20;
        }
        // Set before the coroutine first yields, so Update sees Done on the next frame.
        eState = EvenState.Done;        
        yield break;  
    }

    public ZQingLiZaWu()
    {
        colliders = new List<Collider>();
        oriEul = new List<Vector3>();
        oriP = new List<Vector3>();
        ZaWuState = new Dictionary<GameObject, bool>();
    }
}
