/*
 * Starts on a first collision from an inCE entry; while ongoing, hitting obj fails it and reaching
 * an outCE entry other than the entry one succeeds, checked in that order. The robot leaving early
 * fails it.
 */
using UnityEngine;
using System.Linq;

public class ESuiShi : EventBase {
	
	public int defaultScore=5;

	public override void Collide(CollisionEvent collisionEvent){
		if (collidedObjs.Count == 0 && eState.Equals (EvenState.NotStarted) && inCE.Contains (collisionEvent)) {
			inCollision = collisionEvent;
			TaskStartRun ();
		}else if (eState == EvenState.Ongoing) {
			if (collisionEvent.Equals (obj)) {
				TaskFiled (T ("Gravel failed"));
			} else if (outCE.Contains (collisionEvent) && inCollision != collisionEvent) {
				
				TaskSucess (T ("Gravel success")+ score);
			} 
		}
		collidedObjs.Add (collisionEvent);
	}

	public override void RoboLeave(){
		switch (eState) {
		case EvenState.NotStarted:
			ResetEvent ();
			break;
		case EvenState.Ongoing:
			TaskFiled (T ("Gravel failed2"));
			break;
		}
	}

	private void Start(){
		MyStart (defaultScore);

	}
}
