using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stop-and-wait hazard: once the attempt begins the vehicle must stay still; when a sound has
/// played and all motors are still zero, success follows after one second.
/// </summary>
public class DaHuiLang : SignBase
{
    [SerializeField]
    private CollisionEvent bottom;

    [SerializeField]
    private CollisionEvent obj;
    private UnityEngine.Renderer bottomRender;
    bool holding;

    // Use this for initialization
    void Start()
    {
        score = 10;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
        obj.Triggered = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (start == false) return;
        if (bottom.Triggered == true)
        {
            if (eState == EvenState.NotStarted)
            {
                eState = EvenState.Ongoing;
                bottomRender.enabled = true;
            }
            else if (eState == EvenState.Ongoing)
            {
                // Touching obj fails the attempt and adds to the failure count instead of changing
                // the score.
                if (obj.Triggered)
                {
                    bottom.Triggered = false;
                    eState = EvenState.Undone;
                    MsgBox.ShowMsg(T("Wolf failed2"), 2f);
                    CarHJ.GetInstance().failedNum++;
                    this.gameObject.SetActive(false);
                    return;
                }
                // Copied to a list so the loop can count how many motors read exactly zero.
                List<Motor> lstm = CarHJ.GetInstance().motors.Values.ToList();
                int num = 0;
                for (int i = 0; i < lstm.Count; i++)
                {
                    // A nonzero reading before holding is set just stops the scan, so num falls
                    // short and the timer does not start yet.
                    if (lstm[i].GetData() != 0)
                    {
                        if (holding == false)
                        {
                            break;
                        }
                        else
                        {
                            // Once holding is set, any motor reading other than zero fails the
                            // attempt, even during the one-second wait.
                            bottom.Triggered = false;
                            eState = EvenState.Undone;
                            MsgBox.ShowMsg(T("Wolf failed2"), 2f);
                            CarHJ.GetInstance().failedNum++;
                            this.gameObject.SetActive(false);
                            break;
                        }
                    }
                    // num reaches lstm.Count only when no motor broke out of the loop.
                    num++;
                }
                // Starts the wait only once, when all motors read zero and the sound has played;
                // holding keeps the coroutine from starting twice.
                if (num == lstm.Count && holding == false && SoundTool.GetLieQiangPlayed())
                {
                    holding = true;
                    StartCoroutine(Done());
                }
            }
        }
    }
    /// <summary>
    /// After one second, passes only if still Ongoing, so a failure during the wait leaves the
    /// score unchanged.
    /// </summary>
    System.Collections.IEnumerator Done()
    {
        yield return new WaitForSeconds(1f);
        if (eState == EvenState.Ongoing)
        {
            gameObject.SetActive(false);
            eState = EvenState.Done;
            isEventStart_AICam = false;
            MsgBox.ShowMsg(T("Wolf success") + score, 2f);
            CarHJ.GetInstance().score += score;
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        bottomRender.enabled = false;
        obj.Triggered = false;
        // Clearing holding lets the next attempt start its wait again.
        holding = false;
    }
}
