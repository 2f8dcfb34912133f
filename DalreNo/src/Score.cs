/*
 * Awards 10 points the first time something enters this object's collider while start is set, then
 * marks itself Done and deactivates, so it cannot score twice.
 */
using UnityEngine;

public class Score : SignBase
{
    // Use this for initialization
    void Start()
    {
        score = 10;
    }

    void OnTriggerEnter(Collider other)
    {
        if (start)
        {
            if (eState == EvenState.NotStarted)
            {
                eState = EvenState.Done;
                CarHJ.GetInstance().score += score;
                this.gameObject.SetActive(false);
                MsgBox.ShowMsg(T("Mileage points") + score, 2f);
            }
        }
    }
}
