/*
 * Runs a stop-and-hold check: the first collision while not started begins it, and each frame it
 * then reads every CarHJ motor. When all read zero and SoundTool reports its sound played, holding
 * is set and a one-second coroutine succeeds if still ongoing; a motor moving during the hold or
 * the robot leaving early fails it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EDaHuiLang : EventBase {
	
	public int defaultScore=10;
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
			if (SoundTool.GetLieQiangPlayed ()) {
				TaskFiled (T ("Wolf failed1"));
			} else {
				TaskFiled (T ("Wolf failed2"));
			}
			break;
		}
	}

	private void Start(){

		MyStart (defaultScore);

	}

	public override void ResetEvent ()
	{
		base.ResetEvent ();
		holding = false;
	}

	// Update is called once per frame
	void Update () {

		if(start && eState==EvenState.Ongoing)
		{
			List<Motor> ms = CarHJ.GetInstance().motors.Values.ToList();
			// i counts zero-reading motors before the first nonzero one, so it equals ms.Count
			// only when all are stopped; motors reading 0 and 0 give i == 2.
			int i = 0;
			for(int index=0;index<ms.Count;index++)
			{
				if (ms [index].GetData () != 0) {
					if (!holding) {
						break;
					} else {
						TaskFiled (T ("Wolf failed2"));
						break;	
					}
				}
				i++;
			}

			if (i == ms.Count && !holding && SoundTool.GetLieQiangPlayed ()) {
				holding = true;
				StartCoroutine (Done ());
			} 
		}


	}

	IEnumerator Done()
	{
		yield return new WaitForSeconds(1);
		if (eState == EvenState.Ongoing) {
			TaskSucess (T ("Wolf success") + score);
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
