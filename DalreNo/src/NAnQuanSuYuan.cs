/*
 * Runs a two-door task. After the car's trigger starts it, one coroutine per coloured-light sensor
 * keeps the static Redlight and Greenlight tallies equal to how many lights currently read 1 or 2,
 * and the larger tally picks which door tween runs. Each finished tween counts as a success, and
 * two successes mark the task done. Leaving the trigger, or every light timing out, fails it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NAnQuanSuYuan : EventBase2 {

	int defaultscore = 60; 		// 默认分数.

	int TaskTimes = 2;          // 总任务次数

	public TweenPosition tp1;	// 侧门自动开关1

	public TweenPosition tp2;	// 侧门自动开关2

	public CarCollision TaskTrigger;	//以车体的碰撞体作为触发器

	/// <summary>
	/// Static, so it is shared by every instance and every CheckLight coroutine; ResetEvent zeroes
	/// it together with Greenlight.
	/// </summary>
	static int Redlight = 0;	//看到了几次红灯

	static int Greenlight = 0;	//看到了几次绿灯

	static bool only_once = true;
	
	List<SensorBase> caidengs = new List<SensorBase>();	//   所有任务触发后植物的彩灯传感器

	List<SensorBase> checkList = new List<SensorBase>();   //   当前正在检测的植物的彩灯传感器

	CarHJ carHJ;

	EventDelegate.Callback OnFinish;

	private void Start () {
		// close doors at first.
		tp1.timeScale = 0;
		// With timeScale 0 the enabled tween holds each door at its start pose until a tally
		// difference sets its timeScale to 1.
		tp1.enabled = true;
		tp2.timeScale = 0;
		tp2.enabled = true;
		MyStart (defaultscore);
		carHJ = CarHJ.GetInstance ();       //用于获取传感器

		OnFinish = ()=>{
			TaskSucess ( T("NAnQuanSuYuan_success") + defaultscore);
		};
		tp1.SetOnFinished (OnFinish);
		tp2.SetOnFinished (OnFinish);
	}
		
	/// <summary>
	/// Collide object in this task's collider.
	/// </summary>
	/// <param name="collisionEvent"> collision description. </param>
	public override void Collide(CollisionEvent collisionEvent) {
		if (eState.Equals(SignBase.EvenState.NotStarted) && collisionEvent.Equals(TaskTrigger) && !collidedObjs.Contains(collisionEvent)) {
			TaskStartRun();
		}
		collidedObjs.Add(collisionEvent);
	}

	/// <summary>
	/// 开始任务，获取当前植物状态传感器组
	/// </summary>
	public override void TaskStartRun()
	{
		base.TaskStartRun();

		//获取场景内所有彩灯传感器，只能获取触发时刻已经生成的彩灯
		CheckCaiDeng ();

		if (caidengs.Count != 0) {
			foreach (SensorBase caideng in caidengs) {
				StartCoroutine (CheckLight (caideng));
			}
		} else {
			TaskFiled (T("NAnQuanSuYuan_filed_lackcaidengs"));
		}
	}

	public void CheckCaiDeng() {
		// Fills only while empty and matches the exact CaiDeng type, so subclasses and lights
		// spawned after the first fill are never added.
		if (caidengs.Count == 0) {
			foreach (SensorBase s in carHJ.pSensors.Values) {
				if (s.GetType().Equals(typeof(CaiDeng))) {
					caidengs.Add (s);
				}
			}
		}
	}

	IEnumerator CheckLight(SensorBase CaiDeng){
		checkList.Add (CaiDeng);

		float statrtTime = Time.realtimeSinceStartup;             //获取当前时间

		int lastState = 0;												//记录上一状态是什么

		int currentState = 0;

		CheckCaiDeng ();

		only_once = false;
		while (eState.Equals (SignBase.EvenState.Ongoing)) {

			if (TaskTrigger.OutTrigger) {                            //如果超出触发点区域，则任务失败
				TaskFiled (T("NAnQuanSuYuan_filed_OutOfTouch"));
				tp1.timeScale = 0;
				tp2.timeScale = 0;
				yield break;
			}

			if (!checkList.Contains (CaiDeng)) {
				yield break;
			}

			// Each light times out on its own after 100 real seconds; the task fails only when the
			// last light still being checked drops out.
			if (Time.realtimeSinceStartup - statrtTime > 100) {    //超时处理
				checkList.Remove (CaiDeng);
				if (checkList.Count == 0) {
					TaskFiled (T("NAnQuanSuYuan_outoftime"));
					tp1.timeScale = 0;
					tp2.timeScale = 0;
				}
				yield break;
			}
				
			// Moves this light's vote between tallies: for example, lastState 2 followed by a
			// reading of 1 gives Redlight +1 and Greenlight -1, and any other reading withdraws
			// its vote.
			if (CaiDeng.GetData() == 1 && lastState != 1) {      //如果这时状态为红灯，且与上一状态不一样
				Redlight++;                                     //进入红灯状态，红灯记录+1
				currentState = 1;
				if (lastState == 2) {
					Greenlight--;
				}
			} else if (CaiDeng.GetData () == 2 && lastState != 2) {
				Greenlight++;
				currentState = 2;
				if (lastState == 1) {
					Redlight--;
				}
			} else if (CaiDeng.GetData () != 2 && CaiDeng.GetData () != 1) {
				currentState = 0;
				if(lastState == 1){
					Redlight--;
				}else if(lastState == 2){
					Greenlight--;
				}
			}

			// The flag is static, so the first coroutine to resume after the wait applies the door
			// choice and clears it, and the others resuming in that round skip it.
			only_once = true;

			yield return new WaitForSeconds (0.01f);

			if (only_once) {
				if (Redlight > Greenlight) {
					tp1.timeScale = 1;
					tp2.timeScale = 0;
				} else if (Redlight < Greenlight) {
					tp2.timeScale = 1;
					tp1.timeScale = 0;
				} else {
					tp1.timeScale = 0;
					tp2.timeScale = 0;
				}
				only_once = false;
			}

			lastState = currentState;
		}
	}

	/// <summary>
	/// 完成任务，进入下一任务
	/// </summary>
	/// <param name="sucessMsg"></param>
	public override void TaskSucess (string sucessMsg) {
		// Either door finishing counts; after two finishes the state becomes Done and the
		// CheckLight loops exit.
		TaskTimes--;
		if (TaskTimes == 0) {
			eState = SignBase.EvenState.Done;
		}
		MsgBox.ShowMsg (sucessMsg, 2);
		if (score > 0) {
			CarHJ.GetInstance ().score += score;
		}
	}

	public override void ResetEvent () {
		Redlight = 0;
		Greenlight = 0;
		base.ResetEvent ();
		StopAllCoroutines ();
		collidedObjs.Clear ();
		checkList.Clear ();
		TaskTrigger.Triggered = false;
		TaskTrigger.OutTrigger = false;
		// Rewinding and playing forward with timeScale 0 leaves both doors paused at their start
		// pose, as in Start.
		tp1.ResetToBeginning ();
		tp1.PlayForward ();
		tp1.timeScale = 0;
		tp2.ResetToBeginning ();
		tp2.PlayForward ();
		tp2.timeScale = 0;
		TaskTimes = 2;
	}
}
