/*
 * Finish event that, on its first reported contact after start and while NotStarted, marks itself
 * Done, adds its score to the total, shows a message and calls OnStartClicked(false) on the
 * PythonControl.
 */
using UnityEngine;

public class HEnd : EventBase2 {
    public int scoreDefault = 0;

    void Start() {
        MyStart(scoreDefault);
    }

    public override void Collide2(Collider other, CollisionEvent collisionEvent) {
        if (start && eState == EvenState.NotStarted) {
			isEventStart_AICam = false;
            eState = EvenState.Done;
            CarHJ.GetInstance().score += this.score;
            MsgBox.ShowMsg(T("End success") + this.score, 2.0f);
            FindObjectOfType<PythonControl>().OnStartClicked(false);
        }
    }
}
