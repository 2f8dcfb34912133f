/*
 * Drives a HingeJoint through four interchangeable MotorBase strategies (DC, servo, stepper and
 * small), created in Start and each holding the joint captured there, so Start must run before any
 * Set call reaches them. Each public Set method negates the speed when inverse is set and forwards
 * to a strategy, whose Set makes it currentMotor. Update then calls that strategy's Go every frame
 * to write the joint motor's target velocity. The servo, stepper and small strategies report the
 * motor they applied back through SetLock, which pins the joint's local rotation while the target
 * velocity is zero. MotorHingeJoint is a separate speed-only component using the same speed
 * mapping as DCMotor.
 */
using UnityEngine;
using XLua;
using System;

/// <summary>
/// 马达是一个连续运动元件，上电后即可自由转动。不提供位置反馈，通过PWM的变化来控制马达的方向和速度
/// </summary>
public class Motor : SensorBase
{
    public enum MotorMode
    {
        DC,
        Servo,
        Stepper,
        Small
    }
    DCMotor dcMotor;
    public ServoMotor servo;
    public StepperMotor stepper;
    /// <summary>
    /// The strategy whose Go runs every Update; null makes Update hold the joint at lockEulerAngles
    /// instead.
    /// </summary>
    public MotorBase currentMotor;
    public SmallMotor smallMotor;
    public HingeJoint hj;
    public Rigidbody rd;
    /// <summary>
    /// Rotation at Start, restored by ResetData.
    /// </summary>
    Vector3 oriEulerAngles;
    Vector3 lockEulerAngles;
    /// <summary>
    /// When true, a zero-velocity SetLock snaps the joint back to lockEulerAngles; when false, it
    /// records the current rotation first.
    /// </summary>
    bool canLock = false;
    bool setCenterOfMass = false;
    public bool inverse = false;
    public MotorMode mode = MotorMode.Servo;

    private void Start()
    {
        hj = GetComponent<HingeJoint>();
        rd = GetComponent<Rigidbody>();
        oriEulerAngles = hj.transform.localEulerAngles;
        lockEulerAngles = hj.transform.localEulerAngles;
        servo = new ServoMotor(this);
        stepper = new StepperMotor(this);
        dcMotor = new DCMotor(this);
        // DCMotor's constructor assigns currentMotor, so from Start onward the DC strategy drives
        // the joint at speed 0 until another Set call.
        smallMotor = new SmallMotor(this);

    }

    private void Update()
    {
        if (currentMotor != null)
        {
            currentMotor.Go();
        }
        else
        {
            hj.transform.localEulerAngles = lockEulerAngles;
        }
    }

    public void SetName(string name)
    {
        this.sensorName = name;
    }

    public override float GetData()
    {
        if (currentMotor != null)
        {
            // Negated so callers read speed in the same sign convention they set it with.
            if (inverse)
            {
                return -currentMotor.GetData();
            }
            else
            {
                return currentMotor.GetData();
            }
        }
        else
        {
            return 0;
        }
    }

