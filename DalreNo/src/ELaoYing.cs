/*
 * Runs a stop-and-show-colour check: the first collision starts it, then each frame it reads every
 * CarHJ motor. When all read zero and the car's colour equals changeColor, the hold timer starts;
 * staying stopped with that colour for over 2.8 seconds of real time succeeds, while moving or
 * changing colour during the hold fails. Leaving early also fails, with the message chosen by
 * whether the colour matched.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ELaoYing : EventBase {

	public int defaultScore=10;
	public int color;

	/// <summary>
	/// Target colour set once in Start from the color code; codes outside 1 to 8 leave it at the
	/// default Color value.
	/// </summary>
	private Color changeColor;
	private float startTime;
	private bool holding;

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
			Color tempColor = CarHJ.GetInstance ().GetColor ();
			if (tempColor.Equals (changeColor)) {
				TaskFiled (T ("Eagle failed"));
			} else {
				TaskFiled (T ("Eagle failed2"));
			}
			break;
		}
	}

	private void Start(){
		SetColor (color);

		MyStart (defaultScore);

	}

	public override void ResetEvent ()
	{
		base.ResetEvent ();
		startTime = 0;
		holding = false;
	}

	// Update is called once per frame
	void Update () {
		if(start && eState==EvenState.Ongoing)
		{
			List<Motor> ms = CarHJ.GetInstance().motors.Values.ToList();
			int i = 0;
			for(int index=0;index<ms.Count;index++)
			{
				if (ms [index].GetData () != 0) {
					// Before the hold begins, motion only delays it; once holding, any motor
					// moving fails the task.
					if (!holding) {
						break;
					} else {
						TaskFiled (T ("Eagle failed"));
						break;	
					}
				}
				i++;
			}

			if (i == ms.Count) {
				if (!holding) {
					Color tempColor = CarHJ.GetInstance ().GetColor ();
					if (tempColor.Equals (changeColor)) {
						holding = true;
						// realtimeSinceStartup ignores time scale, so the hold counts real
						// seconds; a hold starting at 10.0 succeeds on the first frame after 12.8.
						startTime = Time.realtimeSinceStartup;
					}
				} else {
					Color tempColor = CarHJ.GetInstance ().GetColor ();
					if (tempColor.Equals (changeColor)) {
						if (Time.realtimeSinceStartup - startTime > 2.8f) {
							TaskSucess (T ("Eagle success")+score);
						}
					} else {
						TaskFiled (T ("Eagle failed2"));
					}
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





	private void SetColor(int color){
		switch (color) {
		case 8:
			changeColor = Color.black;
			break;
		case 1:
			changeColor = Color.red;
			break;
		case 2:
			changeColor = Color.green;
			break;
		case 3:
			changeColor = Color.blue;
			break;
		case 4:
			changeColor = Color.yellow;
			break;
		case 5:
			changeColor = CaiDeng.purple;
			break;
		case 6:
			changeColor = Color.cyan;
			break;
		case 7:
			changeColor = Color.white;
			break;
		}

	}
}
