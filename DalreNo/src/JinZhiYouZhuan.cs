/*
 * Scores a no-right-turn sign using the bottom, left and right triggers and bottomRender inherited
 * from JinZhiZhiXing. The bottom trigger moves the state from Undo to Ongoing. Touching right then
 * fails the task and takes 3 points away through the negative score. Touching left, or any
 * collider entering this object's trigger, completes it without changing the score.
 */
using UnityEngine;

public class JinZhiYouZhuan : JinZhiZhiXing
{
    // Start is called before the first frame update
    void Start()
    {
        score = -3;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
    }

    // Update is called once per frame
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
                //触碰到右边白线表示向右转向，失败
                if (right.Triggered)
                {
                    // right is tested before left, so touching both by the same frame counts as a
                    // failure.
                    bottom.Triggered = false;
                    eState = EvenState.Undone;
                    bottomRender.enabled = false;
                    // Adding the negative score takes 3 points from the CarHJ total.
                    CarHJ.GetInstance().score += score;
                    MsgBox.ShowMsg(T("No right turn failed") + score, 2);
                    return;
                }
                //触碰到左边白线表示转同向，成功
                else if (left.Triggered)
                {
                    bottom.Triggered = false;
                    eState = EvenState.Done;
                    bottomRender.enabled = false;
                    MsgBox.ShowMsg(T("No right turn success"), 2);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        //触碰到黑色物体表示转向成功
        if (start && eState == EvenState.Ongoing)
        {
            bottom.Triggered = false;
            eState = EvenState.Done;
            bottomRender.enabled = false;
            MsgBox.ShowMsg(T("No right turn success"), 2);
        }
    }
}
