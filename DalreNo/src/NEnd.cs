/*
 * Ends the run on the first collision seen while start is set and the event is not started: it
 * adds the score, shows a message and calls OnStartClicked(false).
 */
using UnityEngine;

public class NEnd : EventBase2
{
    public int scoreDefault;

    void Start()
    {
        MyStart(scoreDefault);
    }

    public override void Collide2(Collider other, CollisionEvent collisionEvent)
    {
        if (start && eState == EvenState.NotStarted)
        {
            isEventStart_AICam = false;
            eState = EvenState.Done;
            CarHJ.GetInstance().score += score;
            MsgBox.ShowMsg(T("NEnd success") + score, 2f);
            FindObjectOfType<PythonControl>().OnStartClicked(false);
        }
    }
}
