/*
 * Static bridge that program threads call to read sensors and drive outputs on one shared CarHJ
 * instance, alongside a stop flag. A thread registers through SetThread, which fetches the car if
 * it is not yet set, and aborts the thread if a stop is already in force. Stop raises the flag and
 * forwards to the car, and Run clears the flag. Every car-backed call returns 0 or does nothing
 * while car is null.
 */
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

using XLua;

namespace UnityEngine
{
	public class RCU
	{
		/// <summary>
		/// Lock guarding the lazy car lookup and the threads list in SetThread.
		/// </summary>
		private static object gate = new  object();
		public static List<Thread> threads = new List<Thread>();
		/// <summary>
		/// Shared by every member and set by the constructor or lazily by SetThread.
		/// </summary>
		private static CarHJ car;
		public static bool isStop=false;
		public static string log = "";
		/// <summary>
		/// Constructing any instance replaces the static car for all callers.
		/// </summary>
		public RCU()
		{

			car = CarHJ.GetInstance();
		}

		[Hotfix]
		public static void SetThread()
		{
			lock (gate)
			{
				if (car == null)
				{
					car = CarHJ.GetInstance();
				}
				// A program thread that starts after the stop is ended at once.
				if (isStop)
				{
					// Abort throws in this thread, so a thread stopped here never reaches the Add
					// below.
					Thread.CurrentThread.Abort();
				}
				threads.Add(Thread.CurrentThread);
			}
		}
		[Hotfix]
		public static void Stop()
		{
			// The flag is set before the car is touched, so callers polling it see the stop even
			// when car is null.
			isStop = true;
			if (car != null)
			{
				car.Stop ();
			}
		}
		[Hotfix]
		public static void Run()
		{
			// Clearing the flag lets threads that register afterwards run instead of being
			// aborted.
			isStop = false;
		}

		[Hotfix]
		public bool GetStop()
		{
			return isStop;
		}

		[Hotfix]
		public static float GetSysTime()
		{
			if (car == null)return 0;
			return car.GetSysTime();
		}
		[Hotfix]
		public static void SetSysTime()
		{
			if (car == null)return;
			car.SetSysTime();
		}
		[Hotfix]
		public static float GetLightSensor(int port)
		{
			if (car == null)return 0;
            return car.GetGrayscale(port);
		}

		[Hotfix]
		public static float GetLightSensorData(int port)
		{
			if (car == null)return 0;
            return car.GetGrayscale01(port);
		}
		[Hotfix]
		public static void SetLightSensorLed(int port, int state)
		{
			if (car == null)return;
			car.SetLightSensorLed(port, state);
		}
		[Hotfix]
		public static int GetUltrasound(int port)
		{
			if (car == null)return 0;
			return car.GetUltrasound(port);
		}
		[Hotfix]
		public static void SetMotor(int port, float speed)
		{
			if (car == null)return;
			car.SetMotor(port, speed);
		}
		[Hotfix]
		public static void SetMotorServo(int port, int speed, int angle)
		{
			if (car == null)return;
			car.SetMotorServo(port, speed, angle);
		}
		[Hotfix]
		public static void SetMotorStraightAngle(int port1, int port2, int speed, int angle)
		{
			if (car == null)return;
			// The same speed and angle are sent to port1 first, then to port2.
			car.SetMotorServo(port1, speed, angle);
			car.SetMotorServo(port2, speed, angle);
		}

		[Hotfix]
		public static void SetServo(int port, int angle)
		{
			// A negative angle is dropped without notice.
			if (car == null||angle<0)return;
			car.SetServo(port, angle);
		}
		[Hotfix]
		public static void SetServoTime(int port, int angle, int millisecond)
		{
			if (car == null||angle<0)return;
			car.SetServoTime(port, angle, millisecond);
		}

		[Hotfix]
		public static int GetColorSensor(int port, int num)
		{
			if (car == null)return 0;
			return car.GetColorSensor(port);
		}

		[Hotfix]
		public static int GetTouch(int port)
		{
			if (car == null)return 0;
			return car.GetTouch(port);
		}
		[Hotfix]
		public static void SetWaitForTime(float ms)
		{
			// The argument is scaled by 1000 and truncated, so 1.5 blocks the calling thread for
			// 1500 ms.
			Thread.Sleep((int)(ms * 1000f));
		}
		[Hotfix]
		public static void Set3CLed(int port, int color)
		{
			if (car == null)return;
			car.Set3CLed(port, color);
		}
		[Hotfix]
		public static void SetMp3Play(int num)
		{
			if (car == null)return;
			car.PlayMP3(num);
		}
		[Hotfix]
		public static void SetMp3Suspend()
		{
			if (car == null)return;
			car.SetMp3Suspend();
		}
		[Hotfix]
		public static void SetInBeep(int state)
		{
			if (car)
			{   
				car.SetInBeep(state);
			}
		}

		[Hotfix]
		public static void SetLizard(int color)
		{
			if (car == null)return;
			car.SetLizard(color);
		}
		[Hotfix]
		public static int GetAICamData(int a)
		{
			if (car == null)return 0;
			// Selector values: 1 gives the offset, 2 or 3 the sign ID, 4 the right length and 5
			// the left length; any other value gives 0.
			if (a == 1)
			{
				return car.GetOffset();
			}else if (a == 2 || a == 3)
			{
				return car.GetSignID();
			}
			else if (a == 4)
			{
				return car.GetRightLength();
			}
			else if (a == 5)
			{
				return car.GetLeftLength();
			}
			return 0;
		}
		[Hotfix]
		public static int GetSignID()
		{
			if (car == null)return 0;
			return car.GetSignID();
		}
		[Hotfix]
		public static int GetRandom(float min, float max)
		{
			if (car == null)return 0;
			return car.GetRandom(min, max);
		}
		[Hotfix]
		public static bool DebugLog(int m)
		{
			Debug.Log(m);
			// Returning the stop flag lets a caller log a value and poll for a stop in one call.
			return isStop;

		}
	}
}
