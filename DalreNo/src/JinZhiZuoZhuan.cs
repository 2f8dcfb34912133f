/*
 * Scores a no-left-turn sign using the inherited bottom, left and right triggers, with its own
 * Start and Update. After the bottom trigger makes the sign Ongoing, a left trigger fails it and
 * adds -3 to the shared score. A right trigger, or entering this object's collider, passes with no
 * score change.
 */
using UnityEngine;

public class JinZhiZuoZhuan : JinZhiZhiXing
{
    void Start()
    {
        score = -3;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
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
                    // Left is checked first, so if both side triggers are set in the same frame
                    // the turn counts as a fail.
                    if (left.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Undone;
                        bottomRender.enabled = false;
                        CarHJ.GetInstance().score += score;
                        MsgBox.ShowMsg(T("No turn left failed") + score, 2f);
                    }
                    else if (right.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Done;
                        bottomRender.enabled = false;
                        MsgBox.ShowMsg(T("No turn left success"), 2f);
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (start)
        {
            if (eState == EvenState.Ongoing)
            {
                bottom.Triggered = false;
                eState = EvenState.Done;
                bottomRender.enabled = false;
                MsgBox.ShowMsg(T("No turn left success"), 2f);
            }
        }
    }
}
