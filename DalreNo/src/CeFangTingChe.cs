/*
 * Scores a parking check with three trigger volumes: entering the bottom volume shows its hidden
 * renderer and moves the state to ongoing, after which a hit on the outer volume fails the check
 * and a hit on the side volume completes it, adding score to the shared CarHJ total.
 */
using UnityEngine;

public class CeFangTingChe : SignBase {

	[SerializeField]
	private CollisionEvent bottom;

	[SerializeField]
	private CollisionEvent outCollider;

	[SerializeField]
	private CollisionEvent side;


	private Renderer bottomRender;
	private void Start(){
        score = 5;
		bottomRender = bottom.GetComponent<Renderer> ();
		bottomRender.enabled = false;
	}

	public override void ResetEvent (){
		base.ResetEvent ();
		bottom.Triggered = false;
		bottomRender.enabled=false;
		outCollider.Triggered = false;
		side.Triggered = false;
	}

	// Update is called once per frame
	void Update () {

		if (start && bottom.Triggered) {
			if (eState == SignBase.EvenState.NotStarted) {
				eState = EvenState.Ongoing;
				bottomRender.enabled = true;
			} else if (eState == EvenState.Ongoing) {
				// Checked before side, so if both flags are set by the same frame the attempt
				// counts as a failure.
				if (outCollider.Triggered) {
					bottom.Triggered = false;
					eState = EvenState.Undone;
					MsgBox.ShowMsg ("任务:侧方停车 执行失败，未完全进入停车位", 2);
					bottomRender.enabled = false;
					Debug.Log ("任务失败: " + name);
					gameObject.SetActive (false);
					return;
				}
				if (side.Triggered) {
					gameObject.SetActive (false);
					eState = EvenState.Done;
					bottomRender.enabled = false;
					MsgBox.ShowMsg ("任务:侧方停车 执行成功，得分："+score, 2);
					Debug.Log ("任务成功: " + name+" "+score);
					CarHJ.GetInstance ().score += score;
				}
			}
		}


	}
}
