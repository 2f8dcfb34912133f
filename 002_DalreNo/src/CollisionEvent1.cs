using UnityEngine;

/// <summary>
/// Trigger relay on a child collider that forwards the car's first entry to its parent SignBase.
/// </summary>
public class CollisionEvent1 : CollisionEvent {
    private bool triggered;
    private bool outTrigger;
    private float firstime;
    private float lastime;
    internal SignBase eb;

    public bool Triggered {
        get {
            return triggered;
        }
        set {
            triggered = value;
        }
    }

    public bool OutTrigger {
        get {
            return outTrigger;
        }
        set {
            outTrigger = value;
        }
    }

    public float Firstime {
        get {
            return firstime;
        }
        set {
            firstime = value;
        }
    }

    public float Lastime {
        get {
            return lastime;
        }
        set {
            lastime = value;
        }
    }

    public virtual void OnTriggerEnter(Collider other) {
        // Only the first entry is reported, so re-entering never calls Collide again until
        // ResetEvent clears Triggered.
        if (!Triggered) {
            Triggered = true;
            Firstime = Time.realtimeSinceStartup;

            // Entries while the parent has not started are recorded but never forwarded.
            if (eb != null && eb.start == true) {
                eb.Collide(this);
            }
        }
    }

    public virtual void OnTriggerExit(Collider other) {
        OutTrigger = true;
        Lastime = Time.realtimeSinceStartup;
    }

    public void SetParent(SignBase eb) {
        this.eb = eb;
    }

    /// <summary>
    /// Updated every physics step the collider stays inside, so Lastime tracks the latest contact,
    /// not only the exit.
    /// </summary>
    public virtual void OnTriggerStay(Collider other) {
        Lastime = Time.realtimeSinceStartup;
    }
}
