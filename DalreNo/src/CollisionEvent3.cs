/*
 * Trigger handler that sets Triggered but never checks it, so every entry is passed with the
 * entering collider to eb.Collide2 while eb's start flag is true.
 */
using UnityEngine;

public class CollisionEvent3 : CollisionEvent {
    public override void OnTriggerEnter(Collider other) {
        Triggered = true;
        Firstime = Time.realtimeSinceStartup;

        if (eb != null && eb.start == true) {
            eb.Collide2(other, this);
        }
    }
    public override void OnTriggerExit(Collider other) {
        OutTrigger = true;
        // Exit and stay both refresh Lastime, so it holds the most recent contact moment.
        Lastime = Time.realtimeSinceStartup;
    }
    public override void OnTriggerStay(Collider other) {
        Lastime = Time.realtimeSinceStartup;
    }
}
