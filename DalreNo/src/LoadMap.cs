using UnityEngine;

public class LoadMap : MonoBehaviour
{
	// Use this for initialization
	void Awake()
    {
        // Map data is prepared through the Lua side before any other component's Start runs.
        DalreNo.SingletonObject<DalreNo.LuaManager>.instance.DoString("LoadGroundLua:InitData()");
	}
}
