/*
 * Shows text in one label for a given number of seconds through a static call on the last started
 * instance; a new call restarts the timer with the new text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MsgBox : MonoBehaviour 
{
    [SerializeField] UILabel lab;
	static MsgBox msgBox;
	static float showTime;
	static string msg;

	void Start () 
	{
		msgBox = this;
	}

	public static void ShowMsg(string msg, float time = 2f)
	{
		showTime = time;
		MsgBox.msg = msg;
		msgBox.StopCoroutine("Show");
		msgBox.StartCoroutine("Show");
	}

	IEnumerator Show()
	{
		lab.alpha = 1f;
        lab.text = msg;
        yield return new WaitForSeconds(showTime);
		lab.alpha = 0f;
	}
}
