/*
 * Scores a yellow-light task using the bottom, left and right triggers from LvDeng. The bottom
 * trigger moves the state from Undo to Ongoing. While Ongoing, any motor reading above 30 in
 * either direction fails the task. A collider entering this object's trigger while Ongoing
 * completes it and adds score to the CarHJ instance.
 */
using UnityEngine;

public class HuangDeng : LvDeng
{
    // Start is called before the first frame update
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
        // left and right are cleared here as well, although Update in this class does not read
        // them.
        left.Triggered = false;
        right.Triggered = false;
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
                foreach (var motor in CarHJ.GetInstance().motors.Values)
                {
                    // Abs applies the limit in both directions: a reading of 31 or -31 fails, 30
                    // does not.
                    if (Mathf.Abs(motor.GetData()) > 30)
                    {
                        bottom.Triggered = false;
                        bottomRender.enabled = false;
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("yellow failed2"), 2);
                        return;
                    }
                }

            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        //碰撞到黑色物体，表示转向成功
        if (start && eState == EvenState.Ongoing)
        {
            bottom.Triggered = false;
            eState = EvenState.Done;
            bottomRender.enabled = false;
            CarHJ.GetInstance().score += score;
            MsgBox.ShowMsg(T("yellow success") + score, 2);
        }
    }
}
