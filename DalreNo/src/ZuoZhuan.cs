/*
 * Scores a left-turn sign with the inherited triggers. After the bottom trigger makes it Ongoing,
 * a left trigger passes, adds 5 to the shared score and deactivates the object. A right trigger,
 * or entering this object's collider, fails it with no score change.
 */
using UnityEngine;

public class ZuoZhuan : JinZhiZhiXing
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
                    // Right is checked first, so if both side triggers are set in the same frame
                    // the turn counts as a fail, unlike YouZhuan where the same case passes.
                    if (right.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Undone;
                        bottomRender.enabled = false;
                        MsgBox.ShowMsg(T("Turn left failed"), 2f);
                    }
                    else if (left.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Done;
                        bottomRender.enabled = false;
                        CarHJ.GetInstance().score += score;
                        MsgBox.ShowMsg(T("Turn left success") + score, 2f);
                        this.gameObject.SetActive(false);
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
                MsgBox.ShowMsg(T("Turn left failed"), 2f);
            }
        }
    }
}
