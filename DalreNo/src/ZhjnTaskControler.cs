/*
 * Keeps a static list of the competition tasks currently running, shared by every caller until
 * ResetTaskControl clears it. SetTaskOn adds a script unless an equal one is already listed, and
 * SetTaskOff removes it. The failure helpers each scan the list for one exact task type, mark that
 * task Done, in some cases clear the car's whole package, show a localized message and take the
 * task off the list. LaJiFenJianOff only takes the sorting task off the list without touching its
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 黑加纳比赛任务控制类，同一时间只可以进行一项任务
/// </summary>
public class ZhjnTaskControler
{
    /// <summary>
    /// 当前任务列表
    /// </summary>
    public static List<MonoBehaviour> Tasks = new List<MonoBehaviour>();

    /// <summary>
    /// 设置任务开启
    /// </summary>
    /// <param name="Mono"></param>
    public static void SetTaskOn(MonoBehaviour Mono)
    {
        // The emptiness check only skips the loop; duplicates are found with Equals, so an already
        // listed task is not added twice.
        if (IsExistTask())
        {
            foreach (var item in Tasks)
            {
                if (item.Equals(Mono))
                    return;
            }
        }
        Tasks.Add(Mono);
    }


    /// <summary>
    /// 设置任务关闭
    /// </summary>
    /// <param name="Mono"></param>
    public static void SetTaskOff(MonoBehaviour Mono)
    {
        Tasks.Remove(Mono);
    }


    /// <summary>
    /// 如果有任务则返回true
    /// </summary>
    /// <returns></returns>
    public static bool IsExistTask()
    {
        if (Tasks.Count > 0)
            return true;
        return false;
    }


    /// <summary>
    /// 当前任务类型是相同
    /// </summary>
    /// <returns></returns>
    public static bool IsExistTask(MonoBehaviour Mono)
    {
        if (Tasks.Contains(Mono))
            return true;
        return false;
    }
    /// <summary>
    /// 脚本内存地址相同
    /// </summary>
    /// <returns></returns>
    public static bool IsSameScript(MonoBehaviour Mono)
    {
        // Reads the first entry, so the list must not be empty or the indexer throws; this
        // compares with the == operator, while IsEqualScript uses Equals.
        if (Tasks[0] == Mono)
            return true;
        return false;
    }


    /// <summary>
    /// 属相相等就可
    /// </summary>
    /// <returns></returns>
    public static bool IsEqualScript(MonoBehaviour Mono)
    {
        if (Tasks[0].Equals(Mono))
            return true;
        return false;
    }


    /// <summary>
    /// 重置任务控制
    /// </summary>
    public static void ResetTaskControl()
    {
        Tasks.Clear();
    }


    /// <summary>
    /// 清理杂物任务Done标志
    /// </summary>
    public static void QingLiZaWuFaild()
    {
        if (Tasks.Count != 0)
        {
            for (int i = 0; i < Tasks.Count; i++)
            {
                // The match is on the exact runtime type, so a subclass of ZQingLiZaWu_B_Contorl
                // is not matched.
                if (typeof(ZQingLiZaWu_B_Contorl) == Tasks[i].GetType())
                {
                    // Every item in zawuList is marked Done before the list is emptied.
                    foreach (var item in Tasks[i].GetComponent<ZQingLiZaWu_B_Contorl>().zawuList)
                    {
                        item.eState = ZQingLiZaWu_B.EvenState.Done;
                    }
                    Tasks[i].GetComponent<ZQingLiZaWu_B_Contorl>().zawuList.Clear();
                    MsgBox.ShowMsg(LocalizationManager.instance.GetString("ztaskcontrol_qinglizawufaild"), 2f);
                    SetTaskOff(Tasks[i]);
                }
            }
        }
    }
    /// <summary>
    /// 垃圾分拣任务失败
    /// </summary>
    public static void LaJiFenJianFaild()
    {
        if (Tasks.Count != 0)
        {
            for (int i = 0; i < Tasks.Count; i++)
            {
                if (typeof(ZLaJiFenJian2_B) == Tasks[i].GetType())
                {
                    Tasks[i].GetComponent<ZLaJiFenJian2_B>().gameObject.SetActive(false);
                    Tasks[i].GetComponent<ZLaJiFenJian2_B>().textMesh.text = "";
                    Tasks[i].GetComponent<ZLaJiFenJian2_B>().eState = ZLaJiFenJian2_B.EvenState.Done;
                    // The whole car package is cleared, not only items from this task.
                    CarHJ.GetInstance().carPackage.Clear();
                    // Color 1 or 2 picks the first message and 3 or 4 the second; any other value
                    // fails the task with no message.
                    if (Tasks[i].GetComponent<ZLaJiFenJian2_B>().color == 1 || Tasks[i].GetComponent<ZLaJiFenJian2_B>().color == 2)
                    {
                        MsgBox.ShowMsg(LocalizationManager.instance.GetString("ztaskcontrol_lajifenjianfaild_1"), 2f);
                    }
                    else if (Tasks[i].GetComponent<ZLaJiFenJian2_B>().color == 3 || Tasks[i].GetComponent<ZLaJiFenJian2_B>().color == 4)
                    {
                        MsgBox.ShowMsg(LocalizationManager.instance.GetString("ztaskcontrol_lajifenjianfaild_2"), 2f);
                    }
                    SetTaskOff(Tasks[i]);
                }
            }
        }
    }
    /// <summary>
    /// 垃圾分拣任务取消
    /// </summary>
    public static void LaJiFenJianOff()
    {
        if (Tasks.Count != 0)
        {
            for (int i = 0; i < Tasks.Count; i++)
            {
                if (typeof(ZLaJiFenJian2_B) == Tasks[i].GetType())
                {
                    SetTaskOff(Tasks[i]);
                }
            }
        }
    }
    /// <summary>
    /// 还位工人任务失败
    /// </summary>
    public static void HuanWeiGongRen()
    {
        if (Tasks.Count != 0)
        {
            for (int i = 0; i < Tasks.Count; i++)
            {
                if (typeof(ZHuanWeiGongRen_B) == Tasks[i].GetType())
                {
                    // This helper acts on ZHuanWeiGongRen_B, a different type from
                    // ZHuanWeiGongRen, and also empties the whole car package.
                    Tasks[i].GetComponent<ZHuanWeiGongRen_B>().eState = ZHuanWeiGongRen_B.EvenState.Done;
                    CarHJ.GetInstance().carPackage.Clear();
                    MsgBox.ShowMsg(LocalizationManager.instance.GetString("ztaskcontrol_huanweigongrenfaild"), 2f);
                    SetTaskOff(Tasks[i]);
                }
            }
        }
    }
}
