/*
 * Starting point that sets itself up in Start instead of MyStart. It hides bottomRender, registers
 * as parent of its child CollisionEvents, stores defaultScore, styles the label and hides
 * startPic. When start is set and the event is still NotStarted, RoboLeave succeeds and adds the
 * score. ResetEvent restores NotStarted, resets taskCube and hides the renderer.
 */
using UnityEngine;

public class HStart : StartingPoint {
    public int defaultScore = 100;
    public Renderer bottomRender;
    public BottomCollision taskCube;

    [SerializeField]
    private GameObject startPic;

    public void Start() {
        // The local copy shadows the field with the same value and is used for the score and the
        // label text below.
        int defaultScore = this.defaultScore;
        if (bottomRender) {
            bottomRender.enabled = false;
        }

        CollisionEvent[] comps = GetComponentsInChildren<CollisionEvent>();
        foreach (CollisionEvent comp in comps) {
            comp.SetParent(this);
        }
        this.score = defaultScore;
        TextMesh tm = GetComponentInChildren<TextMesh>();
        if (tm) {
            tm.anchor = TextAnchor.MiddleCenter;
            tm.text = (defaultScore > 0 ? "+" : "") + defaultScore.ToString();
            tm.color = defaultScore >= 0 ? Color.green : Color.red;
            tm.tabSize = 4;
            tm.fontSize = 50;
            tm.characterSize = 0.1f;
        }
        if (startPic) {
            startPic.SetActive(false);
        }
    }

    public override void RoboLeave() {
        if (start && eState.Equals(EvenState.NotStarted)) {
            TaskSucess(T("Start success") + score);
        }
    }

    public override void ResetEvent() {
        gameObject.SetActive(true);
        // Only the state, taskCube and renderer are reset here, and no trigger flags or contact
        // sets are cleared.
        eState = EvenState.NotStarted;
        if (taskCube)
            taskCube.ResetBottom();
        if (bottomRender) {
            bottomRender.enabled = false;
        }
    }

    public virtual void TaskSucess(string sucessMsg) {
        eState = EvenState.Done;
        if (bottomRender) {
            bottomRender.enabled = false;
        }
        MsgBox.ShowMsg(sucessMsg, 2.0f);
        // The score is added on success whatever its sign, and TaskFiled never changes the total.
        CarHJ.GetInstance().score += this.score;
    }

    public virtual void TaskFiled(string filedMsg) {
        eState = EvenState.Undone;
        if (bottomRender) {
            bottomRender.enabled = false;
        }
        MsgBox.ShowMsg(filedMsg, 2.0f);
    }

    public virtual void TaskStartRun() {
        eState = EvenState.Ongoing;
        if (bottomRender) {
            bottomRender.enabled = true;
        }
    }
}
