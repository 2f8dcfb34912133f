/*
 * Scores a red-light stop. After the bottom trigger moves the state from Undo to Ongoing, the car
 * must bring every motor to zero and stay that way for 2 seconds. Moving before that, or any
 * collider entering this object's own trigger while Ongoing, fails the task. On success the score
 * is added, lvDeng is moved under this object's parent and shown, and this object is hidden.
 * ResetEvent undoes that swap by reactivating this object first and putting lvDeng back under it,
 * hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HongDeng : SignBase
{
    [SerializeField]
    MeshRenderer light;

    [SerializeField]
    GameObject lvDeng;

    [SerializeField]
    CollisionEvent bottom;

    Renderer bottomRender;
    float stopTime;
    bool canNotMove;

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
        bottomRender.enabled = false;
        stopTime = float.MaxValue;

        gameObject.SetActive(true);
        // Success moves lvDeng out from under this transform, so it has to be reparented before
        // the task runs again.
        lvDeng.transform.parent = transform;
        lvDeng.gameObject.SetActive(false);
        light.gameObject.SetActive(true);
        canNotMove = false;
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
                // Example: stopped at 10 s, at 12 s the difference is 2, so the task is done. The
                // wheel loop below still runs in this same frame.
                if (canNotMove == true && (Time.realtimeSinceStartup - stopTime) >= 2f)
                {
                    eState = EvenState.Done;
                    MsgBox.ShowMsg(T("red success") + score, 2);
                    bottomRender.enabled = false;
                    CarHJ.GetInstance().score += score;
                    lvDeng.gameObject.SetActive(true);
                    lvDeng.transform.parent = transform.parent;
                    gameObject.SetActive(false);
                }
                List<Motor> wheels = CarHJ.GetInstance().motors.Values.ToList();
                int count = 0;
                // count reaches wheels.Count only if all motors read zero; an empty motor list
                // also counts as stopped.
                for (int i = 0; i < wheels.Count; i++)
                {
                    if (wheels[i].GetData() != 0)
                    {
                        // Moving at or after the 2 s mark does not fail.
                        if (canNotMove == true && (Time.realtimeSinceStartup - stopTime) < 2f)
                        {
                            bottom.Triggered = false;
                            eState = EvenState.Undone;
                            bottomRender.enabled = false;
                            MsgBox.ShowMsg(T("red failed"), 2);
                        }
                        break;
                    }
                    count++;
                }
                if (count == wheels.Count)
                {
                    // Only the first full stop sets stopTime.
                    if (canNotMove == false)
                    {
                        canNotMove = true;
                        stopTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any collider entering counts here, whatever it is.
        if (eState == EvenState.Ongoing)
        {
            bottom.Triggered = false;
            eState = EvenState.Undone;
            MsgBox.ShowMsg(T("red failed"), 2);
            bottomRender.enabled = false;
        }
    }
}
