/*
 * Runs a timed crossing task. Once started, Update launches the StartWalking coroutine, which
 * repeatedly shows obj at its saved start position for 5 seconds and then hides it for 2, and
 * Update slides obj left whenever it is shown. Collide starts the task only when the entry happens
 * while obj is hidden, and Update fails it as soon as obj reappears, so the exit must be reached
 * inside the hidden gap. The running flag is shared by Update and the coroutine, and TaskFiled,
 * TaskSucess and ResetEvent clear it.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

public class EBanMaXian : EventBase {
    public int defaultScore = 12;

    private bool running;

    /// <summary>
    /// Start position of obj, captured in Start before anything moves it; the coroutine and
    /// ResetEvent put obj back here.
    /// </summary>
    private Vector3 oPosition;

    [SerializeField]
    private Animation manAnimation = null;

    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collisionEvent.GetType().Equals(typeof(BottomCollision)))
            return;

        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted) && inCE.Contains(collisionEvent))
        {
            // Entering while obj is visible fails at once instead of starting the task.
            if (obj.gameObject.activeSelf)
            {
                TaskFiled(T("WalkMan failed1"));
            }
            else
            {
                inCollision = collisionEvent;
                TaskStartRun();
            }
        }
        else if (eState == EvenState.Ongoing)
        {
            if (outCE.Contains(collisionEvent) && !collisionEvent.Equals(inCollision))
            {
                TaskSucess(T("WalkMan success") + score);
            }
            else if (collisionEvent.Equals(obj))
            {
                TaskFiled(T("WalkMan failed1"));
            }
        }

        collidedObjs.Add(collisionEvent);
    }

    public override void RoboLeave()
    {   
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("WalkMan failed2"));
                break;
            default:
                break;
        }
    }

    void Update()
    {
        switch (eState)
        {
            case EvenState.NotStarted:
                if (start)
                {
                    // At 0.01 units per frame the speed follows the frame rate, e.g. about 0.6
                    // units per second at 60 fps.
                    if (running && obj.gameObject.activeSelf)
                    {
                        obj.transform.localPosition -= Vector3.right * 0.01f;
                        return;
                    }

                    // The running flag makes the coroutine start only once per run, and it is
                    // started by name so ResetEvent can stop it by name.
                    if (!running)
                    {
                        running = true;
                        StartCoroutine("StartWalking");
                    }

                }
                break;
            case EvenState.Ongoing:
                if (obj.gameObject.activeSelf)
                {
                    TaskFiled(T("WalkMan failed1"));
                }
                break;
            default:
                break;
        }
    }

    System.Collections.IEnumerator StartWalking()
    {
        if (manAnimation)
        {
            manAnimation.gameObject.SetActive(true);
            manAnimation.Play();
        }

        while (running)
        {
            obj.gameObject.SetActive(true);
            obj.transform.localPosition = oPosition;
            // Each cycle lasts 7 seconds, so a task entered at the start of a hidden phase has at
            // most 2 seconds before the Ongoing check in Update fails it.
            yield return new WaitForSeconds(5f);
            obj.gameObject.SetActive(false);
            yield return new WaitForSeconds(2f);
        }

        if (manAnimation)
            manAnimation.Stop();
    }

    public override void TaskFiled(string msg)
    {
        base.TaskFiled(msg);
        running = false;
        gameObject.SetActive(false);
    }

    public override void TaskSucess(string msg)
    {
        base.TaskSucess(msg);
        running = false;
        gameObject.SetActive(false);
    }

    void Start()
    {
        running = false;
        oPosition = obj.transform.localPosition;
        MyStart(defaultScore);

        if (manAnimation)
        {
            manAnimation.Stop();
            manAnimation.gameObject.SetActive(false);
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        running = false;
        StopCoroutine("StartWalking");
        obj.gameObject.SetActive(true);
        obj.transform.localPosition = oPosition;

        if (manAnimation)
        {
            manAnimation.Stop();
            manAnimation.gameObject.SetActive(false);
        }
    }
}
