/*
 * Simulates an ultrasonic range sensor. While the Python control runs or debugs, it casts a 9-unit
 * ray along the object's -right direction against the ground, signVisible and brick layers.
 */
using UnityEngine;
using UnityEngine.UI;
using DalreNo;

public class ChaoShengBo : SensorBase
{
	private float dis;
	private PythonControl pythonControl;
	private LayerMask mask;

	public override float GetData()
	{
		// Scales by 20 and rounds, so a hit at 1.23 gives 25. A miss (888) reports 888, and an
		// idle sensor reports 0.
		return dis > 9 ? 888 : (int)Mathf.Round(dis * 20);
	}

	public override string GetSensorName()
	{
		return sensorName;
	}

	// Use this for initialization
	void Start()
	{
		mask = 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("signVisible") | 1 << LayerMask.NameToLayer("brick");
		sensorName = DalreNo.SingletonObject<LocalizationManager>.instance.GetString("Ultrasonic sensor") + " P" + port;
	}

	// Update is called once per frame
	void Update()
	{
		if (pythonControl && (pythonControl.running || pythonControl.debug))
		{
			if (Physics.Raycast(transform.position, -transform.right, out RaycastHit hit, 9f, mask))
			{
				dis = hit.distance;
			}
			else
			{
				dis = 888;
			}
		}
		else
		{
			dis = 0;
		}
	}

	public void SetPythonControl(PythonControl pythonControl)
	{
		this.pythonControl = pythonControl;
	}

	public override void ResetData()
	{
		dis = 888;
	}
}
