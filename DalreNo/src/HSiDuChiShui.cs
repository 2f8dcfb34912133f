/*
 * Runs a pick-up-and-deliver task. The car loads a supply by holding inside one supply trigger for
 * over 1.9 seconds; the supply goes into carPackage and is hidden. Holding at a second trigger
 * then unloads it at a marker and adds score. Start fills the parallel lists oriEul, oriP and
 * WuziCollision from WuZis, so index i is the same supply in each, and ResetEvent restores from
 * them. Coroutines poll each trigger's Firstime, Lastime and OutTrigger every frame. WuziNum
 * carries the picked supply's index from pickup to drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XLua;

public class HSiDuChiShui : EventBase2
{
    public int defaultScore = 50;
    public List<Transform> WuZis;
    private List<Vector3> oriEul = new List<Vector3>();
    private List<Vector3> oriP = new List<Vector3>();
    public CarCollision JianZhuCollision;
    private List<CarCollision> WuziCollision = new List<CarCollision>();
    private int WuziNum;
    #region 生命周期函数
    void Start()
    {
        MyStart(defaultScore);

        var TextMeshList = GetComponentsInChildren<TextMesh>();
        foreach (var tm in TextMeshList)
        {
            if (tm)
            {
                tm.anchor = TextAnchor.MiddleCenter;
                // A score of 50 shows green "+50", -10 shows red "-10", and 0 shows green "0".
                tm.text = (score > 0 ? "+" : "") + score;
                tm.color = score >= 0 ? Color.green : Color.red;
                tm.tabSize = 4;
                tm.fontSize = 50;
                tm.characterSize = 0.1f;
            }
        }
        foreach (var child in WuZis)
        {
            oriEul.Add(child.eulerAngles);
            oriP.Add(child.localPosition);
            WuziCollision.Add(child.GetComponentInChildren<CarCollision>());
        }
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        if (start == false) return;
        if (collisionEvent is CarCollision)
        {
            // A supply contact calls SetParent(null) on every other supply's collision while this
            // one is timed; SetParent(this) is restored when the car leaves, on pickup-drop or on
            // reset.
            if (WuziCollision.Contains(collisionEvent as CarCollision))
            {
                if (!collidedObjs.Contains(collisionEvent) && collisionEvent.Triggered)
                {
                    var wuziIndex = WuziCollision.IndexOf(collisionEvent as CarCollision);
                    for (int i = 0; i < WuziCollision.Count; i++)
                    {
                        if (i != wuziIndex) WuziCollision[i].SetParent(null);
                    }
                    StartCoroutine(WuziTouchCheck(wuziIndex));
                    ResetCollider(JianZhuCollision);
                }
            }
            else
            {
                // A non-supply contact starts the delivery check only when the building trigger
                // has latched, is not yet recorded, and carPackage is non-empty. Delivery
                // therefore needs an earlier pickup.
                if (!collidedObjs.Contains(JianZhuCollision) && JianZhuCollision.Triggered && CarHJ.GetInstance().carPackage.Count != 0)
                    StartCoroutine(JianzhuTouchCheck(collisionEvent));
            }
            // While recorded, the Contains checks above stop a second check coroutine from
            // starting; ResetCollider removes the entry again.
            collidedObjs.Add(collisionEvent);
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
        CarHJ.GetInstance().carPackage.Clear();
        collidedObjs.Clear();
        for (int i = 0; i < WuZis.Count; i++)
        {
            WuZis[i].localPosition = oriP[i];
            WuZis[i].eulerAngles = oriEul[i];
            WuZis[i].gameObject.SetActive(true);
            // PickUpWuzi turned this trigger off, so it is restored here along with pose and
            // visibility.
            WuZis[i].GetComponentInChildren<Transform>().Find("boxTriger").GetComponent<BoxCollider>().isTrigger = true;
        }
        foreach (var child in WuziCollision)
        {
            child.SetParent(this);
            ResetCollider(child);
        }
        ResetCollider(JianZhuCollision);
    }
#endregion
    #region 检测物资的碰触
    IEnumerator WuziTouchCheck(int Num)
    {
        // Each condition method has a side effect when it ends the loop: leaving resets every
        // supply collision, and a long enough hold picks the supply up.
        while (start && IfOutWuziTrigger(Num) && WuziNot2SecondsYet(Num))
        {
            yield return null;
        }
    }
    private bool IfOutWuziTrigger(int Num)
    {
        if (WuziCollision[Num].OutTrigger)
        {
            foreach (var child in WuziCollision)
            {
                child.SetParent(this);
                ResetCollider(child);
            }
            return false;
        }
        return true;
    }
    private bool WuziNot2SecondsYet(int Num)
    {
        // Firstime 3.0 and Lastime 5.0 give 2.0, above 1.9, so the supply is picked up; Lastime
        // 4.8 gives 1.8 and waiting continues. Lastime advances only while the car stays.
        if (WuziCollision[Num].Lastime - WuziCollision[Num].Firstime > 1.9f)
        {
            WuziNum = Num;
            PickUpWuzi(WuziCollision[Num]);
            return false;
        }
        return true;
    }
    private void PickUpWuzi(CollisionEvent collider)
    {
        // Child "1" of the touched collision goes into the package, then the whole supply object
        // is hidden.
        CarHJ.GetInstance().carPackage.Add(collider.GetComponentInChildren<Transform>().Find("1").gameObject);
        WuZis[WuziNum].GetComponentInChildren<Transform>().Find("boxTriger").GetComponent<BoxCollider>().isTrigger = false;
        WuZis[WuziNum].gameObject.SetActive(false);
    }
    #endregion
    #region 检测建筑物的碰触
    IEnumerator JianzhuTouchCheck(CollisionEvent collider)
    {
        while (start && IfOutJianzhuTrigger(collider) && JianzhuNot2SecondsYet(collider))
        {
            yield return null;
        }
    }
    private bool IfOutJianzhuTrigger(CollisionEvent collider)
    {
        if (collider.OutTrigger)
        {
            ResetCollider(collider);
            return false;
        }
        return true;
    }
    private bool JianzhuNot2SecondsYet(CollisionEvent collider)
    {
        // Uses the same 1.9 second hold rule as pickup, timed on the collision passed to Collide.
        if (collider.Lastime - collider.Firstime > 1.9f)
        {
            DropDownWuzi();
            ResetCollider(collider);
            return false;
        }
        return true;
    }
    private void DropDownWuzi()
    {
        CarHJ.GetInstance().carPackage.Clear();
        WuZis[WuziNum].gameObject.SetActive(true);
        // Supply index 1 is placed at Position2 and every other index at Position1, both under
        // JianZuWu.
        if (WuziNum != 1)
            WuZis[WuziNum].gameObject.transform.localPosition = gameObject.GetComponentInChildren<Transform>().Find("JianZuWu").GetComponentInChildren<Transform>().Find("Position1").localPosition;
        else
            WuZis[WuziNum].gameObject.transform.localPosition = gameObject.GetComponentInChildren<Transform>().Find("JianZuWu").GetComponentInChildren<Transform>().Find("Position2").localPosition;
        foreach (var child in WuziCollision)
        {
            child.SetParent(this);
            ResetCollider(child);
        }
        MsgBox.ShowMsg(T("hsdcs_succees") + defaultScore, 2f);
        // The message appends defaultScore, while the CarHJ total grows by score.
        CarHJ.GetInstance().score += score;
    }
    private void ResetCollider(CollisionEvent collider)
    {
        // Clearing these lets the next entry latch again with a fresh Firstime, and removing the
        // record lets Collide start a new check.
        collider.Triggered = false;
        collider.OutTrigger = false;
        if (collidedObjs.Contains(collider))
            collidedObjs.Remove(collider);
    }
    #endregion
}
