/*
 * Tracks the trash areas below it. zawuList holds the areas still pending; each area removes
 * itself after scoring, and an empty list lets the last one release the shared task slot.
 * totalzawu is fixed at Start and compared with SuccessfulClearList for the full-clear bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZQingLiZaWu_B_Contorl : EventBase2 {

	public List<ZQingLiZaWu_B> zawuList = new List<ZQingLiZaWu_B>();

	[HideInInspector]
	public List<ZQingLiZaWu_B> SuccessfulClearList = new List<ZQingLiZaWu_B> ();

	bool isReset;

	[HideInInspector]
	public int totalzawu;

	void Start(){
		zawuList.Clear ();
		SuccessfulClearList.Clear ();
		foreach(ZQingLiZaWu_B z in GetComponentsInChildren<ZQingLiZaWu_B>()){
			zawuList.Add (z);
		}

		isReset = true;
		totalzawu = zawuList.Count;
	}

	public int checkList(){
		return zawuList.Count;
	}

	public void removeList(ZQingLiZaWu_B item){
		if (zawuList.Contains (item)) {
			zawuList.Remove (item);
		}
	}

	/// <summary>
	/// Rebuilds both lists on the first frame of a run and once more after it stops.
	/// </summary>
	void Update(){
		if (start) {
			if (start && isReset) {
				isReset = false;
				zawuList.Clear ();
				SuccessfulClearList.Clear ();
				foreach (ZQingLiZaWu_B z in GetComponentsInChildren<ZQingLiZaWu_B>()) {
					zawuList.Add (z);
				}
			}
		}else if(!isReset){
			isReset = true;
			zawuList.Clear ();
			SuccessfulClearList.Clear ();
			foreach (ZQingLiZaWu_B z in GetComponentsInChildren<ZQingLiZaWu_B>()) {
				zawuList.Add (z);
			}
		}
	}

}
