/*
 * Scores an emergency-avoid task. After the bottom trigger moves the state from Undo to Ongoing,
 * touching both outCollider and inCollider fails it. A stop counts only when all motors read zero
 * while side is triggered. Staying stopped for 2.9 seconds then completes the task, adds score and
 * hides the object, while moving before then fails. ResetEvent clears all four triggers and the
 * stop record.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class JinJiBiXian : SignBase
{
    [SerializeField]
    private CollisionEvent bottom;
    [SerializeField]
    private CollisionEvent outCollider;
    [SerializeField]
    private CollisionEvent inCollider;
    [SerializeField]
    private CollisionEvent side;

    Renderer bottomRender;
    float stopTime;
    bool canNotMove;

    // Start is called before the first frame update
    void Start()
    {
        score = 10;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        bottomRender.enabled = false;
        canNotMove = false;
        outCollider.Triggered = false;
        inCollider.Triggered = false;
        side.Triggered = false;
        // float.MaxValue keeps the elapsed time negative until a stop is recorded, so the success
        // check below cannot fire early.
        stopTime = float.MaxValue;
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
                // Triggering both colliders fails the task and hides it.
                if (outCollider.Triggered && inCollider.Triggered)
                {
                    bottom.Triggered = false;
                    eState = EvenState.Undone;
                    MsgBox.ShowMsg(T("Avoid danger failed1"), 2);
                    bottomRender.enabled = false;
                    gameObject.SetActive(false);
                    return;
                }

                // Example: stopped at 20 s, at 22.9 s the elapsed 2.9 completes the task. This
                // check comes before the wheel loop, so movement after that point no longer
                // matters.
                if ((Time.realtimeSinceStartup - stopTime) >= 2.9)
                {
                    gameObject.SetActive(false);
                    eState = EvenState.Done;
                    MsgBox.ShowMsg(T("Avoid danger success") + score, 2);
                    CarHJ.GetInstance().score += score;
                    return;
                }

                // count equals wheels.Count only when every motor reads zero, including the case
                // of no motors at all.
                List<Motor> wheels = CarHJ.GetInstance().motors.Values.ToList();
                int count = 0;
                for (int i = 0; i < wheels.Count; i++)
                {
                    if (wheels[i].GetData() != 0)
                    {
                        // Any movement after a recorded stop fails, because reaching 2.9 s would
                        // already have returned above.
                        if (canNotMove == true)
                        {
                            bottom.Triggered = false;
                            eState = EvenState.Undone;
                            bottomRender.enabled = false;
                            MsgBox.ShowMsg(T("Avoid danger failed3"), 2);
                        }
                        break;
                    }
                    count++;
                }
                if (count == wheels.Count)
                {
                    // A stop while side is not triggered is not recorded, so halting elsewhere
                    // does not start the timer.
                    if (canNotMove == false && side.Triggered)
                    {
                        canNotMove = true;
                        stopTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
    }
}
