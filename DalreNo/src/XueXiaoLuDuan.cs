/*
 * Checks a school zone each frame once start is set: the first frame bottom reports a trigger
 * moves the sign from NotStarted to Ongoing and shows bottom's renderer. While Ongoing, each frame
 * scans every motor; a reading above 30 or below -30 fails the attempt, and otherwise a triggered
 * outCollider passes it and adds this sign's score of 5 to the car's score. Both outcomes clear
 * bottom.Triggered and hide the renderer, so later frames stop at the trigger check until
 * ResetEvent clears the flags.
 */
using UnityEngine;

/// <summary>
/// School zone: the attempt fails if any motor reading exceeds 30 in magnitude before the vehicle
/// reaches the out collider.
/// </summary>
public class XueXiaoLuDuan : SignBase
{
    public CollisionEvent bottom;
    public CollisionEvent outCollider;
    internal UnityEngine.Renderer bottomRender;

    private void Start()
    {
        score = 5;
        bottomRender = bottom.GetComponent<Renderer>();
        // Cleared at start so a stale exit flag cannot end the attempt on its first Ongoing frame.
        outCollider.Triggered = false;
        bottomRender.enabled = false;
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        bottomRender.enabled = false;
        outCollider.Triggered = false;
    }

    void Update()
    {
        if (start)
        {
            if (bottom.Triggered)
            {
                if (eState == EvenState.NotStarted)
                {
                    eState = EvenState.Ongoing;
                    bottomRender.enabled = true;
                }
                else if (eState == EvenState.Ongoing)
                {
                    foreach (Motor motor in CarHJ.GetInstance().motors.Values)
                    {
                        // Mathf.Abs applies the limit in both directions, and a reading of exactly
                        // 30 or -30 still passes.
                        if (Mathf.Abs(motor.GetData()) > 30)
                        {
                            bottom.Triggered = false;
                            eState = EvenState.Undone;
                            bottomRender.enabled = false;
                            MsgBox.ShowMsg(T("School failed2"), 2f);
                            return;
                        }
                    }

                    // The motor scan runs first and returns on a failure, so a vehicle that is
                    // over the limit on the same frame it reaches the exit fails rather than
                    // passes.
                    if (outCollider.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Done;
                        bottomRender.enabled = false;
                        MsgBox.ShowMsg(T("School success") + score, 2f);
                        CarHJ.GetInstance().score += score;
                    }
                }
            }
        }
    }
}
