/*
 * Scores a yellow-line crossing. The bottom trigger moves the state from Undo to Ongoing. Touching
 * line then fails the task and adds the negative score. Reaching outCollider first ends the task
 * as Done with no score change.
 */
using UnityEngine;

public class HuangXian : SignBase
{
    [SerializeField]
    private CollisionEvent bottom;
    [SerializeField]
    private CollisionEvent outCollider;
    [SerializeField]
    private CollisionEvent line;

    Renderer bottomRender;

    // Start is called before the first frame update
    void Start()
    {
        // The value is negative, so adding it to the CarHJ score takes 3 points away.
        score = -3;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        bottomRender.enabled = false;
        outCollider.Triggered = false;
        line.Triggered = false;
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
                // line is checked before outCollider, so if both fired by the same frame the run
                // counts as a failure.
                if (line.Triggered)
                {
                    bottom.Triggered = false;
                    bottomRender.enabled = false;
                    eState = EvenState.Undone;
                    CarHJ.GetInstance().score += score;

                    MsgBox.ShowMsg(T("yellow line failed1") + score, 2);
                    return;
                }
                // No return is needed here because this is the last check of the frame.
                if (outCollider.Triggered)
                {
                    bottom.Triggered = false;
                    eState = EvenState.Done;
                    bottomRender.enabled = false;
                    MsgBox.ShowMsg(T("yellow line success"), 2);
                }
            }
        }
    }
}
