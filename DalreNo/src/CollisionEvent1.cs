/*
 * Trigger handler that reports only the first entry to eb.Collide while eb's start flag is true,
 * and stamps first-entry, exit and last-contact times from Unity's unscaled real-time clock.
 */
using UnityEngine;

public class CollisionEvent1 : CollisionEvent {
    public override void OnTriggerEnter(Collider other) {
        // Triggered latches after the first entry and stays true until something outside this
        // class clears it, so later entries are ignored.
        if (!Triggered) {
            Triggered = true;
            Firstime = Time.realtimeSinceStartup;

            if (eb != null && eb.start == true) {
                eb.Collide(this);
            }
        }
    }

    public override void OnTriggerExit(Collider other) {
        OutTrigger = true;
        Lastime = Time.realtimeSinceStartup;
    }

    public override void OnTriggerStay(Collider other) {
        Lastime = Time.realtimeSinceStartup;
    }
}
