/*
 * Goal event: on contact while started and NotStarted, it scores success and calls
 * OnStartClicked(false) on the PythonControl.
 */
using UnityEngine;

public class JEnd : EventBase2
{
    public int defaultScore = 40;
    private void Start()
    {
        MyStart(defaultScore);
    }

    public override void Collide(CollisionEvent collisionEvent)
    {
        if (start && eState == EvenState.NotStarted)
        {
            TaskSucess(T("Arrived in the safe area") + score);
            FindObjectOfType<PythonControl>().OnStartClicked(false);
        }
    }
}
