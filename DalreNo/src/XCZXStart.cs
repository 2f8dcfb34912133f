/*
 * Start-point sign that completes itself as soon as the car leaves it. Start shows the bottom and
 * sign, gives every child CollisionEvent this sign through SetParent, stores defaultScore in score
 * and formats the TextMesh label. RoboLeave runs TaskStartRun only in the NotStarted state, and
 * TaskStartRun passes straight to TaskSucess, which marks Done, hides bottom and sign, shows a
 * message and adds a positive score to the car. ResetEvent returns the sign to NotStarted, so it
 * can be completed again.
 */
using UnityEngine;

public class XCZXStart : StartingPoint
{


    public Renderer bottomRender;//起点的BOTTOM
    public GameObject sign;
    public BottomCollision taskCube; //用于和车子碰撞检测
    public int defaultScore = 100; //开始点为 + 分

    void Start()
    {
        //初始化 默认状态

        int score = defaultScore;
        if (bottomRender)
        {
            bottomRender.enabled = true;
        }
        sign.SetActive(true);


        foreach (CollisionEvent c in GetComponentsInChildren<CollisionEvent>())
        {
            //碰撞盒初始化父类
            c.SetParent(this);
        }

        this.score = score;


        TextMesh scoreMesh = GetComponentInChildren<TextMesh>();
        if (scoreMesh)
        {
            scoreMesh.anchor = TextAnchor.MiddleCenter;
            // A score of 100 shows green "+100", 0 shows green "0", and -5 shows red "-5".
            scoreMesh.text = (score > 0 ? "+" : "") + score.ToString();
            scoreMesh.color = score >= 0 ? Color.green : Color.red;
            scoreMesh.tabSize = 4;
            scoreMesh.fontSize = 50;
            scoreMesh.characterSize = 0.1f;
        }
    }


    //===================================触发逻辑==========================================

    /// <summary>
    /// 出车  ----  标志牌事件 
    /// </summary>
    override public void RoboLeave()
    {
        // After Done the car can leave again without scoring twice; only ResetEvent brings back
        // NotStarted.
        if (this.eState.Equals(SignBase.EvenState.NotStarted))
        {
            TaskStartRun();
        }
    }

    /// <summary>
    /// 重置标志牌事件
    /// </summary>
    override public void ResetEvent()
    {
        //初始化 默认状态
        this.eState = SignBase.EvenState.NotStarted;

        // Resets the bottom collider through ResetBottom along with the sign's own state.
        if (taskCube)
        {
            taskCube.ResetBottom();
        }

        if (bottomRender)
        {
            bottomRender.enabled = true;
        }
        sign.SetActive(true);
    }


    /// <summary>
    /// 触发后，向标志牌事件传入的值
    /// </summary>
    /// <param name="sucessMsg"></param>

    public virtual void TaskSucess(string sucessMsg)
    {
        this.eState = SignBase.EvenState.Done;
        if (bottomRender)
        {
            bottomRender.enabled = false;
        }

        sign.SetActive(false);
        MsgBox.ShowMsg(sucessMsg, 2);


        //加分
        if (this.score > 0)
        {
            // Success adds only positive scores, and TaskFiled adds only negative ones, so a score
            // of 0 never changes the car's total.
            CarHJ.GetInstance().score += this.score;
        }
    }

    public virtual void TaskFiled(string filedMsg)
    {
        this.eState = SignBase.EvenState.Undone;
        if (bottomRender)
        {
            bottomRender.enabled = false;
        }

        sign.SetActive(false);
        MsgBox.ShowMsg(filedMsg, 2);

        //减分
        if (score < 0)
        {
            CarHJ.GetInstance().score += this.score;
        }
    }


    /// <summary>
    /// 开始事件
    /// </summary>
    public virtual void TaskStartRun()
    {
        this.eState = SignBase.EvenState.Ongoing;
        if (bottomRender)
        {
            bottomRender.enabled = true;
        }



        // Success follows within the same call, so the Ongoing state is never seen outside it.
        TaskSucess(T("XCZXStart_success"));
    }
}
