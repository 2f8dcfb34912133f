/*
 * Abstract base for scored events that child CollisionEvent trigger zones report back to. MyStart
 * must run first: it hides the bottom renderer, makes this event the parent of every child
 * CollisionEvent, stores the score and styles the label. Subclasses then move eState through
 * TaskStartRun, TaskSucess or TaskFiled, and ResetEvent returns everything to NotStarted for
 * another run.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class EventBase : SignBase {
    public CollisionEvent[] inCE, outCE;
    internal CollisionEvent inCollision;
    public CollisionEvent obj;
    internal Renderer bottomRender;
    public BottomCollision bottom;

    public HashSet<CollisionEvent> collidedObjs = new HashSet<CollisionEvent>();

    public void MyStart(int score) {
        if (bottom) {
            // bottomRender is only looked up here, and ResetEvent uses it whenever bottom is set,
            // so MyStart must have run before any reset.
            bottomRender = bottom.GetComponent<Renderer>();
            bottomRender.enabled = false;
        }

        CollisionEvent[] comps = GetComponentsInChildren<CollisionEvent>();
        foreach (CollisionEvent comp in comps) {
            comp.SetParent(this);
        }
        this.score = score;
        TextMesh tm = GetComponentInChildren<TextMesh>();
        if (tm) {
            tm.anchor = TextAnchor.MiddleCenter;
            // Example: score 5 shows "+5" in green, 0 shows "0" in green, and -5 shows "-5" in
            // red.
            tm.text = (score > 0 ? "+" : "") + score.ToString();
            tm.color = score >= 0 ? Color.green : Color.red;
            tm.tabSize = 4;
            tm.fontSize = 100;
            tm.characterSize = 0.1f;
        }
    }

    public override void ResetEvent() {
        gameObject.SetActive(true);
        eState = EvenState.NotStarted;
        foreach (CollisionEvent ce in inCE) {
            ce.Triggered = ce.OutTrigger = false;
        }
        foreach (CollisionEvent ce in outCE) {
            ce.Triggered = ce.OutTrigger = false;
        }
        // obj is a single extra zone outside the in and out arrays, so it is cleared on its own.
        if (obj) {
            obj.Triggered = obj.OutTrigger = false;
        }
        if (bottom) {
            bottomRender.enabled = false;
            bottom.ResetBottom();
        }
        inCollision = null;
        collidedObjs.Clear();
    }

    public virtual void TaskSucess(string sucessMsg) {
        eState = EvenState.Done;
        if (bottomRender) {
            bottomRender.enabled = false;
        }
        MsgBox.ShowMsg(sucessMsg, 2.0f);
        // A positive score is added only on success and a negative one only on failure, so any
        // event changes the total in just one direction.
        if (score > 0) {
            CarHJ.GetInstance().score += this.score;
        }
    }

    public virtual void TaskFiled(string filedMsg) {
        eState = EvenState.Undone;
        if (bottomRender) {
            bottomRender.enabled = false;
        }
        MsgBox.ShowMsg(filedMsg, 2.0f);
        if (score < 0) {
            CarHJ.GetInstance().score += this.score;
        }
    }

    public virtual void TaskStartRun() {
        eState = EvenState.Ongoing;
        if (bottomRender) {
            bottomRender.enabled = true;
        }
    }
}
