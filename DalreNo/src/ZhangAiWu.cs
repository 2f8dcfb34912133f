/*
 * Judges an obstacle section each frame once start is set: bottom's trigger moves the sign from
 * NotStarted to Ongoing and shows bottom's renderer. While Ongoing, a triggered obj fails the
 * attempt with a message and no score change; otherwise a triggered outCollider passes it and adds
 * 10 to the car's score. Either outcome clears bottom.Triggered and hides the renderer, and
 * ResetEvent clears all three trigger flags along with the base state.
 */
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Obstacle: touching obj fails the attempt; reaching the out collider passes and adds 10.
/// </summary>
public class ZhangAiWu : SignBase
{
    [SerializeField]
    private CollisionEvent bottom;

    [SerializeField]
    private CollisionEvent outCollider;

    [SerializeField]
    private CollisionEvent obj;
    private Renderer bottomRender;

    // Use this for initialization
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
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            if (bottom.Triggered)
            {
                if (eState == EvenState.NotStarted)
                {
                    eState = EvenState.Ongoing;
                    bottomRender.enabled = true;
                }
                else if (eState == EvenState.Ongoing)
                {
                    // obj is checked before outCollider and returns, so touching the obstacle and
                    // reaching the exit on the same frame counts as a fail.
                    if (obj.Triggered)
                    {
                        bottom.Triggered = false;
                        bottomRender.enabled = false;
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("Obstacle filed"), 2f);
                        return;
                    }
                    if (outCollider.Triggered)
                    {
                        bottom.Triggered = false;
                        eState = EvenState.Done;
                        bottomRender.enabled = false;
                        MsgBox.ShowMsg(T("Obstacle success") + score, 2f);
                        CarHJ.GetInstance().score += score;
                    }
                }
            }
        }
    }
}
