/*
 * Connects a simulated robot car to user scripts that control it through numbered ports. On
 * startup it attaches the robot model under the car, then builds port-keyed dictionaries of sensor
 * and motor components from the robot's bricks, and sets up off-track markers. While a script
 * runs, Update advances the timers and stops the run once every off-track marker reports leaving
 * the road. The public getters and setters read sensors and drive motors by port, returning 0 or
 * doing nothing when a port has no component of the exact expected type. ResetPR and
 * ResetCarPosition restore physics, sensors, signs and the car's pose between runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DalreNo;
using System.Linq;
using System;
using System.Threading;
using XLua;

public class CarHJ : MonoBehaviour {

	//汽车刚体
	public Rigidbody rd;

	//积木块
	public Dictionary<int, SensorBase> pSensors = new Dictionary<int, SensorBase>();
	/// <summary>
	/// DC motors keyed by port; only BE-357x bricks land here, while BE-9519 servos go into
	/// pSensors.
	/// </summary>
	public Dictionary<int, Motor> motors = new Dictionary<int, Motor>();

	//静态汽车
	private static CarHJ car = null;

	//汽车集合
	public List<Transform> carArry = new List<Transform>();

	//小车预设部件集合
	public List<GameObject> carPackage = new List<GameObject>();

	//用于重置
	private Vector3 p;
	private Vector3 r;
	/// <summary>
	/// Stored as an offset, so the initial -1303 reads as score 0; setting 50 stores -1253, which
	/// reads back as 50.
	/// </summary>
	public int score { get { return scoreOffset + 1303; } set { scoreOffset = value - 1303; } }
	private DataControl dataControl;
	private int scoreOffset = -1303;

	private AICamera aicam = null;
	private XiYi xiyi = null;

	//已经运行的时间
	public float runningTime = 0;

	public float rcuTime = 0;

	//编程界面
	private PythonControl pythonControl = null;

	public int failedNum = 0;

	private void Awake()
	{
        // The last CarHJ to wake becomes the instance returned by GetInstance.
        car = this;
        // A robot copy is made only when none exists yet, jsonAdd is non-empty and a source object
        // is present.
        if (RoboObj.robot == null && !string.IsNullOrEmpty(RoboObj.jsonAdd) && RoboObj.robotOri != null)
        {
            RoboObj.robot = Instantiate(RoboObj.robotOri);
			RoboObj.robot.SetActive(true);
        }
	} 

	// Use this for initialization
	void Start () {
		//获取脚本
		pythonControl = FindObjectOfType<PythonControl>();
		dataControl = FindObjectOfType<DataControl>();
		rd = GetComponent<Rigidbody>();
		if (!RoboObj.switchMap)
		{
			// When the map is not being switched, brick and off-track setup are handed to
			// RoboObj.Link as callbacks; during a map switch they run directly below, after the
			// robot has been parented and carArry refilled.
			RoboObj.Link(this, () => AddBricks(), () => InitOffTrack());
		}
		if (RoboObj.robot != null)
		{
			RoboObj.robot.transform.parent = transform;
			RoboObj.robot.transform.localPosition = Vector3.zero;
			RoboObj.robot.transform.localScale = Vector3.one;
			RoboObj.robot.transform.localEulerAngles = Vector3.zero;
			carArry.Clear();
			// Passing true also collects inactive children; InitOffTrack searches this list for
			// AA-7 parts.
			carArry.AddRange(car.GetComponentsInChildren<Transform>(true));
		}
		if (RoboObj.switchMap)
		{
			AddBricks();
			InitOffTrack();
		}
		//初始化
		r = new Vector3(0, -90, 0);
		InitMass();
		// GetRandom draws from this generator, so it needs Start to have run.
		randomm = new System.Random();
	}

	// Update is called once per frame
	void Update () {
		//如果代码正在执行
		if (pythonControl.running)
		{
			//记录已经运行的时间
			runningTime += Time.deltaTime;
			rcuTime += Time.deltaTime;

			if (offTracks != null && offTracks.Length > 0)
			{
				// b counts markers that are off track and e counts markers still alive; destroyed
				// entries are skipped. With 3 markers and 2 off, b=2, e=3, and the run continues.
				int b = 0, e = 0;
				foreach (var k in offTracks)
				{
					if (!k)
					{
						continue;
					}
					e++;
					if (k.offTrack)
					{
						b++;
					}
				}
				// e != 0 keeps a list of only destroyed markers from ending the run.
				if (b == e && e != 0)
				{
					pythonControl.OnStartClicked(false);
					MsgBox.ShowMsg(SingletonObject<LocalizationManager>.instance.GetString("Off the road"), 4);
				}
			}
		}
		else
		{
			//如果按下 r 键 调正小车
			if (Input.GetKeyDown(KeyCode.R))
			{
				// Righting the car with R works only while no script is running.
				ResetCarRotation();
			}
		}
	}

	public static CarHJ GetInstance()
	{
		return car;
	}


	//设置小车质心
	IEnumerator SetCenterOfMass()
	{
		// Waits one frame, lets physics run non-kinematic for another frame, then lowers the
		// reported centre of mass by 0.2 on the local Y axis before freezing the car and moving it
		// to the start.
		yield return null;
		rd.isKinematic = false;
		yield return null;
		if (rd)
		{
			rd.centerOfMass = rd.centerOfMass - Vector3.up * 0.2f;
		}
		rd.isKinematic = true;
		ResetPR(false);
		ResetCarPosition();
	}

	//小车y轴长度
	private float carYPosition = 0;
	//初始化质心位置
	private void InitMass()
	{
		// Car1 and Car2 get a fixed ride height and centre of mass; any other name keeps
		// carYPosition at 0 and uses the coroutine.
		if (name.Contains("Car1"))
		{
			carYPosition = 0.43f;
			if (rd) rd.centerOfMass = new Vector3(0, -0.5f, -0.1f); //默认质心
		}
		else if (name.Contains("Car2"))
		{
			carYPosition = 0.33f;
			if (rd) rd.centerOfMass = new Vector3(0, -0.5f, -0.1f); //默认质心
		}
		else
		{
			StartCoroutine(SetCenterOfMass());
		}
	}

	private OffTrack[] offTracks = null;

	/// <summary>
	/// Without a map switch, only the first ground transform on the OffTrack layer is used. Each
	/// AA-7 part gets a marker on its second child, and one more marker sits one unit above the
	/// car. If no such layer object exists, offTracks stays null and Update skips the road check.
	/// </summary>
	private void InitOffTrack()
	{
		if (!RoboObj.switchMap)
		{
			var ground = FindObjectOfType<GroundInfo>();
			if (ground)
			{
				int i = LayerMask.NameToLayer("OffTrack");
				foreach (var t in ground.GetComponentsInChildren<Transform>())
				{
					if (t.gameObject.layer == i)
					{
						List<OffTrack> offTracks = new List<OffTrack>();
						foreach (var c in carArry)
						{
							if (!c || !c.name.StartsWith("AA-7"))
							{
								continue;
							}
							// GetChild(1) needs each AA-7 part to have at least two children.
							offTracks.Add(c.GetChild(1).gameObject.AddComponent<OffTrack>());
						}
						var offTrack = new GameObject()
						{ transform = { parent = transform, localPosition = Vector3.up, localEulerAngles = Vector3.zero } }.AddComponent<OffTrack>();
						offTrack.SetInit();
						offTracks.Add(offTrack);
						this.offTracks = offTracks.ToArray();
						// The renderer and a duplicated texture are cached per track transform in
						// static dictionaries; the ContainsKey checks avoid duplicate-key
						// exceptions when setup runs again.
						if (!SensorBase.meshRenders.ContainsKey(t.transform))
						{
							var mr = t.transform.GetComponent<MeshRenderer>();
							SensorBase.meshRenders.Add(t.transform, mr);
						}
						if (!SensorBase.textures.ContainsKey(t.transform))
						{
							var tex = Utils.DuplicateTexture(SensorBase.meshRenders[t.transform].material.mainTexture as Texture2D);
							SensorBase.textures.Add(t.transform, tex);
						}
						break;
					}
				}
			}
		}
		else
		{
			offTracks = FindObjectsOfType<OffTrack>();
			foreach (var o in offTracks)
			{
				o.Init();
			}
		}
		// The switch flag is consumed here, so later setup takes the non-switch path.
		RoboObj.switchMap = false;
	}

	/*===============================传感器==================================*/
	/// <summary>
	/// 获取灰度传感器的值
	/// </summary>
	/// <param name="port"></param>
	/// <returns></returns>
	public float GetGrayscale(int port)
	{
		float g = 0;
		try
		{
			// GetType equality demands the exact GuangDian type, so subclasses do not match.
			// Exceptions are printed and 0 is returned. The value is truncated: 37.8 becomes 37.
			if (pSensors.ContainsKey(port) && Equals(pSensors[port].GetType(), typeof(GuangDian)))
			{
				g = (pSensors[port] as GuangDian).GetData();
			}
		}
		catch (Exception e)
		{
			print(e.ToString());
		}
		return (int)g;
	}

	/// <summary>
	/// 获取Grayscale传感器01值
	/// </summary>
	/// <param name="port"></param>
	/// <returns></returns>
	public float GetGrayscale01(int port)
	{
		float g = 0;
		try
		{
			if (pSensors.ContainsKey(port) && Equals(pSensors[port].GetType(), typeof(GuangDian)))
			{
				// Same lookup as GetGrayscale but reads GetData2, again truncated to a whole
				// number.
				g = (pSensors[port] as GuangDian).GetData2();
			}
		}
		catch (Exception e)
		{
			print(e.ToString());
		}
		return (int)g;
	}

	//获取触碰传感器的值
	internal int GetTouch(int port)
	{
		// Unlike the grayscale getters, this lookup has no try/catch.
		if (pSensors.ContainsKey(port) && Equals(pSensors[port].GetType(), typeof(ChuPeng)))
		{
			return (int)(pSensors[port] as ChuPeng).GetData();
		}
		return 0;
	}

	//设置传感器的序号灯
	public void SetLightSensorLed(int port, int state)
	{
		if (pSensors.ContainsKey(port) && Equals(pSensors[port].GetType(), typeof(GuangDian)))
		{
			(pSensors[port] as GuangDian).SetLightSensorLed(state);
		}
	}

	public int GetColorSensor(int port)
	{
		if (pSensors.ContainsKey(port) && Equals(pSensors[port].GetType(), typeof(YanSe)))
		{
			return (int)(pSensors[port] as YanSe).GetData();
		}
		return 0;
	}

	public int GetUltrasound(int port)
	{
		if (pSensors.ContainsKey(port) && Equals(pSensors[port].GetType(), typeof(ChaoShengBo)))
		{
			return (int)(pSensors[port] as ChaoShengBo).GetData();
		}
		return 0;
	}
	/*===============================电机==================================*/              

	/// <summary>
	/// 直流电机
	/// </summary>
	/// <param name="port"></param>
	/// <param name="speed"></param>
	public void SetMotor(int port, float speed)
	{
		if (motors.ContainsKey(port) && Equals(motors[port].GetType(), typeof(Motor)))
		{
			motors[port].SetDC(speed);
		}
	}

	public void SetMotorServo(int port, int speed,int angle)
	{
		if (motors.ContainsKey(port) && Equals(motors[port].GetType(), typeof(Motor)))
		{
			motors[port].SetStepper(angle, speed);
		}
	}

	//设置伺服电机的角度
	public void SetServo(int port, int angle)
	{
		// Servo ports are shifted by 3 into the pSensors key space: SetServo(1, 90) looks up key
		// 4, where AddBricks stored a BE-9519 bound to port 4.
		port += 3;
		if(pSensors.ContainsKey(port)&&Equals(pSensors[port].GetType(),typeof(Motor)))
		{
			(pSensors[port] as Motor).SetSmall(angle, 1, false);
		}
	}
	//设置伺服电机的角度
	public void SetServoTime(int port, int angle, int millisecond)
	{
		// Same shift as SetServo, but passes the duration and true instead of 1 and false.
		port += 3;
		if (pSensors.ContainsKey(port) && Equals(pSensors[port].GetType(), typeof(Motor)))
		{
			(pSensors[port] as Motor).SetSmall(angle, millisecond, true);
		}
	}

	/// <summary>
	/// 获取某一序号块范围内的偏移量
	/// </summary>
	/// <returns></returns>
	public int GetOffset()
	{
		// aicam is set only when AddBricks found an aicam brick; otherwise these getters return 0.
		if (aicam)
		{
			return aicam.offset;
		}
		return 0;
	}

	/// <summary>
	/// 获取AICAM左侧中线到图像左侧距离
	/// </summary>
	/// <returns></returns>
	public int GetLeftLength()
	{
		if (aicam)
		{
			return aicam.leftLength;
		}
		return 0;
	}
	/// <summary>
	/// 获取AICAM右侧中线到图像右侧距离
	/// </summary>
	/// <returns></returns>
	public int GetRightLength()
	{
		if (aicam)
		{
			return aicam.rightLength;
		}
		return 0;
	}

	/// <summary>
	/// 获取AICAM编码，交通灯状态
	/// </summary>
	/// <returns></returns>
	public int GetSignID()
	{
		if (aicam)
		{
			return aicam.GetSignID();
		}
		return 0;
	}

	//停止小车的运动
	public void Stop()
	{
		// Only DC motors in the motors dictionary are zeroed; servos held in pSensors are left as
		// they are.
		foreach (var motor in motors.Values)
		{
			if (motor)
			{
				motor.SetDC(0);
			}
		}
	}

	//获取已经运行时间
	public float GetSysTime()
	{
		// Milliseconds since the last SetSysTime, truncated: 1.2345 s gives 1234. rcuTime advances
		// only while a script is running.
		return (int)(rcuTime * 1000);
	}

	public void SetSysTime()
	{
		rcuTime = 0;
	}

	public Color GetColor()
	{
		if(xiyi!=null)
		{
			return xiyi.GetColor ();
		}	
		return Color.white;
	}

    //播放mp3
    internal void PlayMP3(int num)
    {
        // Blocks the calling thread for 10 ms. Sound 1 is queued to Unity's main thread through
        // Loom; other numbers are played directly.
        System.Threading.Thread.Sleep(10);
        if (num == 1)
        {
            Loom.QueueOnMainThread(() => SoundTool.PlayLingDang());
        }
        else
        {
            SoundTool.GetInstance().PlaySound(num);
        }
    }

    internal void SetMp3Suspend()
    {
        System.Threading.Thread.Sleep(5);
        Loom.QueueOnMainThread(()=>SoundTool.StopPlaying());
    }

    internal void SetInBeep(int state)
    {	
        SoundTool.GetInstance().PlayBeep(state);
    }

    internal void SetLizard(int num)
    {
		if (xiyi) {
			xiyi.SetColor (num);
		}
    }

	private System.Random randomm = null;

	/// <summary>
	/// Returns 0 when max &lt; min or max &lt;= 0, and clamps a negative min to 0. Both bounds are
	/// truncated and max is included because Next's upper bound is exclusive: min 1.7, max 5.9
	/// calls Next(1, 6) and gives 1 to 5.
	/// </summary>
	public int GetRandom(float min,float max)
	{
		if(max<min||max<=0)
		{
			return 0;
		}
		if(min<0)
		{
			min = 0;
		}
		return randomm.Next((int)min, (int)max + 1);
	}

	public void Set3CLed(int port,int color)
	{
		if(pSensors.ContainsKey(port)&&Equals(pSensors[port].GetType(),typeof(CaiDeng)))
		{
			(pSensors[port] as CaiDeng).SetColor(color);
		}
	}

	public int GetLightColor(int port)
	{
		return 1;
	}
	/*===============================动作==================================*/
	/// <summary>
	///  复位位置和旋转
	/// </summary>
	public void ResetPR(bool run)
	{
		// With run true every child rigidbody becomes dynamic; with false they become kinematic,
		// which freezes the car. This step is skipped when the car has no rigidbody.
		if (rd != null)
		{
			foreach (var rb in GetComponentsInChildren<Rigidbody>())
			{
				rb.isKinematic = !run;
			}
		}
		// Signs get the run flag, so they start or stop together with the car.
		foreach (var sb in dataControl.signs)
		{
			sb.ResetEvent();
			sb.start = run;
		}
		foreach (SensorBase sb in pSensors.Values)
		{
			sb.ResetData();
		}
		foreach (var motor in motors.Values)
		{
			motor.ResetData();
		}
		if(xiyi)
		{
			xiyi.ResetEvent();
		}
	   SoundTool.GetInstance().ResetState();
		// Only a real run moves the car back to the start; a reset with false leaves it in place.
		if (run)
		{
			ResetCarPosition();
		}
		failedNum = 0;
	}


	//重置小车的位置
	public void ResetCarPosition()
	{
		StartingPoint sp = FindObjectOfType<StartingPoint>();
		if (sp != null)
		{
			// In debug mode the pose is left untouched. Otherwise the car is placed at the start
			// point's X/Z at carYPosition, facing the start point's rotation plus -90° on Y.
			if (!pythonControl.debug)
			{
				transform.position = new Vector3 (sp.transform.position.x, carYPosition, sp.transform.position.z);
				transform.localEulerAngles = r + sp.transform.eulerAngles;
			}
		}
		else
		{
			if (!pythonControl.debug)
			{
				transform.position = new Vector3 (0, carYPosition, 0);
				transform.localEulerAngles = Vector3.zero;
			}
		}
	}

	//重置小车的欧拉角
	void ResetCarRotation()
	{
		// Rotates about the axis perpendicular to both up vectors by the angle between them, so
		// the car stands upright. An upright car gives angle 0 and leaves the rotation unchanged.
		float angle = Vector3.Angle(transform.up, Vector3.up);
		Vector3 axis = Vector3.Cross(transform.up, Vector3.up);

		//调正旋转的角度和方向 
		transform.RotateAround(transform.position, axis, angle);
		//Y 高度 写死
		transform.position = new Vector3(transform.position.x, carYPosition, transform.position.z);
	}


	//计分
	public void UpdateScore()
	{
		dataControl.UpdateScore();
	}

	IEnumerator KinematicDelay()
	{
		yield return null;
		if (rd != null)
		{
			rd.isKinematic = false;
		}
	}

	/// <summary>
	/// Keyboard driving. Only one key applies per call, with priority W, S, A, D, Space; when no
	/// key is held, the motors keep their last speed.
	/// </summary>
	public void MC()
	{
		if (Input.GetKey(KeyCode.W))
		{
			SetMotor(1, 100);
			SetMotor(2, 100);
		}
		else if (Input.GetKey(KeyCode.S))
		{
			SetMotor(1, -50);
			SetMotor(2, -50);
		}
		else if (Input.GetKey(KeyCode.A))
		{
			SetMotor(1, 0);
			SetMotor(2, 10);
		}
		else if (Input.GetKey(KeyCode.D))
		{
			SetMotor(1, 50);
			SetMotor(2, 20);
		}
		else if (Input.GetKey(KeyCode.Space))
		{
			SetMotor(1, 0);
			SetMotor(2, 0);
		}
	}
	//运行默认代码
	public void Run()
	{
		// Resets physics, sensors and position, then clears the failure count, both timers and the
		// score.
		ResetPR(true);
		failedNum = 0;
		runningTime = 0.0f;
		rcuTime = 0.0f;
		score = 0;
	}

	/// <summary>
	/// Each brick's name substring picks the component to attach. An existing component is reused
	/// before a new one is added. Touch and ultrasound sensors live on a fixed child index (2 and
	/// 1), so those bricks must have that many children.
	/// </summary>
	public void AddBricks()
	{
		//处理机器人
		if (RoboObj.robot != null)
		{
			foreach (var brick in RoboObj.robot.GetComponentsInChildren<Brick>())
			{
				//相机
				if (brick.name.Contains("aicam"))
				{
					var cam = brick.gameObject.GetComponent<AICamera>();
					if (!cam)
					{
						cam = brick.gameObject.AddComponent<AICamera>();
					}
					aicam = cam;
					cam.SetPythonControl(pythonControl);
					cam.port = brick.port;
				}
				//彩灯
				else if (brick.name.Contains("BE-1530"))
				{
					var deng = brick.gameObject.GetComponent<CaiDeng>();
					if (!deng)
					{
						deng = brick.gameObject.AddComponent<CaiDeng>();
					}
					deng.port = brick.port;
				}
				//灰度
				else if (brick.name.Contains("BE-1139"))
				{
					var gh = brick.gameObject.GetComponent<GuangDian>();
					if (!gh)
					{
						gh = brick.gameObject.AddComponent<GuangDian>();
					}
					gh.SetPythonControl(pythonControl);
					gh.port = brick.port;
				}
				//触碰传感器
				else if (brick.name.Contains("BE-1618"))
				{
					var cp = brick.transform.GetChild(2).gameObject.GetComponent<ChuPeng>();
					if (!cp)
					{
						cp = brick.transform.GetChild(2).gameObject.AddComponent<ChuPeng>();
					}
					cp.SetPythonControl(pythonControl);
					cp.port = brick.port;
				}
				//超声波传感器
				else if (brick.name.Contains("BE-6306"))
				{
					var cs = brick.transform.GetChild(1).gameObject.GetComponent<ChaoShengBo>();
					if (!cs)
					{
						cs = brick.transform.GetChild(1).gameObject.AddComponent<ChaoShengBo>();
					}
					cs.SetPythonControl(pythonControl);
					cs.port = brick.port;
				}
				//颜色传感器
				else if (brick.name.Contains("BE-1141"))
				{
					var ys = brick.gameObject.GetComponent<YanSe>();
					if (!ys)
					{
						ys = brick.gameObject.AddComponent<YanSe>();
					}
					ys.SetPythonControl(pythonControl);
					ys.port = brick.port;
				}
				//电机
				else if (brick.name.Contains("BE-357") || brick.name.Contains("BE-9519"))
				{
					Brick motor = brick;
					// The motor component sits on the brick's hinge joint, which is attached to
					// the nearest rigidbody at or above the brick.
					HingeJoint hj = motor.GetComponentInChildren<HingeJoint>();
					Motor mt = hj.GetComponent<Motor>();
					if (!mt)
					{
						mt = hj.gameObject.AddComponent<Motor>();
					}
					mt.mode = Motor.MotorMode.DC;
					mt.port = motor.port;
					mt.inverse = motor.inverse;
					hj.connectedBody = motor.GetComponentInParent<Rigidbody>();
					//如果绑定了电机，就加入到电机集
					if (motor.port != -1)
					{
						//只有舵基板的
						if (!motors.ContainsKey(motor.port) && !brick.name.Contains("BE-9519"))
						{
							motors.Add(motor.port, mt);
						}
						//舵基板的和组合件的绑定到不同的端口
						if (brick.name.Contains("BE-9519"))
						{
							// brick.port and mt.port are equal here, because mt.port was just
							// copied from the brick.
							if (!pSensors.ContainsKey(brick.port))
								pSensors.Add(mt.port, mt);
						}
						//电机名
						if (brick.name.Contains("BE-3570"))
						{
							mt.SetName(SingletonObject<LocalizationManager>.instance.GetString("Large motor") + " M" + motor.port);
						}

						else if (brick.name.Contains("BE-3571"))
						{
							mt.SetName(SingletonObject<LocalizationManager>.instance.GetString("Medium motor") + " M" + motor.port);
						}
						else if (brick.name.Contains("BE-9519"))
						{
							mt.SetName(SingletonObject<LocalizationManager>.instance.GetString("Mini Servo motor") + " P" + motor.port);
						}
					}
					else
					{
						if (brick.name.Contains("BE-3570"))
						{
							mt.SetName(SingletonObject<LocalizationManager>.instance.GetString("Large motor"));
						}
						else if (brick.name.Contains("BE-3571"))
						{
							mt.SetName(SingletonObject<LocalizationManager>.instance.GetString("Medium motor"));
						}
						else if (brick.name.Contains("BE-9519"))
						{
							mt.SetName(SingletonObject<LocalizationManager>.instance.GetString("Mini Servo motor"));
						}
					}
				}
			}
		}
		// All remaining non-motor sensors on the car are registered. Bound ports are added, and an
		// AICamera is added even when its port is -1. The first component found for a port keeps
		// it, and later ones are skipped.
		foreach (SensorBase sb in GetComponentsInChildren<SensorBase>())
		{
			if (!Equals(sb.GetType(), typeof(Motor)))
			{
				//后面的覆盖前面的
				if (sb.port != -1 || Equals(sb.GetType(), typeof(AICamera)))
				{
					if (!pSensors.ContainsKey(sb.port))
					{
						pSensors.Add(sb.port, sb);
					}
				}
			}
		}
        // Both dictionaries are rebuilt with entries added in ascending port order.
        pSensors = pSensors.OrderBy(p => p.Key).ToDictionary(o => o.Key, o => o.Value);
        motors = motors.OrderBy(p => p.Key).ToDictionary(o => o.Key, o => o.Value);

        LuaTable luaTable = null;
        // Reads the ground object from the Lua global LoadGroundLua. On a map whose name contains
        // map-xx, a xiyi prefab is created next to each direct BE-5148 child of the robot, and
        // xiyi keeps the last one created.
        SingletonObject<LuaManager>.instance.Global.Get("LoadGroundLua", out luaTable);
        GameObject ground = null;
        luaTable.Get("ground", out ground);
        if(ground != null && ground.name.Contains("map-xx") && RoboObj.robot)
        {
            foreach (Transform child in RoboObj.robot.transform)
            {
                if (child.name.Contains("BE-5148"))
                {
                    GameObject xiyiObj = Instantiate(Resources.Load("Prefab/Ground/sign/xiyi/xiyi")) as GameObject;
                    xiyiObj.transform.parent = child.transform.parent;
                    xiyi = xiyiObj.GetComponent<XiYi>();
                }
            }
        }

    }
}
