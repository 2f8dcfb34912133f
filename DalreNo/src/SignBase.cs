/*
 * Holds the state shared by the signs: event type and state, score, two event flags, the start
 * switch, a name and an id. It also has reset and init methods and empty virtual hooks that
 * subclasses may override.
 */
using UnityEngine;

public class SignBase : Translatable
{
    public enum EvenType
    {
        MaxSpeed,
        MinSpeed,
        Wait,
        Obstacle,
        Bypass
    }
    internal EvenType eType;
    /// <summary>
    /// Done is a pass and Undone a fail.
    /// </summary>
    public enum EvenState
    {
        NotStarted,
        /// <summary>
        /// Undo is an alias with the same value as NotStarted, so comparisons treat the two as
        /// equal.
        /// </summary>
        Undo = NotStarted,
        Ongoing,
        Done,
        Undone,
    }

    public EvenState eState = EvenState.NotStarted;
    [HideInInspector]
    public int score;
    internal bool isEventStart_AICam;
    internal bool isEventStart_Collider;
    public bool start = false;
    public string signName;
    public int id;

    public virtual void ResetEvent()
    {
        this.eState = EvenState.NotStarted;
        isEventStart_AICam = false;
        isEventStart_Collider = false;
        // Unlike Init, resetting also reactivates the object, which brings back signs that
        // deactivate themselves when scored.
        gameObject.SetActive(true);
    }

    public virtual void Init()
    {
        eState = EvenState.NotStarted;
        isEventStart_AICam = false;
        isEventStart_Collider = false;
    }

    public virtual void Collide(CollisionEvent collisionEvent)
    {

    }

    public virtual void RoboLeave()
    {

    }
    public virtual void RoboLeave2(CollisionEvent collisionEvent)
    {

    }
    public virtual void Collider(Collider other)
    {

    }
    public virtual void Collide2(Collider other, CollisionEvent collisionEvent)
    {

    }
}
