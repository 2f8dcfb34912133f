/*
 * Starts on the first collision while not started and, while ongoing, fails as soon as any CarHJ
 * motor reads below 50 in magnitude; if the robot leaves while still ongoing, it succeeds with
 * score.
 */
using UnityEngine;

public class EShenDong : EventBase {

	public int defaultScore=5;

	public override void Collide(CollisionEvent collisionEvent){

		if (collidedObjs.Count == 0 && eState.Equals (EvenState.NotStarted)) {

			inCollision = collisionEvent;
			TaskStartRun ();

		} 
		collidedObjs.Add (collisionEvent);
	}

	public override void RoboLeave(){
		switch (eState) {
		case EvenState.NotStarted:
			ResetEvent ();
			break;
		case EvenState.Ongoing:
			TaskSucess (T ("Hole success")+score);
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
				if (Mathf.Abs (m.GetData ()) < 50) {
					TaskFiled (T ("Hole failed"));
					break;
				}
			}
		}
	}


}