    public override string GetSensorName()
    {
        return sensorName;
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public override void ResetData()
    {
        if (dcMotor != null)
        {
            // SetDC makes the DC strategy current, and Go is called directly so the joint's target
            // velocity is cleared now; currentMotor is then nulled, so the DC strategy's Go is not
            // called again from Update.
            SetDC(0);
            dcMotor.Go();
        }
        currentMotor = null;
        if (hj)
        {
            hj.transform.localEulerAngles = oriEulerAngles;
        }
        if (rd)
        {
            // With canLock true, the next zero-velocity SetLock snaps to this restored rotation
            // instead of recording a new one.
            lockEulerAngles = hj.transform.localEulerAngles;
            canLock = true;
        }
    }

    /// <summary>
    /// 设置马达的速度和方向
    /// </summary>
    /// <param name="speed">speed为正数时朝一个方向转动,负数朝相反方向转动</param>
    public void SetDC(float speed)
    {
        if (dcMotor != null)
        {
            if (inverse)
            {
                speed = -speed;
            }
            dcMotor.Set(0, speed);
            // Clearing canLock makes the next zero-velocity SetLock record the joint's current
            // rotation rather than snap back to an older one.
            canLock = false;
        }
    }

    /// <summary>
    /// 设置舵机的角度和速度
    /// </summary>
    /// <param name="angle">target angle</param>
    /// <param name="verlocity">-100 ~ -1 ,1 ~ 100</param>
    public void SetServo(int angle, int verlocity)    //设置舵机的角度和速度
    {
        if (servo != null)
        {
            if (inverse)
            {
                verlocity = -verlocity;
            }
            servo.Set(angle, verlocity);
            canLock = false;
        }
    }
    /// <summary>
    /// 设置步级电机
    /// </summary>
    /// <param name="angle">target Angle</param>
    /// <param name="verlocity">-100 ~100</param>
    public void SetStepper(int angle, int verlocity)
    {
        if (stepper != null)
        {
            if (inverse)
            {
                verlocity = -verlocity;
            }
            stepper.Set(angle, verlocity);
            canLock = false;
        }
    }

    /// <summary>
    /// 设置小马达
    /// </summary>
    /// <param name="angle">0 ~ 180</param>
    /// <param name="millisecond">单位为毫秒</param>
    public void SetSmall(int angle, int millisecond, bool useTime = true)
    {
        // A call with millisecond of 0 or less is ignored unless useTime is false.
        if (smallMotor != null && (millisecond > 0 || !useTime))
        {
            // A millisecond of 0 selects SmallMotor's untimed speed formula and disables its
            // timeout.
            if (!useTime)
            {
                millisecond = 0;
            }
            smallMotor.Set(angle, millisecond);
            canLock = false;
        }
    }

    /// <summary>
    /// 将合页关节的马达属性进行设置时同时设置对应的rigidbody属性，保证设置马达停止时，合页关节不会继续旋转。
    /// </summary>
    /// <param name="jm"></param>
    public void SetLock(JointMotor jm)
    {
        if (!rd)
        {
            return;
        }
        // A zero target velocity first records the rotation and sets canLock, and later calls hold
        // the joint there. Any nonzero velocity keeps tracking the rotation and clears canLock.
        if (jm.targetVelocity == 0)
        {
            if (canLock)
            {
                rd.transform.localEulerAngles = lockEulerAngles;
            }
            else
            {
                lockEulerAngles = rd.transform.localEulerAngles;
                canLock = !canLock;
            }
        }
        else
        {
            lockEulerAngles = rd.transform.localEulerAngles;
            canLock = false;
        }
    }
}
public class ServoMotor : MotorBase
{
    HingeJoint joint;
    int targetAngle;    //目标角度
    float targetVelocity;   //舵机速度
    Motor motor;

    public ServoMotor(Motor m)
    {
        motor = m;
        joint = m.hj;
    }
    public override void Set(int angle, float verlocity)
    {
        // Target angle is clamped to 0-359 degrees; velocity is stored as given and only its
        // magnitude is used in Go.
        int ang = angle;
        if (ang < 0) ang = 0;
        if (ang > 359) ang = 359;
        targetAngle = ang;
        targetVelocity = verlocity;
        motor.mode = Motor.MotorMode.Servo;
        motor.currentMotor = this;
    }

    public override void Go()
    {
        var q = joint.transform.localRotation;
        var a = q.eulerAngles.y;    //当前角度a∈[0,360]
        var b = targetAngle - a;    //b∈[-360,360]
        var jm = joint.motor;
        // Speed scales with the remaining angle: with targetVelocity 100, current 90 and target
        // 180, b is 90 and the velocity is 25. With current 270 and target 0, b is -270 and the
        // velocity is -75.
        if (a >= 0 && b > 0)    //顺时针
        {
            jm.targetVelocity = Mathf.Abs(targetVelocity) * Mathf.Abs(b) / 360;
        }
        else if (a <= 360 && b < 0) //逆时针
        {
            jm.targetVelocity = Mathf.Abs(targetVelocity) * -1 * Mathf.Abs(b) / 360;
        }
        else //回零
        {
            jm.targetVelocity = 0;
        }
        joint.motor = jm;
        motor.SetLock(jm);
    }

    public override float GetData()
    {
        var jm = joint.motor;
        return jm.targetVelocity / 40;
    }

    public override void ResetData()
    {
        targetVelocity = 0f;
        targetAngle = 0;
    }
}
//步进马达
public class StepperMotor : MotorBase
{
    HingeJoint joint;
    int targetAngle;    //目标角度
    float targetVelocity;   //步进马达速度
    float sumAngle = 0;
    float lastAngle = 0;
    Motor motor;
    bool set = false;
    float angle;
    float verlocity;

