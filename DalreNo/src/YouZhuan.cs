/*
 * Scores a right-turn sign with the inherited triggers. After the bottom trigger makes it Ongoing,
 * a right trigger passes, adds 5 to the shared score and deactivates the object. A left trigger,
 * or entering this object's collider, fails it, changes no score and leaves the object active.
 */
using UnityEngine;

public class YouZhuan : JinZhiZhiXing
{
    void Start()
    {
        score = 5;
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
                    // Right is checked before left, so when both side triggers are set in the same
                    // frame the turn counts as a pass.
                    if (right.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Done;
                        bottomRender.enabled = false;
                        CarHJ.GetInstance().score += score;
                        MsgBox.ShowMsg(T("Turn right success") + score, 2f);
                        this.gameObject.SetActive(false);
                    }
                    else if (left.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Undone;
                        bottomRender.enabled = false;
                        MsgBox.ShowMsg(T("Turn right failed") + score, 2f);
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
                eState = EvenState.Undone;
                bottomRender.enabled = false;
                MsgBox.ShowMsg(T("Turn right failed") + score, 2f);
            }
        }
    }
}
