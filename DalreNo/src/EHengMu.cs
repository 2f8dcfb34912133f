/*
 * Starts on the first collision while not started; during the run a collision equal to obj fails
 * it, and the robot leaving while still ongoing succeeds with score.
 */
using UnityEngine;

public class EHengMu : EventBase {

	public int defaultScore=5;

	public override void Collide(CollisionEvent collisionEvent){
		if (collidedObjs.Count == 0 && eState.Equals (EvenState.NotStarted)) {
			TaskStartRun ();
		}else if (eState == EvenState.Ongoing) {
			if (collisionEvent.Equals (obj)) {
				TaskFiled (T ("Wood failed"));
			} 
		}
		collidedObjs.Add (collisionEvent);
	}

	public override void RoboLeave(){

		switch (eState) {
		case EvenState.Ongoing:
			TaskSucess (T ("Wood success")+score);
			break;
		}

	}

	private void Start(){
		MyStart (defaultScore);

	}
}
