/*
 * Runs a crossing check that starts only when the first collision comes from an inCE entry; while
 * ongoing, hitting obj fails it and reaching an outCE entry other than the entry one succeeds.
 * Each frame any CarHJ motor reading above 30 in magnitude fails it, as does the robot leaving
 * early; both outcomes disable the object and failure increments failedNum.
 */
using UnityEngine;
using System.Linq;

public class EMangShe : EventBase {

	public int defaultScore=10;

	public override void Collide(CollisionEvent collisionEvent){
		if (collidedObjs.Count == 0 && eState.Equals (EvenState.NotStarted) && inCE.Contains (collisionEvent)) {

			inCollision = collisionEvent;
			TaskStartRun ();

		} else if(eState == EvenState.Ongoing){

			if (collisionEvent.Equals (obj)) {

				TaskFiled (T ("Snake failed"));

			} else if ( outCE.Contains (collisionEvent) && !collisionEvent.Equals (inCollision)) {

				TaskSucess (T ("Snake success") + score);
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
			TaskFiled (T ("Snake failed2"));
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
					TaskFiled (T ("Snake failed3"));
					break;
				}
			}
		}
	}

	public override void TaskSucess(string sucessMsg){
		base.TaskSucess (sucessMsg);
		gameObject.SetActive (false);
	}

	public override void TaskFiled(string msg){
		base.TaskFiled (msg);
		CarHJ.GetInstance().failedNum++;
		gameObject.SetActive (false);
	}
}
