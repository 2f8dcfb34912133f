/*
 * Scores a gravel patch. The first trigger on either end collider makes the event Ongoing and
 * shows the bottom highlight, and both ends triggered while Ongoing adds 5 points. Any collider
 * entering this object's own trigger before the event ends fails it instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SuiShi : SignBase
{
    [SerializeField] CollisionEvent inCollision;
    [SerializeField] CollisionEvent outCollision;
    [SerializeField] Renderer bottom;
    void Start()
    {
        score = 5;
        bottom.enabled = false;


    }

    public override void Init()
    {
        base.Init();
        outCollision.Triggered = false;
        inCollision.Triggered = false;
        bottom.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            if (inCollision.Triggered || outCollision.Triggered)
            {
                if (eState.Equals(EvenState.NotStarted))
                {
                    eState = EvenState.Ongoing;
                    bottom.enabled = true;
                }
                else if (eState == EvenState.Ongoing)
                {
                    if (inCollision.Triggered && outCollision.Triggered)
                    {
                        eState = EvenState.Done;
                        CarHJ.GetInstance().score += score;
                        MsgBox.ShowMsg(T("Gravel success") + score, 2.0f);
                        bottom.enabled = false;
                        // Clearing start stops both Update and OnTriggerEnter from acting again
                        // until start is set once more.
                        start = false;
                    }
                }
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {

        if (start)
        {
            // The entering collider is not checked; events that are already Done or Undone are
            // left alone.
            if (eState.Equals(EvenState.NotStarted) || eState == EvenState.Ongoing)
            {
                start = false;
                eState = EvenState.Undone;
                MsgBox.ShowMsg(T("Gravel failed"), 2.0f);
                bottom.enabled = false;
            }
        }
    }
    public override void ResetEvent()
    {
        base.ResetEvent();
        inCollision.Triggered = false;
        outCollision.Triggered = false;
        bottom.enabled = false;
    }
}
