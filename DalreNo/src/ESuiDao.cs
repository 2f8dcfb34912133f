/*
 * Runs a passage check fed by collisions other than BottomCollision: it starts on an inCE entry
 * and succeeds on reaching an outCE entry other than that one. While ongoing, each frame fails it
 * if any CarHJ motor exceeds 30 in magnitude or if no CaiDeng sensor reads 7; the robot leaving
 * early also fails it.
 */
using UnityEngine;
using System.Linq;

public class ESuiDao : EventBase {
	
	public int defaultScore=5;

	public override void Collide(CollisionEvent collisionEvent){
		if (object.Equals (collisionEvent.GetType (), typeof(BottomCollision))) {
			return;
		}
		if (collidedObjs.Count == 0 && eState.Equals (EvenState.NotStarted) && inCE.Contains (collisionEvent)) {

			inCollision = collisionEvent;
			TaskStartRun ();


		} else if(eState == EvenState.Ongoing){
			
			if (outCE.Contains (collisionEvent) && !collisionEvent.Equals(inCollision)) {
				TaskSucess (T ("Tunnel success") + score);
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
			TaskFiled (T ("Tunnel failed1"));
			break;
		}
	}

	private void Start(){
		MyStart (defaultScore);

	}

	// Update is called once per frame
	void Update () {

		if(start && eState==EvenState.Ongoing)
		{
			foreach (Motor m in CarHJ.GetInstance().motors.Values) {
				if (Mathf.Abs (m.GetData ()) > 30) {
					TaskFiled (T ("Tunnel failed2"));
					// Returning keeps the light check below from running in the same frame.
					return;
				}
			}
		}

		if(start && eState==EvenState.Ongoing)
		{
			bool caiDeng=false;
			foreach (SensorBase s in CarHJ.GetInstance().pSensors.Values) {
				if (object.Equals(s.GetType(),typeof(CaiDeng))&&s.GetData () ==7) {
					caiDeng=true;
					break;
				}
			}

			if (!caiDeng) {
				eState = EvenState.Undone;
				TaskFiled (T ("Tunnel failed3"));
			}
		}
	}
}
