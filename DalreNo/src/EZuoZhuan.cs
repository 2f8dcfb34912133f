/*
 * Ignores BottomCollision events, starts on a first collision from an inCE entry, and succeeds on
 * the next outCE collision while ongoing, with no check against the entry one. Leaving early fails
 * it.
 */
using UnityEngine;
using System.Linq;

public class EZuoZhuan : EventBase {

	public int defaultScore=5;


		public override void Collide(CollisionEvent collisionEvent){

		if (collisionEvent.GetType ().Equals (typeof(BottomCollision))) {
			return;
		}

		if (collidedObjs.Count == 0 && eState.Equals (EvenState.NotStarted) && inCE.Contains (collisionEvent)) {
			inCollision = collisionEvent;
			TaskStartRun ();
		} else if (eState == EvenState.Ongoing && outCE.Contains (collisionEvent)) {
			TaskSucess (T ("Turn left success") + score);
		} 
		collidedObjs.Add (collisionEvent);
	}

		public override void RoboLeave(){
		switch (eState) {
		case EvenState.NotStarted:
			ResetEvent ();
			break;
		case EvenState.Ongoing:
			TaskFiled (T ("Turn left failed"));
			break;
		}
	}

	private void Start(){
		MyStart (defaultScore);
	}
}