    public StepperMotor(Motor m)
    {
        motor = m;
        joint = m.hj;
    }
    /// <summary>
    /// Only stored here; the joint is changed on the next Go, with the flag ensuring SetData runs
    /// once per Set.
    /// </summary>
    public override void Set(int angle, float verlocity)
    {
        this.angle = angle;
        this.verlocity = verlocity;
        motor.mode = Motor.MotorMode.Stepper;
        motor.currentMotor = this;
        set = true;
    }
    void SetData(int angle, float verlocity)
    {
        // Maps -100..100 onto joint velocity as 6v plus 50 in the sign of v, so 50 gives 350, -10
        // gives -110 and 0 stays 0.
        verlocity = Mathf.Clamp(verlocity, -100, 100);
        JointMotor motor = joint.motor;
        motor.targetVelocity = verlocity == 0 ? 0 : verlocity * 6 + 50 * Mathf.Sign(verlocity);
        joint.motor = motor;
        // Travel is measured from this point, so every Set restarts the count.
        sumAngle = 0;
        lastAngle = joint.transform.localEulerAngles.y;
        targetAngle = angle;
        targetVelocity = motor.targetVelocity;
    }
    public override void Go()
    {
        if (set)
        {
            set = false;
            Debug.Log(Time.realtimeSinceStartup);
            SetData((int)angle, verlocity);
        }
        var jm = joint.motor;
        if (jm.targetVelocity != 0)
        {
            float curAngle = joint.transform.localEulerAngles.y;
            float dan = curAngle - lastAngle;
            lastAngle = curAngle;
            if (dan == 0)
            {
                // Frames where the joint did not move return before SetLock is called.
                return;
            }
            // Unwrap the 0/360 seam in the direction of travel: going positive from 350 to 10
            // gives -340, corrected to 20.
            if (targetVelocity > 0 && dan < -180)
            {
                dan += 360;
            }
            if (targetVelocity < 0 && dan > 180)
            {
                dan -= 360;
            }
            sumAngle += Mathf.Abs(dan);
            // Stops once the accumulated absolute travel reaches the target; a target of 0 stops
            // on the first frame with movement.
            if (sumAngle >= targetAngle)
            {
                jm.targetVelocity = 0;
                joint.motor = jm;
                Debug.Log(Time.realtimeSinceStartup);
            }
        }
        motor.SetLock(jm);
    }
    public override float GetData()
    {
        var jm = joint.motor;
        var jmt = jm.targetVelocity;
        if (jmt == 0) return 0;
        // Inverse of SetData's mapping, e.g. 350 gives (350 - 50) / 6 = 50.
        return (jmt - 50 * Mathf.Sign(jmt)) / 6;
    }

    public override void ResetData()
    {
        targetAngle = 0;
        targetVelocity = 0;
    }
}

//直流马达
public class DCMotor : MotorBase
{
    public float speed;
    private float currentSpeed;
    HingeJoint hj;
    Motor motor;

    public DCMotor(Motor m)
    {
        motor = m;
        m.currentMotor = this;
        hj = m.hj;
    }
    public override void Go()
    {
        // Writes the joint only on a change, or when the stored speed is 0 but the joint still
        // carries a nonzero target velocity.
        if (currentSpeed != speed || (currentSpeed == 0 && hj.motor.targetVelocity != 0))
        {
            JointMotor motor = hj.motor;
            motor.targetVelocity = this.speed;
            hj.motor = motor;
            currentSpeed = this.speed;
        }
    }

    /// <summary>
    /// 设置马达的速度
    /// </summary>
    /// <param name="angle"> 角度（本马达不需要此参数）</param>
    /// <param name="speed">速度[-100,100]</param>
    public override void Set(int angle, float speed)
    {
        if (speed > 100)
        {
            speed = 100;
        }
        else if (speed < -100)
        {
            speed = -100;
        }
        // showSpeed keeps the clamped user value for GetData, while speed holds the joint
        // velocity: 100 maps to 650 and -1 to -56.
        showSpeed = speed;
        if (speed == 0)
        {
            this.speed = 0;
        }
        else
        {
            this.speed = speed * 6 + 50 * Mathf.Sign(speed);
        }
        motor.mode = Motor.MotorMode.DC;
        motor.currentMotor = this;
    }

    public override float GetData()
    {
        return showSpeed;
    }

