/*
 * Scores a tunnel. The first trigger on either end collider makes the event Ongoing. From the next
 * frame, each frame checks speed, then light, then completion. Any motor above 30 in absolute
 * value fails the event, as does having no CaiDeng sensor that reports white. With both ends
 * triggered, the event is Done and adds 5 points.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SuiDap : SignBase
{
    [SerializeField]
    CollisionEvent inCE;
    [SerializeField]
    CollisionEvent outCE;
    // Start is called before the first frame update
    void Start()
    {
        score = 5;

    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            if (eState.Equals(EvenState.NotStarted))
            {
                if (inCE.Triggered || outCE.Triggered)
                {
                    eState = EvenState.Ongoing;
                }
            }
            else if (eState.Equals(EvenState.Ongoing))
            {
                foreach (var item in CarHJ.GetInstance().motors.Values)
                {
                    if (Mathf.Abs((item.GetData())) > 30.0f)
                    {
                        isEventStart_Collider = false;
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("Tunnel failed2"), 2.0f);
                        return;
                    }
                }
                bool isExitColor = false;
                foreach (var item in CarHJ.GetInstance().pSensors.Values)
                {
                    // The sensor type must be exactly CaiDeng, not a subclass. Its reading is
                    // compared with CaiDeng.Color.white cast to float.
                    if (item.GetType().Equals(typeof(CaiDeng)) && item.GetData()==(float)CaiDeng.Color.white)
                    {
                        isExitColor = true;
                        break;
                    }
                }
                // Runs before the completion check, so the light must still be white on the frame
                // both ends trigger.
                if (!isExitColor)
                {
                    isEventStart_Collider = false;
                    eState = EvenState.Undone;
                    MsgBox.ShowMsg(T("Tunnel failed3"), 2.0f);
                    return;
                }

                if (inCE.Triggered && outCE.Triggered)
                {
                    isEventStart_Collider = false;
                    eState = EvenState.Done;
                    CarHJ.GetInstance().score += score;
                    MsgBox.ShowMsg(T("Tunnel success") + score, 2.0f);
                }

            }

        }
    }
    public override void ResetEvent()
    {
        base.ResetEvent();
        inCE.Triggered = false;
        outCE.Triggered = false;
    }
    public override void Init()
    {
        base.Init();
    }
}
