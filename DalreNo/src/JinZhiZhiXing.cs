/*
 * Scores a no-straight sign. Once the bottom trigger fires while start is set, the sign turns
 * Ongoing and shows the bottom marker, and later frames wait for the outcome. Leaving by the left
 * or right trigger passes with no score change. Entering this object's own collider first fails
 * and adds score, which is -3, to the shared total. Either outcome clears the bottom trigger and
 * hides the marker.
 */
using UnityEngine;

public class JinZhiZhiXing : SignBase
{
    public CollisionEvent bottom;
    public CollisionEvent left;
    public CollisionEvent right;
    internal Renderer bottomRender;

    void Start()
    {
        // Negative, so adding it on failure takes points off: a total of 50 becomes 47.
        score = -3;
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
                        MsgBox.ShowMsg(T("No straight success"), 2f);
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
                MsgBox.ShowMsg(T("No straight failed") + score, 2f);
                CarHJ.GetInstance().score += score;
            }
        }
    }
}
