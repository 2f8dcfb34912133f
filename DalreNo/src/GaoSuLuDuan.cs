/*
 * Checks a high-speed zone task once per frame after start. The first frame inside the bottom zone
 * moves eState from Undo to Ongoing and shows the marker. Each later Ongoing frame checks every
 * motor's speed before looking at the exit, so a slow wheel fails the task even on the frame the
 * car leaves. A pass adds score to the car's total; a fail adds nothing.
 */
using UnityEngine;

/// <summary>
/// High-speed section task: every wheel must stay at 50 or more in absolute value while in the
/// zone.
/// </summary>
public class GaoSuLuDuan : SignBase
{
    public CollisionEvent bottom;
    public CollisionEvent outCollider;

    internal Renderer bottomRender;

    // Start is called before the first frame update
    void Start()
    {
        // These 5 points reach the car's score only on a pass.
        score = 5;
        bottomRender = bottom.GetComponent<Renderer>();
        // Clearing outCollider here means an exit trigger from before the first frame does not
        // count.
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
                // The check uses absolute values, so reverse speed also counts. For example, -60
                // passes and 49.9 fails. If there are no motors, this loop cannot fail the task.
                foreach (var motor in CarHJ.GetInstance().motors.Values)
                {
                    if (Mathf.Abs(motor.GetData()) < 50)
                    {
                        bottom.Triggered = false;
                        // Once eState is Undone, neither branch of Update runs again.
                        eState = EvenState.Undone;
                        bottomRender.enabled = false;
                        MsgBox.ShowMsg("任务:高速路段 执行失败，速度小于50", 2);
                        UnityEngine.Debug.Log("任务失败: " + name);
                        return;
                    }
                }
                // Until the exit is triggered, the task stays Ongoing and the speed check repeats
                // on the next frame.
                if (outCollider.Triggered)
                {
                    bottom.Triggered = false;
                    eState = EvenState.Done;
                    bottomRender.enabled = false;
                    MsgBox.ShowMsg("任务:高速路段 执行成功，得分：" + score, 2);
                    CarHJ.GetInstance().score += score;

                    UnityEngine.Debug.Log("任务成功: " + name);
                }
            }
        }
    }
}
