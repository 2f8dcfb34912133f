/*
 * One row of the task list. It shows a sign's id and name, renders one of four status codes as a
 * colour and a status sprite, and forwards clicks to whichever task controller is in the scene.
 * TaskList calls InitData when it creates the row and SetStatus when a task changes. Start looks
 * up the controllers and PythonControl, so clicks rely on Start having run.
 */
using UnityEngine;

public class TaskListItem : MonoBehaviour
{
    [SerializeField]
    private UILabel idLab;
    [SerializeField]
    private UILabel nameLab;
    [SerializeField]
    private UISprite itemSp;
    [SerializeField]
    private UISprite statusSp;

    private PythonControl pythonControl;
    private TaskList taskList;

    /// <summary>
    /// 四种状态
    ///     1，灰色dot表示仍未开始
    ///     2，蓝色dot表示已经开始
    ///     3，绿色钩子表示完成
    ///     4，黄色叉表示沿路失败
    /// </summary>
    private Color unActiveColor = new Color(0.6f, 0.6f, 0.6f);
    private Color activeColor = new Color(0.196f, 0.6667f, 1);
    private Color successColor = new Color(0, 0.68235f, 0.40784f);
    private Color failedColor = new Color(0, 0.4196f, 0.4196f);

    private DalreNo.XCZXTaskControler XCZXcontroler;
    private DalreNo.WLJJTaskControler WLJJcontroler;

    private int id;
    void Start()
    {
        UIEventListener.Get(gameObject).onClick = OnItemClicked;
        
        XCZXcontroler = FindObjectOfType<DalreNo.XCZXTaskControler>();
        WLJJcontroler = FindObjectOfType<DalreNo.WLJJTaskControler>();

        pythonControl = FindObjectOfType<PythonControl>();

    }

    /// <summary>
    /// 初始化条目
    /// </summary>
    /// <param name="sb"></param>
    public void InitData(SignBase sb, TaskList taskList)
    {
        id = sb.id;
        idLab.text = sb.id.ToString();
        nameLab.text = sb.signName;
        this.taskList = taskList;
    }

    private void OnItemClicked(GameObject go)
    {
        // Clicks are ignored while pythonControl reports running, so the active task can't change
        // mid-run.
        if (pythonControl.running)
            return;

        // If both controllers exist, the XCZX controller wins; with neither, the click does
        // nothing.
        if (XCZXcontroler)
            XCZXcontroler.ButtonSetActiveTask(id);
        else if (WLJJcontroler)
            WLJJcontroler.ButtonSetActiveTask(id);
    }

    /// <summary>
    /// 置入状态
    /// </summary>
    /// <param name="status"></param>
    public void SetStatus(int status)
    {
        // Codes outside 1 to 4 leave the row unchanged.
        switch (status)
        {
            case 1: //置入灰色dot表示仍未开始
                itemSp.color = unActiveColor;
                statusSp.spriteName = "tuna"; //底部的图案
                break;
            case 2: //置入蓝色dot表示已经开始
                itemSp.color = activeColor;
                statusSp.spriteName = "ta"; //已开始
                break;
            case 3: //置入绿色钩子表示完成
                itemSp.color = successColor;
                statusSp.spriteName = "ts"; //成功
                break;
            case 4: //置入黄色叉表示沿路失败
                itemSp.color = failedColor;
                statusSp.spriteName = "tf"; //失败
                break;
            default:
                break;
        }
    }

    public void ResetData()
    {
        // Resetting brings back the not-started look.
        SetStatus(1);
    }
}
