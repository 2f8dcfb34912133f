/*
 * Reports whether this object is over dark track while a simulation or debug run is active. For
 * the first two real-time seconds of a run it gathers the trigger colliders it overlaps. It then
 * destroys itself if none of them is on the ground layer, or else removes only its mesh collider.
 * After that it raycasts each frame and multiplies the material colour by the texture pixel at the
 * hit, caching both in SensorBase's shared dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

public class OffTrack : MonoBehaviour 
{
	LayerMask mask;
	PythonControl pythonControl;
	MoveCarUseMouse mcum;
	RaycastHit lastHit;
	Texture2D lastTexture;
	Color lastColor;
    public string hName;
	public HashSet<Collider> colliders = new HashSet<Collider>();
	bool init;
	float time;
    MeshCollider mc;
	// Use this for initialization
	void Start () 
	{
		Init();
	}

	public void Init()
	{
		// Single-bit mask, so the raycast below only hits objects on the OffTrack layer.
		mask = 1 << LayerMask.NameToLayer("OffTrack");
		pythonControl = FindObjectOfType<PythonControl>();
		mcum = FindObjectOfType<MoveCarUseMouse>();
        mc = GetComponent<MeshCollider>();
        if (mc)
        {
            // Unity only lets a convex MeshCollider act as a trigger, so convex is set alongside
            // isTrigger.
            mc.convex = true;
            mc.isTrigger = true;
        }
        colliders.Clear();
	}
	/// <summary>
	/// Setting init skips the two-second collider check, so raycasting starts on the next active
	/// frame.
	/// </summary>
	public void SetInit()
	{
		init = true;
	}
	public bool offTrack;
	// Update is called once per frame
	void Update () 
	{
		if(mcum.picked)
		{
			offTrack = false;
			return;
		}
		if(pythonControl)
		{
			if(pythonControl.running || pythonControl.debug)
			{
				if(!init)
				{
					// A time of 0 marks the first active frame, when the start time is stored; for
					// example, if the start is stored at 10.0s, the check runs on the first frame
					// after 12.0s.
					if(time > 0f)
					{
						if(Time.realtimeSinceStartup - time>2f)
						{
							init = true;
							if(colliders.Count > 0)
							{
	                            //碰撞代码中是否有地面
	                            bool offGround = true;
	                            int groundLayer = LayerMask.NameToLayer("ground");
	                            foreach (var v in colliders)
	                            {
	                                if (v.gameObject.layer == groundLayer)
	                                {
	                                    offGround = false;
	                                    break;
	                                }
	                            }
	                            if (offGround)
	                            {
	                                Destroy(gameObject);
	                            }
								else
									Destroy(mc);
							}
							else Destroy(gameObject);
						}
					}
					else
						time = Time.realtimeSinceStartup;
					return;
				}
				RaycastHit rh;
				// Casts along the car's down direction rather than this object's own, for up to
				// 500 units.
				if(Physics.Raycast(transform.position, -mcum.transform.up, out rh, 500f, mask))
				{
					Texture2D t2d = null;
					hName = rh.transform.name;
					// The texture and colour lookups run only when the hit object changes;
					// otherwise the cached lastTexture and lastColor are reused.
					if(!rh.transform.Equals(lastHit.transform))
					{
						lastHit = rh;
						if(SensorBase.textures.ContainsKey(rh.transform))
						{
							lastTexture = SensorBase.textures[rh.transform];
						}
						else
						{
							if (!SensorBase.meshRenders.ContainsKey(rh.transform))
							{
								MeshRenderer mr = rh.transform.GetComponent<MeshRenderer>();
								SensorBase.meshRenders.Add(rh.transform, mr);
							}
							lastTexture = Utils.DuplicateTexture(SensorBase.meshRenders[rh.transform].material.mainTexture as Texture2D);
							SensorBase.textures.Add(rh.transform, lastTexture);
						}
						lastColor = SensorBase.meshRenders[rh.transform].material.color;
					}
					t2d = lastTexture;
					Color c = lastColor;
					if(t2d != null)
					{
						Vector2 v = rh.textureCoord;
						// textureCoord runs from 0 to 1, so scaling gives a pixel index; for
						// example, (0.5, 0.25) on a 256x128 texture samples pixel (128, 32).
						v.x *= t2d.width;
						v.y *= t2d.height;

						Color c2 = t2d.GetPixel((int)v.x, (int)v.y);
						c *= c2;
					}
					// For example, a tinted result of (0.2, 0.2, 0.2) has grayscale 0.2, which is
					// below 0.3, so it counts as off track.
					offTrack = c.grayscale < 0.3f;
                    return;
				}
				else
				{
					// No OffTrack surface within 500 units also counts as off track.
					offTrack = true;
				}
                return;
				
			}
		}
		offTrack = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		// Colliders are only gathered before the settling check runs; later contacts are ignored.
		if(!init)
		colliders.Add(other);
	}
	private void OnTriggerStay(Collider other)
	{
		if(!init)
		colliders.Add(other);
	}
}
