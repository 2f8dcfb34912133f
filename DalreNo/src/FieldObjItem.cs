/*
 * Hands a field element's start, setup and clicks to Lua functions in the global Lua table
 * FieldObjItem, and every instance is passed that same table with itself. Awake makes sure the
 * shared LuaManager is initialized, and Start binds the functions, so Init and OnClicked do
 * nothing until Start has run.
 */
using System;
using DalreNo;
using UnityEngine;
using XLua;

/// <summary>
/// 场地中所有元素的类
/// </summary>
[LuaCallCSharp(GenFlag.No)]
public class FieldObjItem : MonoBehaviour
{
    public enum ItemType
    {
        Cove,
        Obj,
    }
    public string fbxName;
    public float[] boundingBoxSize;
    public float scale;
    public float x;
    public float y;
    public float z;
    public ItemType itemType;
        
    public UITexture texture;
    public UISprite stateUsp;

    internal static LuaEnv luaEnv = null;
    private LuaTable scriptEnv;
    private Action<LuaTable> luaStart;
    private Action<LuaTable,FieldObjItem> BindOnClick;
    private Action<LuaTable,FieldObjItem> OnClick;
    private Action<LuaTable,FieldObjItem> luaInit;

    public string FbxName
    {
        get => fbxName;
        set => fbxName = value;
    }

    public float[] BoundingBoxSize {
        get => boundingBoxSize;
        set => boundingBoxSize = value; }
    
    public float Scale { get => scale;
        set => scale = value; }
    private void Awake()
    {
        SingletonObject<LuaManager>.instance.Init();
        luaEnv = SingletonObject<LuaManager>.instance.LuaEnvInstance;
    }
    // Use this for initialization
    void Start()
    {
        // The global FieldObjItem must already be a table here, because its functions are read
        // from it without a null check.
        scriptEnv = SingletonObject<LuaManager>.instance.Global.Get<LuaTable>(("FieldObjItem"));
        scriptEnv.Get("start", out luaStart);
        scriptEnv.Get("BindOnClick", out BindOnClick);
        scriptEnv.Get("OnClick", out OnClick);
        scriptEnv.Get("init", out luaInit);
        if (luaStart != null)
        {
            luaStart(scriptEnv);
        }   
        // BindOnClick is called for Obj items without a null check, so the table must define it,
        // and the GameObject then takes fbxName as its name.
        if(itemType.Equals(ItemType.Obj))
        {
            BindOnClick(scriptEnv, this);
            this.name = fbxName;
        }
    }

    public void Init()
    {
        if (luaInit != null)
        {
            luaInit(scriptEnv,this);
        }
    }
    public void OnClicked()
    {
        if (OnClick != null)
        {
            OnClick(scriptEnv,this);
        }
    }
}
