/*
 * Checks a speed-bump zone task once per frame after start. The first frame inside the bottom zone
 * moves eState from Undo to Ongoing and shows the marker. Each later Ongoing frame checks the exit
 * first and the wheel speeds second, so a fast wheel on the frame the car leaves still passes.
 * ResetEvent clears both colliders and hides the marker so the task can run again.
 */
using UnityEngine;

/// <summary>
/// Speed-bump task: reaching the exit passes and scores; a wheel above 30 before that fails.
/// </summary>
public class JianSuDai : SignBase
{
    [SerializeField]
    private CollisionEvent bottom;
    [SerializeField]
    private CollisionEvent outCollider;

    Renderer bottomRender;

    // Start is called before the first frame update
    void Start()
    {
        // These 10 points are added only on a pass.
        score = 10;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        bottomRender.enabled = false;
        outCollider.Triggered = false;
    }

    private void Update()
    {
        if (start && bottom.Triggered)
        {
            if (eState == EvenState.Undo)
            {
                eState = EvenState.Ongoing;
                bottomRender.enabled = true;
                return;
            }
            else if (eState == EvenState.Ongoing)
            {
                if (outCollider.Triggered)
                {
                    bottom.Triggered = false;
                    eState = EvenState.Done;
                    bottomRender.enabled = false;
                    CarHJ.GetInstance().score += score;
                    MsgBox.ShowMsg(T("speed bump success") + score, 2f);
                    return;
                }

                foreach (var motor in CarHJ.GetInstance().motors.Values)
                {
                    // The limit uses the absolute value, so reverse counts too. For example, -31
                    // fails, while exactly 30 is allowed.
                    if (Mathf.Abs(motor.GetData()) > 30)
                    {
                        bottom.Triggered = false;
                        bottomRender.enabled = false;
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("speed bump failed2"), 2);
                        // The first wheel over the limit ends the loop, so the failure is reported
                        // once.
                        break;
                    }
                }
            }
        }
    }

}
