/*
 * Scores a go-straight sign, the reverse of JinZhiZhiXing. Once the bottom trigger makes it
 * Ongoing, leaving by either side trigger fails with no score change. Entering this object's
 * collider passes, adds 5 to the shared score and deactivates the object. LvDeng inherits these
 * triggers but declares its own outcomes.
 */
using UnityEngine;

public class ZhiXing : JinZhiZhiXing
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
                    // Either side trigger is enough; neither is given priority here.
                    if (left.Triggered || right.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Undone;
                        bottomRender.enabled = false;
                        MsgBox.ShowMsg(T("Straight failed"), 2f);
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
                CarHJ.GetInstance().score += score;
                MsgBox.ShowMsg(T("Straight success") + score, 2f);
                this.gameObject.SetActive(false);
            }
        }
    }
}
