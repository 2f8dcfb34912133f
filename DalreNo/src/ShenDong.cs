/*
 * Scores a hole the car must cross at speed: entering the trigger after the task starts makes the
 * event Ongoing, and leaving while still Ongoing adds 5 points.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShenDong : SignBase
{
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
            if (isEventStart_Collider)
            {
                foreach (var item in CarHJ.GetInstance().motors.Values)
                {
                    // No absolute value here, so reversing also fails. With readings 60 and 45,
                    // the 45 fails the event, and OnTriggerExit then finds it Undone and adds
                    // nothing.
                    if (item.GetData() < 50f)
                    {
                        isEventStart_Collider = false;
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("Hole failed"), 2.0f);
                        break;
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (start && eState == EvenState.NotStarted)
        {
            isEventStart_Collider = true;
            this.eState = EvenState.Ongoing;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (start && eState == EvenState.Ongoing)
        {
            isEventStart_Collider = false;
            this.eState = EvenState.Done;
            CarHJ.GetInstance().score += this.score;
            MsgBox.ShowMsg(T("Hole success") + score, 2.0f);
        }
    }
}