    public override void ResetData()
    {
        speed = 0;
    }
}
public class SmallMotor : MotorBase
{
    HingeJoint joint;
    float targetAngle = 0;
    float targetVelocity = 0;
    float lastAngle = -135;
    Motor motor;
    bool set = false;
    float angle;
    float time;
    float startTime;
    public SmallMotor(Motor m)
    {
        motor = m;
        joint = m.hj;
    }
    public override void Set(int angle, float time)
    {
        // Angle is clamped to 0-180 and applied on the next Go, like the stepper.
        if (angle < 0) angle = 0;
        if (angle > 180) angle = 180;
        this.angle = angle;
        this.time = time;
        motor.mode = Motor.MotorMode.Small;
        motor.currentMotor = this;
        set = true;
    }
    void SetData()
    {
        // 0 maps to 135, 90 to 0 and 180 to -135 on the joint's y axis.
        targetAngle = 135 - angle * 1.5f;   //角度转换
        float v = 0;
        float dan = 0;
        lastAngle = joint.transform.localEulerAngles.y;
        // Map 0-360 onto -180..180 so it compares directly with targetAngle.
        lastAngle = lastAngle > 180 ? lastAngle - 360 : lastAngle;
        dan = targetAngle - lastAngle;
        if (time == 0)
        {
            // Untimed moves use a fixed divisor. For a 90 degree move this gives 901.875, which
            // the clamp cuts to 650.
            v = (float)(360750 * Math.Abs(dan) / 36000);
        }
        else
        {
            // Timed moves spread the distance over the time: 90 degrees in 500 ms gives 180.375.
            v = (float)(360750 * Math.Abs(dan) / 360 / time);   //300 * 360 * fs / 360 / time
        }
        float curVelocity = (float)(v * Math.Sign(dan));
        curVelocity = Mathf.Clamp(curVelocity, -650f, 650f);
        var curjm = joint.motor;
        curjm.targetVelocity = curVelocity;
        joint.motor = curjm;
        targetVelocity = curjm.targetVelocity;

        // Start of the real-time window checked against time in Go.
        startTime = Time.realtimeSinceStartup;
    }
    public override void Go()
    {
        if (set)
        {
            set = false;
            SetData();
        }
        var jm = joint.motor;
        if (jm.targetVelocity != 0)
        {
            float curAngle = joint.transform.localEulerAngles.y;
            curAngle = curAngle > 180 ? curAngle - 360 : curAngle;
            float dan = curAngle - lastAngle;
            lastAngle = curAngle;
            if (dan == 0)
            {
                return;
            }
            // Stops once the angle reaches or passes the target in the direction of travel.
            if (targetVelocity > 0 && curAngle >= targetAngle)
            {
                jm.targetVelocity = 0;
                joint.motor = jm;
            }
            if (targetVelocity < 0 && curAngle <= targetAngle)
            {
                jm.targetVelocity = 0;
                joint.motor = jm;
            }
            if (time > 0)
            {
                // Elapsed seconds are converted to milliseconds and stop the motor once they reach
                // the requested time, even short of the target.
                if ((Time.realtimeSinceStartup - startTime) * 1000 >= time)
                {
                    jm.targetVelocity = 0;
                    joint.motor = jm;
                }
            }
        }
        motor.SetLock(jm);
    }
    public override float GetData()
    {
        var jm = joint.motor;
        float jmt = jm.targetVelocity;
        if (jmt == 0)
        {
            return 0;
        }
        // 650, the clamp limit, reads as 100.
        return jmt / 6.5f;
    }

    public override void ResetData()
    {
        targetAngle = 0;
        targetVelocity = 0;
    }
}
/// <summary>
/// 所有马达的虚基类
/// </summary>
public abstract class MotorBase
{
    /// <summary>
    /// Caller-facing speed; among the strategies shown, only DCMotor assigns it.
    /// </summary>
    public float showSpeed;

    public abstract float GetData();
    public abstract void ResetData();
    /// <summary>
    /// angle plus a velocity, or for SmallMotor a time in milliseconds.
    /// </summary>
    public abstract void Set(int angle, float verlocity);
    public abstract void Go();
}
public class MotorHingeJoint : SensorBase
{
    public float speed;
    private float currentSpeed;
    public float showSpeed;
    HingeJoint hj;
    private void Start()
    {
        hj = GetComponent<HingeJoint>();
    }

    private void Update()
    {
        // The joint motor is rewritten only when speed has changed since the last write.
        if (currentSpeed != speed)
        {
            JointMotor motor = hj.motor;
            motor.targetVelocity = this.speed;
            hj.motor = motor;
            currentSpeed = this.speed;
        }
    }

    /// <summary>
    /// 设置马达的速度
    /// </summary>
    /// <param name="speed">速度[-100,100]</param>
    public void SetSpeed(float speed)
    {
        if (speed > 100)
        {
            speed = 100;
        }
        else if (speed < -100)
        {
            speed = -100;
        }
        showSpeed = speed;
        if (speed == 0)
        {
            this.speed = 0;
            return;
        }
        // Same mapping as DCMotor: 100 becomes 650 and -1 becomes -56.
        this.speed = speed * 6 + 50 * Mathf.Sign(speed);
    }

    public override float GetData()
    {
        return showSpeed;
    }

    /// <summary>
    /// 获取马达的速度
    /// </summary>
    /// <returns>马达的速度</returns>
    public float GetSpeed()
    {
        return showSpeed;
    }

    public override string GetSensorName()
    {
        return "马达 M" + port;
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public override void ResetData()
    {
        speed = 0;
    }
}
