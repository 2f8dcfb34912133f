/*
 * Abstract base for scored events whose child CollisionEvent zones report back to it. It works
 * like EventBase, but bottomRender is assigned directly and taskCube is reset separately. MyStart
 * must run first: it hides the renderer, registers as parent of every child CollisionEvent, stores
 * the score and styles a smaller label. ResetEvent clears the trigger flags and remembered
 * contacts, and the Task methods set eState.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class EventBase2 : SignBase {
    public CollisionEvent[] inCE, outCE;
    internal CollisionEvent inCollision;
    public HashSet<CollisionEvent> collidedObjs = new HashSet<CollisionEvent>();

    public Renderer bottomRender;
    public BottomCollision taskCube;

    public void MyStart(int score) {
        // bottomRender comes from the Inspector and is not looked up, so every use checks it for
        // null.
        if (bottomRender) {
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
            tm.text = (score > 0 ? "+" : "") + score.ToString();
            tm.color = score >= 0 ? Color.green : Color.red;
            tm.tabSize = 4;
            // The label font is 50 here, against 100 in EventBase.
            tm.fontSize = 50;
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
        // taskCube and bottomRender are separate references, so each may be unassigned without
        // affecting the other.
        if (taskCube)
            taskCube.ResetBottom();
        if (bottomRender) {
            bottomRender.enabled = false;
        }
        inCollision = null;
        // Clearing inCollision and collidedObjs means a new run does not carry over contacts from
        // the last one.
        collidedObjs.Clear();
    }

    public virtual void TaskSucess(string sucessMsg) {
        eState = EvenState.Done;
        if (bottomRender) {
            bottomRender.enabled = false;
        }
        MsgBox.ShowMsg(sucessMsg, 2.0f);
        // Example: score 100 adds 100 here, while score -20 adds nothing here and is subtracted
        // only in TaskFiled.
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
