/*
 * Scores one trash-clearing area. The loose pieces stay kinematic until the run starts, the car
 * entering the 1.5-unit square around LocalBlock starts the task, and leaving that square runs
 * StartCount once. StartCount claims the shared task slot for Contorler, counts the pieces whose
 * bottom collider reports OutTrigger while inside the square, awards 10 points for each, and
 * reports a full clear to Contorler for a bonus. When the run stops, ResetEvent puts every piece
 * back at its recorded pose.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ZQingLiZaWu_B : EventBase2 {

	public int defaultScore = 10;

	private List<CollisionEvent> LineBottomCollision = new List<CollisionEvent> ();

	public GameObject LocalBlock;

	//管理清理垃圾类
	public ZQingLiZaWu_B_Contorl Contorler;

	//   垃圾模型
	public List<GameObject> ZaWu;

	/// <summary>
	/// Index-aligned with oriEul and oriP; ResetEvent restores entry i from both.
	/// </summary>
	private List<GameObject> ZaWuRigidbody = new List<GameObject> ();

	//   垃圾原始旋转值
	private List<Vector3> oriEul = new List<Vector3> ();

	//     垃圾原始位置
	private List<Vector3> oriP = new List<Vector3> ();

	bool isReset;
    /*
     * ZaWu.Count   垃圾总数量
     */
	//   存储垃圾桶周围垃圾的状态
	private Dictionary<GameObject,bool> ZaWuState = new Dictionary<GameObject, bool> ();

	//用于存储垃圾桶碰撞体
	public GameObject Colliders;

	//用于存储垃圾桶碰撞体
	private List<Collider> colliders = new List<Collider> ();

    //存储垃圾模型
	void Start(){
		Transform tempTrans;
		foreach (GameObject piece in ZaWu) {
			// Pieces without a child named ZaWurigbody are skipped, so this list can be shorter
			// than ZaWu.
			tempTrans = piece.transform.Find ("ZaWurigbody");
			if (tempTrans != null) {
				ZaWuRigidbody.Add (tempTrans.gameObject);
			}
		}

		foreach (GameObject body in ZaWuRigidbody) {
			oriEul.Add (body.transform.localEulerAngles);
			oriP.Add (body.transform.localPosition);
			// Kinematic keeps the pieces still until Update turns physics on at the start of the
			// run.
			body.GetComponent<Rigidbody> ().isKinematic = true;
			LineBottomCollision.Add (body.GetComponentInChildren<CollisionEvent2> ());
		}

		foreach(CollisionEvent c in LineBottomCollision){
			c.Triggered = false;
			c.OutTrigger = false;
		}

		foreach(CollisionEvent c in GetComponentsInChildren<CollisionEvent>()){
			c.SetParent (this);
		}

		gameObject.SetActive (true);

		isReset = true;
		// Each piece's bottom collider gets the bin's colliders as its Rightful_ColliderMember
		// list.
		colliders = new List<Collider> (Colliders.GetComponentsInChildren<Collider>());
		foreach (CollisionEvent g in LineBottomCollision) {
			g.GetComponent<CollisionEvent2> ().Rightful_ColliderMember = colliders;
			g.OutTrigger = false;
		}
	}

	//    控制垃圾开启物理效果
	public void Update() {
		if (start) {
			// isReset makes physics switch on once per run and lets the reset below fire once per
			// stop.
			if(start && isReset){
				isReset = false;
				foreach (GameObject body in ZaWuRigidbody) {
					body.GetComponent<Rigidbody> ().isKinematic = false;
				}
			}
			// StartCount finishes before its first yield and sets Done, so the else branch fires
			// once per run.
			if (!IsOutBlock () && eState.Equals(SignBase.EvenState.NotStarted)) {
				TaskStartRun ();
			} else if (IsOutBlock () && eState.Equals(SignBase.EvenState.Ongoing)) {
				StartCoroutine (StartCount ());
            }
		}else if(!isReset){
			ResetEvent();
			isReset = true;
		}
	}

	/// <summary>
	/// Collide object in this task's collider.
	/// </summary>
	/// <param name="collisionEvent"> collision description. </param>
	public override void Collide(CollisionEvent collisionEvent) {
		collidedObjs.Add (collisionEvent);
	}

	/// <summary>
	/// start this task run.
	/// </summary>
	public override void TaskStartRun() {
		base.TaskStartRun ();
	}

	/// <summary>
	/// Tasks the sucess.
	/// </summary>
	/// <param name="sucessMsg"> msg. </param>
	public override void TaskSucess(string sucessMsg) {
		base.TaskSucess (sucessMsg);
	}

	/// <summary>
	/// Tasks the filed.
	/// </summary>
	/// <param name="filedMsg"> msg. </param>
	public override void TaskFiled(string filedMsg) {
		base.TaskFiled (filedMsg);
	}

	/// <summary>
	/// Reset Event can be done not once.
	/// </summary>
	public override void ResetEvent() {
		//重置任务开关
		ZhjnTaskControler.ResetTaskControl();

		base.ResetEvent ();
		foreach(CollisionEvent c in LineBottomCollision){
			c.Triggered = false;
			c.OutTrigger = false;
		}

		// Restores pose and kinematic state so the next run starts from the layout recorded in
		// Start.
		for (int i = 0; i < ZaWuRigidbody.Count; i++) {
			ZaWuRigidbody [i].transform.localEulerAngles = oriEul [i];
			ZaWuRigidbody [i].transform.localPosition = oriP [i];
			ZaWuRigidbody [i].GetComponent <Rigidbody>().isKinematic = true;
		}

		ZaWuState.Clear ();
		collidedObjs.Clear ();
	}

	bool IsOutBlock(){
		float distanceX = Mathf.Abs(CarHJ.GetInstance ().transform.position.x - LocalBlock.transform.position.x);
		float distanceZ = Mathf.Abs(CarHJ.GetInstance ().transform.position.z - LocalBlock.transform.position.z);
		// A square test, not a circle: dx 1.0 with dz 2.0 counts as outside.
		if(distanceX < 1.5f && distanceZ < 1.5f){
			return false;
		}else{
			return true;
		}
	}

	IEnumerator StartCount(){
		// If another controller holds the shared slot, its task is failed through LaJiFenJianFaild
		// and this area's Contorler takes the slot.
		if (ZhjnTaskControler.IsExistTask ()) {
			if (!ZhjnTaskControler.IsSameScript (Contorler)) {
				ZhjnTaskControler.LaJiFenJianFaild ();
				ZhjnTaskControler.SetTaskOn (Contorler);
			}
		} else {
			ZhjnTaskControler.SetTaskOn (Contorler);
		}

		if (Contorler.checkList () != 0) {
			CarHJ car = CarHJ.GetInstance ();
			float distanceX,distanceZ;
			// Dictionary.Add throws on a repeated key, so ZaWuState must be empty here; ResetEvent
			// clears it. A piece outside the square always scores false.
			foreach(CollisionEvent g in LineBottomCollision){
				 distanceX = Mathf.Abs (g.transform.position.x - LocalBlock.transform.position.x);
				 distanceZ = Mathf.Abs (g.transform.position.z - LocalBlock.transform.position.z);
				if(distanceX < 1.5f){
					if (distanceZ < 1.5f) {
						ZaWuState.Add (g.gameObject, g.OutTrigger);
					} else {
						ZaWuState.Add (g.gameObject, false);
					}
				}else{
					ZaWuState.Add (g.gameObject, false);
				}
			}

			int count = 0;
			foreach(KeyValuePair<GameObject,bool> kv in ZaWuState){
				if(kv.Value == true){
					count++;
				}
			}
			if (count == 0) {
				MsgBox.ShowMsg (string.Format(LocalizationManager.instance.GetString ("zqlzw_notclear")),2);
			} else if (count < ZaWuState.Count) {
				car.score += 10 * count;
				string s1 = LocalizationManager.instance.GetString("zqlzw_clear1");
				string s2 = LocalizationManager.instance.GetString("zqlzw_clear2");
				string s3 = LocalizationManager.instance.GetString("zqlzw_clear3");
				MsgBox.ShowMsg (s1 + count + s2 + 10 * count + s3,2);
			} else if(count == ZaWuState.Count){
				car.score += 10 * count;
				string s1 = LocalizationManager.instance.GetString("zqlzw_clear1");
				string s2 = LocalizationManager.instance.GetString("zqlzw_clear2");
				string s3 = LocalizationManager.instance.GetString("zqlzw_clear3");
				MsgBox.ShowMsg (s1 + count + s2 + 10 * count + s3,2);
				Contorler.SuccessfulClearList.Add (this);
				// The extra 20 points come when every area counted at Contorler's Start has
				// cleared fully.
				if(Contorler.SuccessfulClearList.Count == Contorler.totalzawu){
					car.score += 20;
					MsgBox.ShowMsg (LocalizationManager.instance.GetString("zqlzw_clearall"),2);
				}
			}
		}
		// Removing itself lets the last area to finish release the shared slot.
		Contorler.removeList (this);
		if (Contorler.checkList () == 0) {
			ZhjnTaskControler.SetTaskOff (Contorler);
		}
		eState = SignBase.EvenState.Done;
		yield break;
	}
}
