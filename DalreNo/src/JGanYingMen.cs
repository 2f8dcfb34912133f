/*
 * Door that runs a light-signal task. While the task is idle, the door cycles through random
 * colours. The first collision freezes the current colour and starts one StartRun coroutine per
 * CaiDeng light on the car. To open the door, a light must first show the door's colour and then
 * alternate between the value 8 and that colour every 0.3 seconds. Opening plays the tr rotation
 * tween. The running flag ties the parts together: it keeps Update from starting a second
 * SetColor, and it stops the colour cycle as the task starts, succeeds, fails or resets.
 */
using System.Collections;
using System.Collections.Generic;
using HighlightingSystem;
using UnityEngine;

public class JGanYingMen : EventBase2
{
    public int defaultScore = 100;
    /// <summary>
    /// Colour code from 1 to 8 as handled by ChangeColor, where 8 means gray with the highlight
    /// off. It is also the colour that StartRun compares against.
    /// </summary>
    private int color;
    private bool running;

    [SerializeField]
    private Highlighter highlighter;
    private Material material;

    [SerializeField]
    private TweenRotation tr;
    private Vector3 oriEul;

    /// <summary>
    /// The wait between idle colour changes.
    /// </summary>
    private WaitForSeconds waitTwoSeconds = new WaitForSeconds(2f);
    /// <summary>
    /// Paces StartRun: one pause after the first match and one after each matched step.
    /// </summary>
    private WaitForSeconds wait03Second = new WaitForSeconds(0.3f);

    private List<SensorBase> checkList = new List<SensorBase>();
    private List<SensorBase> caidengs = new List<SensorBase>();
    /// <summary>
    /// Created once in Start and used only to pick the idle colours.
    /// </summary>
    private System.Random randomm;

    private void Start()
    {
        MyStart(defaultScore);
        oriEul = tr.transform.localEulerAngles;
        material = highlighter.GetComponent<Renderer>().material;

        randomm = new System.Random();
    }
    private void Update()
    {
        switch (eState)
        {
            case EvenState.NotStarted:
                // The running guard starts at most one SetColor cycle. After a reset clears
                // running, the cycle can start again.
                if (start && !running)
                {
                    running = true;
                    StartCoroutine("SetColor");
                }
                break;
            default:
                break;
        }
    }

    private IEnumerator SetColor()
    {
        int newColor= 8;
        while (start && running)
        {
            // Next(1, 8) returns 1 to 7, so the idle cycle never picks gray. A repeated pick
            // leaves the door unchanged.
            newColor = randomm.Next(1, 8);
            ChangeColor(newColor);
			yield return waitTwoSeconds;
        }
    }
    private IEnumerator StartRun(SensorBase caideng)
    {
        checkList.Add(caideng);
        int times = 1;
        // Both values are taken when the coroutine starts, so lastColor equals color here.
        int lastColor = color;
        while (caideng.GetData() != color && eState.Equals(EvenState.Ongoing))
        {
            yield return null;
        }
        if (!eState.Equals(EvenState.Ongoing))
        {
            yield break;
        }
        yield return wait03Second;
        while (eState.Equals(EvenState.Ongoing) && checkList.Contains(caideng))
        {
            times++;
            // This works out to 8 + color - lastColor: with door colour 3 the expected values go
            // 8, 3, 8, 3. The first pass expects 8 because lastColor equals color.
            var newColor = 8 + color - lastColor;
            if (caideng.GetData() == newColor)
            {
                lastColor = newColor;
                yield return wait03Second;
            }
            else
            {
                // A wrong value removes this light. The loop then ends, and no pause is taken.
                checkList.Remove(caideng);
            }
            // times starts at 1 and rises each pass, so ten passes in the loop mean success while
            // this light still matches.
            if (times >= 10 && checkList.Contains(caideng) && eState.Equals(EvenState.Ongoing))
            {
                TaskSucess(T("Open door") + score);
                checkList.Clear();
            }
        }
        // Runs once this light's loop has ended. The task fails only when no lights are left in
        // the list.
        if (checkList.Count == 0 && eState.Equals(EvenState.Ongoing))
        {
            TaskFiled(T("Open door failed1"));
        }
    }
    private void ChangeColor(int setColor)
    {
        // An unchanged colour returns early, so the highlighter is not triggered again.
        if (setColor == color)
        {
            return;
        }
        color = setColor;
        switch (color)
        {
            case 8:
                material.color = Color.gray;
                highlighter.ConstantOffImmediate();
                break;
            case 1:
                material.color = Color.red;
                // Red is switched on at once. The other colours fade in over 0.25 s.
                highlighter.ConstantOnImmediate(Color.red);
                break;
            case 2:
                material.color = Color.green;
                highlighter.ConstantOn(Color.green, 0.25f);
                break;
            case 3:
                material.color = Color.blue;
                highlighter.ConstantOn(Color.blue, 0.25f);
                break;
            case 4:
                material.color = Color.yellow;
                highlighter.ConstantOn(Color.yellow, 0.25f);
                break;
            case 5:
                material.color = CaiDeng.purple;
                highlighter.ConstantOn(CaiDeng.purple, 0.25f);
                break;
            case 6:
                material.color = Color.cyan;
                highlighter.ConstantOn(Color.cyan, 0.25f);
                break;
            case 7:
                material.color = Color.white;
                highlighter.ConstantOn(Color.white, 0.25f);
                break;
            default:
                break;
        }
        // The object's name becomes the numeric colour code, so it also changes for values outside
        // 1 to 8.
        gameObject.name = color.ToString();
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        // Stops the idle cycle and lets Update start it again once the event is NotStarted.
        running = false;
        ChangeColor(8);
        tr.enabled = false;
        tr.ResetToBeginning();
        // Restores the rotation saved in Start, after the tween has moved it.
        tr.transform.localEulerAngles = oriEul;
        checkList.Clear();
    }
    public override void TaskFiled(string msg)
    {
        base.TaskFiled(msg);
        running = false;
    }
    public override void TaskSucess(string msg)
    {
        base.TaskSucess(msg);
        running = false;
        tr.PlayForward();
    }

    public override void TaskStartRun()
    {
        base.TaskStartRun();
        // Stops the idle cycle, so color stays fixed while the lights are checked.
        running = false;
        if (caidengs.Count == 0)
        {
            foreach (var item in CarHJ.GetInstance().pSensors.Values)
            {
                if (item.GetType().Equals(typeof(CaiDeng)))
                {
                    caidengs.Add(item);
                }
            }
        }
        if (caidengs.Count == 0)
        {
            TaskFiled(T("Open door failed2"));
            return;
        }
        foreach (var item in caidengs)
        {
            StartCoroutine(StartRun(item));
        }
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        if (collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            running = true;
            TaskStartRun();
        }
        collidedObjs.Add(collisionEvent);
    }
    /// <summary>
    /// Unlike JBiNanSuo, this does not check start before acting.
    /// </summary>
    public override void RoboLeave()
    {
        switch (eState)
        {
            case EvenState.NotStarted:
                ResetEvent();
                break;
            case EvenState.Ongoing:
                TaskFiled(T("Open door failed3"));
                break;
            default:
                break;
        }
    }
}
