/*
 * Scores a green-light sign on top of ZhiXing's triggers. Once the bottom trigger makes it
 * Ongoing, every outcome passes. Leaving by a side trigger or entering this object's collider sets
 * Done and adds 5 to the shared score. Neither path deactivates the game object.
 */
using UnityEngine;

public class LvDeng : ZhiXing
{

    void Start()
    {
        score = 5;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        left.Triggered = false;
        right.Triggered = false;
        bottomRender.enabled = false;
    }

    void Update()
    {
        if (start)
        {
            // bottom.Triggered stays set across frames, so the NotStarted-to-Ongoing step and the
            // outcome check happen on different frames.
            if (bottom.Triggered)
            {
                if (eState == EvenState.NotStarted)
                {
                    eState = EvenState.Ongoing;
                    bottomRender.enabled = true;
                }
                else if (eState == EvenState.Ongoing)
                {
                    if (left.Triggered || right.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Done;
                        bottomRender.enabled = false;
                        CarHJ.GetInstance().score += score;
                        MsgBox.ShowMsg(T("Green ligth success") + score, 2f);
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
                MsgBox.ShowMsg(T("Green ligth success") + score, 2f);
            }
        }
    }
}
