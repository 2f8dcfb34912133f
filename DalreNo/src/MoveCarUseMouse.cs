/*
 * Lets the user carry the car with the mouse when no program runs or debugs. A left click on a
 * brick-layer collider picks the car up and sets running, so sensors update while it is carried.
 * The car then follows the mouse at ground level, and A/D or the arrow keys turn it 2 degrees per
 * frame. A later click that hits no AirWall collider drops it, stops running and zeroes the CarHJ
 * timers. Everything is skipped while OrbitCamera.pointUI is set.
 */
using UnityEngine;

using XLua;
using DalreNo;

public class MoveCarUseMouse : MonoBehaviour
{
	LayerMask layerMask;
	LayerMask layerMaskAirWall;
	public bool picked = false;
	Vector3 localPickedPoint;
	Rigidbody rd;

	PythonControl pythonControl;
	GameObject ground = null;
	void Start ()
	{
		layerMask = 1 << LayerMask.NameToLayer("brick");
		layerMaskAirWall = 1 << LayerMask.NameToLayer("AirWall");
		rd = GetComponent<Rigidbody>();
		pythonControl = FindObjectOfType<PythonControl>();
	}

	// Update is called once per frame
	void Update()
	{
		if (!OrbitCamera.pointUI)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			if (Input.GetMouseButtonDown(0))
			{
				if (!picked && pythonControl.running == false && !pythonControl.debug)
				{
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
					{ ////点击汽车，如果没点到，摄像机会转
						pythonControl.running = true;
						picked = true;
					}
				}
				else if (picked && !Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, layerMaskAirWall))
				{
					pythonControl.running = false;
					picked = false;

					CarHJ carHJ = CarHJ.GetInstance();
					if (carHJ)
					{
						carHJ.runningTime = 0;
						carHJ.rcuTime = 0;
					}
				}
			}

			if (picked)
			{
				if (ground == null)
				{
					// The ground object is read once from the "ground" field of the Lua global
					// LoadGroundLua; while it is null the car is not moved.
					LuaTable luaTable = null;
					SingletonObject<LuaManager>.instance.Global.Get("LoadGroundLua", out luaTable);
					luaTable.Get<string, GameObject>("ground", out ground);
				}

				if (ground == null)
				{
					return;
				}

				// Intersects the mouse ray with the horizontal plane at ground height. Origin y
				// 10, ground y 0 and direction y -0.5 give t = -20, and origin - direction * t
				// lands at y 0; the car then keeps its own height.
				float t = (ray.origin.y - ground.transform.position.y) / (ray.direction.normalized.y);

				Vector3 destination = ray.origin - ray.direction.normalized * t;
				destination.Set(destination.x, transform.position.y, destination.z);
				this.transform.position = destination;

				if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
				{
					this.transform.eulerAngles += Vector3.up * 2f;
				}
				else if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
				{
					this.transform.eulerAngles += Vector3.up * -2f;
				}

				//遥控车的runningTime一直会叠加，所以移动时重置运行时间即可
				CarHJ car = CarHJ.GetInstance();
				if (car)
				{
					car.runningTime = 0;
				}
			}
		}
	}
}
