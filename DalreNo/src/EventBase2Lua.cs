/*
 * Abstract base for scored task events on SignBase: MyStart attaches child CollisionEvent
 * components to this event and formats a TextMesh score label. TaskStartRun, TaskSucess and
 * TaskFiled then move eState to Ongoing, Done or Undone, show or hide the bottom renderer and
 * adjust the shared CarHJ score. ResetEvent returns the event, its triggers and one bottom
 * collider to NotStarted so the task can run again, and the two sign lists are shown or hidden
 * separately.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class EventBase2Lua : SignBase
{
    public List<CollisionEvent> inCE;
    public List<CollisionEvent> outCE;
    internal CollisionEvent inCollision;
    /// <summary>
    /// Created in the constructor, so it is never null on a new instance; ResetEvent empties it
    /// along with inCollision.
    /// </summary>
    public HashSet<CollisionEvent> collidedObjs;

    public Renderer bottomRender;

    public List<GameObject> Sign;
    public List<GameObject> ScoreSign;

    public BottomCollisionToCar taskCubeCar;
    public BottomCollision taskCube;
    public BottomCollisionCutOff taskCubeCutOff;

    protected EventBase2Lua()
    {
        collidedObjs = new HashSet<CollisionEvent>();
    }

    public void MyStart(int score)
    {
        // The bottom renderer stays hidden until TaskStartRun shows it.
        if (bottomRender)
            bottomRender.enabled = false;
        var arr = GetComponentsInChildren<CollisionEvent>();
        foreach (CollisionEvent ce in arr)
        {
            ce.SetParent(this);
        }

        // This stored score is what TaskSucess and TaskFiled later add to the car's total.
        this.score = score;
        TextMesh pointSign = GetComponentInChildren<TextMesh>();
        if (pointSign)
        {
            pointSign.anchor = TextAnchor.MiddleCenter;
            // Score 5 shows a green "+5", 0 shows a green "0", and -3 shows a red "-3".
            pointSign.text = (score > 0 ? "+" : "") + score;
            pointSign.color = score >= 0 ? Color.green : Color.red;
            pointSign.tabSize = 4;
            pointSign.fontSize = 50;
            pointSign.characterSize = 0.1f;
        }
    }

    public override void ResetEvent()
    {
        gameObject.SetActive(true);
        eState = EvenState.NotStarted;
        // inCE and outCE must both be assigned, as a null list throws here.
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

        // Only one bottom collider is reset: taskCube first, then taskCubeCar, then taskCubeCutOff.
        if (taskCube)
        {
            taskCube.ResetBottom();
        }
        else if (taskCubeCar)
        {
            taskCubeCar.ResetBottom();
        }
        else if (taskCubeCutOff)
        {
            taskCubeCutOff.ResetBottom();
        }
        if (bottomRender)
            bottomRender.enabled = false;
        inCollision = null;
        collidedObjs.Clear();

    }

    public virtual void TaskSucess(string sucessMsg)
    {
        eState = EvenState.Done;
        if (bottomRender)
            bottomRender.enabled = false;
        MsgBox.ShowMsg(sucessMsg);
        // Only positive scores count on success and only negative ones on failure, so a 10-point
        // event adds 10 on success and nothing on failure.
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

    public void SetSignActive(bool active)
    {
        if (active)
        {
            foreach (GameObject go in Sign)
            {
                // Null entries in the list are skipped rather than throwing.
                if (go)
                    go.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject go in Sign)
            {
                if (go)
                    go.SetActive(false);
            }
        }
    }

    public void SetScoreSignActive(bool active)
    {
        if (active)
        {
            foreach (GameObject go in ScoreSign)
            {
                if (go)
                    go.SetActive(true);
            }
        }
        else
        {
            foreach (GameObject go in ScoreSign)
            {
                if (go)
                    go.SetActive(false);
            }
        }
    }
}
