/*
 * Abstract scored task event: MyStart takes the renderer from the bottom collider, attaches child
 * CollisionEvent components and labels a TextMesh with the score. TaskStartRun, TaskSucess and
 * TaskFiled set eState, toggle that renderer and adjust the CarHJ score. ResetEvent clears all
 * triggers, including the single obj, and the bottom collider so the event can rerun.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EventBaseLua : SignBase
{
    public List<CollisionEvent> inCE;
    public List<CollisionEvent> outCE;
    public CollisionEvent inCollision;
    public CollisionEvent obj;
    /// <summary>
    /// Not set from the inspector: MyStart fills it from bottom, so it stays null until MyStart
    /// runs with bottom assigned.
    /// </summary>
    internal Renderer bottomRender;
    public BottomCollision bottom;
    public HashSet<CollisionEvent> collidedObjs;

    protected EventBaseLua()
    {
        collidedObjs = new HashSet<CollisionEvent>();
    }

    public void MyStart(int score)
    {
        if (bottom)
        {
            bottomRender = bottom.GetComponent<Renderer>();
            // bottom must carry a Renderer, or this line throws.
            bottomRender.enabled = false;
        }

        var arr = GetComponentsInChildren<CollisionEvent>();
        foreach (CollisionEvent ce in arr)
        {
            ce.SetParent(this);
        }

        this.score = score;
        TextMesh pointSign = GetComponentInChildren<TextMesh>();
        if (pointSign)
        {
            pointSign.anchor = TextAnchor.MiddleCenter;
            pointSign.text = (score > 0 ? "+" : "") + score;
            pointSign.color = score >= 0 ? Color.green : Color.red;
            pointSign.tabSize = 4;
            pointSign.fontSize = 100;
            pointSign.characterSize = 0.1f;
        }
    }

    public override void ResetEvent()
    {
        gameObject.SetActive(true);
        eState = EvenState.NotStarted;
        foreach (CollisionEvent ce in inCE)
        {
            ce.Triggered = false;
            ce.OutTrigger = false;
        }

        foreach (CollisionEvent ce in outCE)
        {
            ce.Triggered = false;
            ce.OutTrigger = false;
        }

        if (obj)
        {
            obj.Triggered = false;
            obj.OutTrigger = false;
        }

        // MyStart must have run first, because bottomRender is only filled there and is used
        // unchecked here.
        if (bottom)
        {
            bottomRender.enabled = false;
            bottom.ResetBottom();
        }

        inCollision = null;
        collidedObjs.Clear();
    }

    public virtual void TaskSucess(string sucessMsg)
    {
        eState = EvenState.Done;
        if (bottomRender)
            bottomRender.enabled = false;
        MsgBox.ShowMsg(sucessMsg);
        // Positive scores are added only on success, negative ones only on failure.
        if (score > 0)
            CarHJ.GetInstance().score += score;
    }

    public virtual void TaskFiled(string filedMsg)
    {
        eState = EvenState.Undone;
        if (bottomRender)
            bottomRender.enabled = false;
        MsgBox.ShowMsg(filedMsg);
        if (score < 0)
            CarHJ.GetInstance().score += score;
    }

    public virtual void TaskStartRun()
    {
        eState = EvenState.Ongoing;
        if (bottomRender)
            bottomRender.enabled = true;
    }
}
