/*
 * Scores a snake-shaped course that must be crossed from one end collider to the other. The first
 * trigger on either end starts the event and shows the bottom highlight. While Ongoing, each frame
 * checks, in order, a hit on the snake collider, both ends triggered, then motor speed. A hit, or
 * any motor reading above 30 in absolute value, fails the event and counts a failure; both ends
 * triggered adds 10 points. Every outcome deactivates the object, and failures also clear start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MangShe : SignBase
{
    [SerializeField] CollisionEvent inCollision;
    [SerializeField] CollisionEvent outCollision;
    [SerializeField] Renderer bottom;
    [SerializeField] CollisionEvent msCollider;

    // Start is called before the first frame update
    void Start()
    {
        score = 10;
        bottom.enabled = false;
    }

    public override void Init()
    {
        base.Init();
        outCollision.Triggered = false;
        inCollision.Triggered = false;
        bottom.enabled = false;
    }


    void Update()
    {
        if (start)
        {
            if (inCollision.Triggered || outCollision.Triggered)
            {
                if (eState.Equals(EvenState.NotStarted))
                {
                    eState = EvenState.Ongoing;
                    bottom.enabled = true;
                }
                else if (eState == EvenState.Ongoing)
                {
                    if (msCollider.Triggered)
                    {
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("Snake failed"), 2.0f);
                        CarHJ.GetInstance().failedNum++;
                        start = false;
                        gameObject.SetActive(false);
                        return;
                    }

                    // Checked before the speed loop, so the frame that completes the course cannot
                    // fail for speed.
                    if (inCollision.Triggered && outCollision.Triggered)
                    {
                        eState = EvenState.Done;
                        CarHJ.GetInstance().score += score;

                        gameObject.SetActive(false);

                        MsgBox.ShowMsg(T("Snake success") + score, 2.0f);
                        isEventStart_AICam = false;
                        return;
                    }
                    foreach (var item in CarHJ.GetInstance().motors.Values)
                    {
                        // Uses the absolute value, so reversing counts too: -35 fails, while
                        // exactly 30 still passes.
                        if (Mathf.Abs((item.GetData())) > 30.0f)
                        {
                            eState = EvenState.Undone;
                            MsgBox.ShowMsg(T("Snake failed3"), 2.0f);
                            CarHJ.GetInstance().failedNum++;
                            start = false;
                            gameObject.SetActive(false);
                            return;
                        }
                    }
                }
            }
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        inCollision.Triggered = false;
        outCollision.Triggered = false;
        bottom.enabled = false;
        msCollider.Triggered = false;
    }

}
