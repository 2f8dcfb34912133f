/*
 * Scores a road-works task for the car. Once start is set and the bottom trigger fires, the first
 * frame moves the state from Undo to Ongoing and shows the bottom marker, and later frames judge
 * the run. Touching obj fails at once. Reaching outCollider succeeds only if the car has already
 * come to a full stop in the zone, and it adds score to the CarHJ instance. The stop is recorded
 * once in canNotMove and stopTime, and moving again within 2.8 seconds of it fails. ResetEvent
 * clears every trigger and the stop record so the task can run again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DaoLuShiGong : SignBase
{
    [SerializeField]
    private CollisionEvent bottom;
    [SerializeField]
    private CollisionEvent outCollider;
    [SerializeField]
    private CollisionEvent obj;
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
        outCollider.Triggered = false;
        obj.Triggered = false;
        // float.MaxValue stands for no stop yet: the current time minus stopTime stays negative
        // until a stop is recorded.
        stopTime = float.MaxValue;
        canNotMove = false;
    }

    private void Update()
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
                if (obj.Triggered)
                {
                    bottom.Triggered = false;
                    bottomRender.enabled = false;
                    eState = EvenState.Undone;
                    MsgBox.ShowMsg(T("Construction failed1"), 2);
                    return;
                }
                if (outCollider.Triggered)
                {
                    // This is negative only while stopTime still holds float.MaxValue, meaning the
                    // car never stopped. After a stop at 100 s, reaching the exit at 103 s gives
                    // 3, which succeeds.
                    if ((Time.realtimeSinceStartup - stopTime) < 0)
                    {
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("Construction failed2"), 2);
                    }
                    else
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Done;
                        bottomRender.enabled = false;
                        CarHJ.GetInstance().score += score;
                        MsgBox.ShowMsg(T("Construction success") + score, 2f);
                    }
                    return;
                }
                // The loop counts motors reading zero up to the first non-zero one, so count
                // equals wheels.Count only when every motor is stopped. With no motors both are 0,
                // and the car counts as stopped.
                List<Motor> wheels = CarHJ.GetInstance().motors.Values.ToList();
                int count = 0;
                for (int i = 0; i < wheels.Count; i++)
                {
                    if (wheels[i].GetData() != 0)
                    {
                        // Movement more than 2.8 s after the stop is allowed and only ends the
                        // loop.
                        if (canNotMove == true && (Time.realtimeSinceStartup - stopTime) < 2.8f)
                        {
                            bottom.Triggered = false;
                            eState = EvenState.Undone;
                            bottomRender.enabled = false;
                            MsgBox.ShowMsg(T("Construction failed2"), 2);
                        }
                        break;
                    }
                    count++;
                }
                if (count == wheels.Count)
                {
                    // Only the first full stop sets stopTime; later stops keep the original time.
                    if (canNotMove == false)
                    {
                        canNotMove = true;
                        stopTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
    }
}
