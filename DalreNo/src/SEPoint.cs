/*
 * Handles a start-and-return point. Update arms it (init) once the car is at least 1.5 units from
 * taskCube on x or z. After that, a reported collision makes it Ongoing. It succeeds when every
 * Motor in the scene reads 0 and no side collider has fired within the last second. RoboLeave arms
 * it on the first call and resets it on later calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class SEPoint : StartingPoint
{
    public CollisionEvent[] side;
    public Renderer bottomRender;
    public BottomCollision taskCube;
    public int defaultScore = 50;
    bool init,stop;
    // Start is called before the first frame update
    public new void Start()
    {
		var score = defaultScore;
        if (bottomRender)
        {
            bottomRender.enabled = false;
        }

        foreach (var item in GetComponentsInChildren<CollisionEvent>())
        {
            item.SetParent(this);
        }
        this.score = score;
        TextMesh t = GetComponentInChildren<TextMesh>();
        if (t)
        {
            t.anchor = TextAnchor.MiddleCenter;
            // Example: defaultScore 50 shows a green +50, 0 shows a green 0, and -20 shows a red
            // -20.
            t.text = (score>0?"+":"")+score.ToString();
            t.color=score>=0?Color.green:Color.red;
            t.tabSize = 4;
            t.fontSize = 50;
            t.characterSize = 0.1f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            if (init)
            {
                if (eState.Equals(EvenState.Ongoing))
                {
                    //stop
                   var itms= FindObjectsOfType<Motor>();
                    stop = true;
                    foreach (var item in itms)
                    {
                        if (item.GetData() != 0)
                        {
                            stop = false;
                            break;
                        }
                    }
                    if (stop)
                    {
                        var sided = true;
                        foreach (var item in side)
                        {
                            // A side hit less than 1 second ago blocks success, so the car must
                            // settle clear of the sides.
                            if (Time.realtimeSinceStartup - item.Lastime<1)
                            {
                                sided = false;
                                break;
                            }
                        }                        
                        if (sided)
                        {
                            TaskSucess(T("Back success") + score);
                        }
                    }
                }
            }
            else
            {
                if (!isInCube())
                {
                    init = true;
                }
            }
        }
    }

    public override void RoboLeave()
    {
        if (!init)
        {
            init=true;
        }
        else
        {
            ResetEvent();
        }
    }
    public override  void Collide(CollisionEvent collisionEvent)
    {
        if (init)
        {
            if (eState.Equals(EvenState.NotStarted))
            {
                TaskStartRun();
            }            
        }        
    }
    /// <summary>
    /// Skips base.ResetEvent. It reactivates the object and clears init, so the car must leave the
    /// cube again before the point can restart.
    /// </summary>
    public override void ResetEvent()
    {
        gameObject.SetActive(true);
        eState = EvenState.NotStarted;
        foreach (var item in side)
        {
            item.Triggered = false;
            item.OutTrigger = false;
        }
        if (taskCube)
        {
            taskCube.ResetBottom();
        }
        if (bottomRender)
        {
            bottomRender.enabled = false;
        }
        init = false;
        stop = false;
    }

    public virtual void TaskSucess(string sucessMsg)
    {
        eState = EvenState.Done;
        if (bottomRender)
        {
            bottomRender.enabled = false;
        }        
        MsgBox.ShowMsg(sucessMsg, 2.0f);
        // Positive scores are paid only on success and negative ones only on failure. With a score
        // of -20, TaskFiled takes 20 off the car's score and TaskSucess leaves it unchanged.
        if (score > 0)
        {
            CarHJ.GetInstance().score += score;
        }
        FindObjectOfType<PythonControl>().OnStartClicked(false);
    }
    public virtual void TaskFiled(string filedMsg)
    {
        eState = EvenState.Undone;
        if (bottomRender)
        {
            bottomRender.enabled = false;
        }
        MsgBox.ShowMsg(filedMsg, 2.0f);
        if (score < 0)
        {
             CarHJ.GetInstance().score += score;
        }        
    }
    public virtual void TaskStartRun()
    {
        eState = EvenState.Ongoing;
        if (bottomRender)
        {
            bottomRender.enabled = true;
        }
    }

    /// <summary>
    /// A square test in the horizontal plane that ignores height. The bound is strict, so an x gap
    /// of exactly 1.5 counts as outside. With no car instance it returns false, which arms the
    /// point at once.
    /// </summary>
    private bool isInCube()
    {
        if (CarHJ.GetInstance())
        {
            Vector3 caPos = CarHJ.GetInstance().transform.position;
            Vector3 comePos = taskCube.transform.position;
            if (Mathf.Abs(caPos.x - comePos.x) < 1.5f && Mathf.Abs(caPos.z - comePos.z) < 1.5f)
            {
                return true;
            }
        }
        return false;
    }
}
