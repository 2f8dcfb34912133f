/*
 * Builds and runs the on-screen task list. InitData creates one TaskListItem row for each
 * requested id that matches a SignBase in the scene and stacks the rows under bg. It then places
 * the panel from a saved position, falling back to a spot beside the TimeAndScore panel. The
 * switch button toggles the background and dragging saves the new position to PlayerPrefs.
 * SetStatus routes status codes to rows and tracks the single active row, and ResetData returns
 * every row to its reset state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskList : Translatable
{
    [SerializeField]
    private UILabel title;
    [SerializeField]
    private UISprite bg;
    [SerializeField]
    private UISprite switchBtn;
    [SerializeField]
    private UISprite bar;

    [SerializeField]
    private UnityEngine.Camera uiCamera;//ui camera

    /// <summary>
    /// Keyed by sign id; Dictionary.Add throws if InitData sees the same id twice.
    /// </summary>
    private Dictionary<int, TaskListItem> dicItems = new Dictionary<int, TaskListItem>();

    #region 状态切换
    //当前处于激活状态（做任务）的item，每次任务开始都是处于唯一激活
    private TaskListItem currentActiveItem;

    #endregion
    public void InitData(List<int> ids)
    {
        title.text = T("Task list");
        SignBase[] signs = UnityEngine.Object.FindObjectsOfType<SignBase>();
        // Counts only ids that matched a sign, so unmatched ids leave no gap between rows.
        int index = 0;//子物体实例化的序号
        foreach (int id in ids)
        {
            foreach (SignBase item in signs)
            {
                if (item.id == id)
                {
                    GameObject prefab = Instantiate(Resources.Load("Prefab/TaskItem")) as GameObject;
                    prefab.transform.parent = bg.transform;
                    prefab.transform.localScale = Vector3.one;
                    // Rows sit 45 units apart, starting 30 down; e.g. the third match (index 2)
                    // goes to y = -120.
                    prefab.transform.localPosition = Vector3.down * (30 + index++ * 45);

                    TaskListItem taskListItem = prefab.GetComponent<TaskListItem>();
                    taskListItem.InitData(item, this);

                    dicItems.Add(id, taskListItem);
                    break;
                }
            }
        }
        // Sized to reach the last row: 3 rows give 45*2+60 = 150, while no matches give 15.
        bg.height = 45 * (index - 1) + 60;
        bar.alpha = 1;
        UISprite timeAndScoreBgSprite = UnityEngine.Object.FindObjectOfType<TimeAndScore>().GetComponent<UISprite>();
        // Fallback position: from the left edge of the TimeAndScore sprite, inset by half the bar
        // width plus 20, and 60 below that panel.
        float posx = -timeAndScoreBgSprite.width / 2 + bar.width / 2 + 20;
        float posy = timeAndScoreBgSprite.transform.localPosition.y - 60;
        
        //任务列表与计时计分面板存储坐标
        string posStr = PlayerPrefs.GetString("tasklist_pos", posx + "," + posy); 
        transform.localPosition = new Vector3(posx, posy, 0);

        string[] posA = posStr.Split(',');
        float a,b;
        // A failed parse leaves 0.
        float.TryParse(posA[0], out a);
        float.TryParse(posA[1], out b);
        transform.localPosition = new Vector3(a, b);

        // If the saved position puts the bar outside the UI camera's viewport (0 to 1 on either
        // axis), the fallback position is used.
        Vector2 pos = uiCamera.WorldToViewportPoint(bar.transform.position);
        if (pos.x < 0 || pos.x > 1 || pos.y < 0 || pos.y > 1)
        {
            transform.localPosition = new Vector3(posx, posy, 0);
        }

        UIEventListener.Get(switchBtn.gameObject).onClick = OnSwitchClicked;
        UIEventListener.Get(gameObject).onDragEnd = ObjDragEnd;
    }

    void OnSwitchClicked(GameObject go)
    {
        // Flips alpha between 0 and 1, and the sprite name follows the new state.
        bg.alpha = 1 - bg.alpha;
        switchBtn.spriteName = bg.alpha == 1 ? "SensorSwitch-2" : "SensorSwitch";
    }

    void ObjDragEnd(GameObject go)
    {
        PlayerPrefs.SetString("tasklist_pos", transform.localPosition.x + "," + transform.localPosition.y);
        PlayerPrefs.Save();
    }

    #region 状态切换
    /// <summary>
    /// Status 2 makes the item the single active one; 3 or 4 clear it only when it is that same
    /// item; 1 leaves it unchanged.
    /// </summary>
    public void SetStatus(TaskListItem item, int status)
    {
        if (status == 2)
        {
            currentActiveItem = item;
        }
        else if (status == 3 || status == 4)
        {
            if (currentActiveItem != null && item == currentActiveItem)
            {
                currentActiveItem = null;
            }
        }

        item.SetStatus(status);
    }

    public void SetStatus(int id, int status)
    {
        // Ids without a row are ignored.
        if (dicItems.ContainsKey(id))
        {
            SetStatus(dicItems[id], status);
        }
    }
    #endregion

    /// <summary>
    /// 重置数据
    /// </summary>
    public void ResetData()
    {
        foreach (TaskListItem item in dicItems.Values)
        {
            item.ResetData();
        }
    }
}
