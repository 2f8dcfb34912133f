/*
 * Supply-station event that succeeds on the robot's first contact while NotStarted and raises the
 * ground's simulation time by 100. ResetEvent puts the saved time back.
 */
using UnityEngine;

public class JBuJiZhan : EventBase2
{
    private int simulationTime;
    private GroundInfo gInfo;

    private void Start()
    {
        MyStart(0);
        gInfo = FindObjectOfType<GroundInfo>();

        // Saved once here, so success always sets base+100 and never stacks (300 becomes 400).
        // Reset restores 300.
        simulationTime = gInfo.SimulationTime;
        TextMesh textMesh = GetComponentInChildren<TextMesh>();
        if (textMesh)
        {
            textMesh.anchor = TextAnchor.MiddleCenter;
            textMesh.text = T("Supply station");
            textMesh.color = Color.green;
        }
    }
    public override void TaskSucess(string sucessMsg)
    {
        gInfo.SimulationTime = simulationTime + 100;
        base.TaskSucess(sucessMsg);
    }
    public override void Collide(CollisionEvent collisionEvent)
    {
        if(collidedObjs.Count == 0 && eState.Equals(EvenState.NotStarted))
        {
            TaskSucess(T("Arrive supply station"));
        }
        collidedObjs.Add(collisionEvent);
    }
    public override void ResetEvent()
    {
        base.ResetEvent();
        gInfo.SimulationTime = simulationTime;
    }
}
