/*
 * Scores a log obstacle through a state machine driven by collider flags. Once the task has
 * started, the first bottom trigger moves the event from NotStarted to Ongoing and shows the
 * bottom highlight. While Ongoing, a trigger on the log collider marks it Undone. If RoboLeave
 * comes first, the event is Done and the 5 points set in Start go to the car's score. ResetEvent
 * clears the collider flags so the sequence can run again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HengMu : EventBase
{
    [SerializeField] CollisionEvent side1;

    [SerializeField] CollisionEvent side2;

    /// <summary>
    /// Collider on the log itself; a trigger on it while the event is Ongoing fails the event.
    /// </summary>
    [SerializeField] CollisionEvent hengmu;

    
    void Start()
    {
        score = 5;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
        bottom.Init(this);
    }

    public override void Init()
    {
        base.Init();
        bottomRender.enabled = false;
    }

    void Update()
    {
        if (start)
        {
            if (bottom.Triggered)
            {
                // Because of the else-if, the log check begins on the frame after the event
                // starts, never on the same frame.
                if (eState.Equals(EvenState.NotStarted))
                {                   
                    eState = EvenState.Ongoing;
                    bottomRender.enabled = true;                   
                }
                else if (eState == EvenState.Ongoing)
                {                    
                    if (hengmu.Triggered)
                    {
                        isEventStart_AICam = false;
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("Wood failed"), 2.0f);
                        bottomRender.enabled = false;
                    }
                }
            }
        }
    }
     /// <summary>
     /// Only an Ongoing event scores, so a failed event, or a second call after success, adds
     /// nothing.
     /// </summary>
     public override void RoboLeave()
    {
        if (eState == EvenState.Ongoing)
        {
            eState = EvenState.Done;
            CarHJ.GetInstance().score += score;
            MsgBox.ShowMsg(T("Wood success") + score,2.0f);
            bottomRender.enabled = false;
            isEventStart_AICam = false;
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        side1.Triggered = false;
        side2.Triggered = false;
        bottomRender.enabled = false;
        hengmu.Triggered = false;
        hengmu.OutTrigger = false;
        bottom.OutTrigger = false;
        bottom.ResetBottom();
    }

    public override void Collide(CollisionEvent collisionEvent)
    {

    }
}
