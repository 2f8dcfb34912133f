#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;
using System.Collections.Generic;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class DalreNoWJiSuPeiSongluaWrap 
    {
		public static void __Register(RealStatePtr L)
		{
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(DalreNo.WJiSuPeiSonglua);
			Utils.BeginObjectRegister(type, L, translator, 0, 11, 16, 16);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Collide", _m_Collide);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "TaskStartRun", _m_TaskStartRun);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "TaskSucess", _m_TaskSucess);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "TaskFiled", _m_TaskFiled);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ResetEvent", _m_ResetEvent);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "RoboLeave", _m_RoboLeave);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "BaseTaskStartRun", _m_BaseTaskStartRun);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "BaseTaskSuccess", _m_BaseTaskSuccess);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "BaseTaskFiled", _m_BaseTaskFiled);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "BaseResetEvent", _m_BaseResetEvent);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetTaskActive", _m_SetTaskActive);
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "luaScript", _g_get_luaScript);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "injections", _g_get_injections);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Controler", _g_get_Controler);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "HuoWu", _g_get_HuoWu);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TaskStartTrigger", _g_get_TaskStartTrigger);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "HuoWuTrigger", _g_get_HuoWuTrigger);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "JuMinQuTrigger", _g_get_JuMinQuTrigger);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "bottom1", _g_get_bottom1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "bottom2", _g_get_bottom2);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TaskCube1", _g_get_TaskCube1);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TaskCube2", _g_get_TaskCube2);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "caidengs", _g_get_caidengs);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "checkList", _g_get_checkList);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Sign2", _g_get_Sign2);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "bottomyellow", _g_get_bottomyellow);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "bottomgray", _g_get_bottomgray);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "luaScript", _s_set_luaScript);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "injections", _s_set_injections);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Controler", _s_set_Controler);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "HuoWu", _s_set_HuoWu);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TaskStartTrigger", _s_set_TaskStartTrigger);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "HuoWuTrigger", _s_set_HuoWuTrigger);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "JuMinQuTrigger", _s_set_JuMinQuTrigger);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "bottom1", _s_set_bottom1);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "bottom2", _s_set_bottom2);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TaskCube1", _s_set_TaskCube1);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TaskCube2", _s_set_TaskCube2);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "caidengs", _s_set_caidengs);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "checkList", _s_set_checkList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Sign2", _s_set_Sign2);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "bottomyellow", _s_set_bottomyellow);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "bottomgray", _s_set_bottomgray);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
			
			Utils.EndClassRegister(type, L, translator);
		}
		
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					DalreNo.WJiSuPeiSonglua gen_ret = new DalreNo.WJiSuPeiSonglua();
					translator.Push(L, gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            return LuaAPI.luaL_error(L, "invalid arguments to DalreNo.WJiSuPeiSonglua constructor!");
            
        }
        
		
        
		
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Collide(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                CollisionEvent _collision = (CollisionEvent)translator.GetObject(L, 2, typeof(CollisionEvent));
                gen_to_be_invoked.Collide( _collision );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_TaskStartRun(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                
                gen_to_be_invoked.TaskStartRun(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_TaskSucess(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                string _taskName = LuaAPI.lua_tostring(L, 2);
                gen_to_be_invoked.TaskSucess( _taskName );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_TaskFiled(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                string _taskName = LuaAPI.lua_tostring(L, 2);
                gen_to_be_invoked.TaskFiled( _taskName );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ResetEvent(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                
                gen_to_be_invoked.ResetEvent(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_RoboLeave(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                
                gen_to_be_invoked.RoboLeave(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BaseTaskStartRun(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                
                gen_to_be_invoked.BaseTaskStartRun(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BaseTaskSuccess(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                string _taskName = LuaAPI.lua_tostring(L, 2);
                gen_to_be_invoked.BaseTaskSuccess( _taskName );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BaseTaskFiled(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                string _taskName = LuaAPI.lua_tostring(L, 2);
                gen_to_be_invoked.BaseTaskFiled( _taskName );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BaseResetEvent(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                
                gen_to_be_invoked.BaseResetEvent(  );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetTaskActive(RealStatePtr L)
        {
		    try {
            
			
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
            
            
                int _index = LuaAPI.xlua_tointeger(L, 2);
                gen_to_be_invoked.SetTaskActive( _index );
                
                
                
                return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_luaScript(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.luaScript);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_injections(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.injections);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Controler(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Controler);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_HuoWu(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.HuoWu);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_TaskStartTrigger(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.TaskStartTrigger);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_HuoWuTrigger(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.HuoWuTrigger);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_JuMinQuTrigger(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.JuMinQuTrigger);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_bottom1(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.bottom1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_bottom2(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.bottom2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_TaskCube1(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.TaskCube1);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_TaskCube2(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.TaskCube2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_caidengs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.caidengs);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_checkList(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.checkList);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Sign2(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Sign2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_bottomyellow(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.bottomyellow);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_bottomgray(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.bottomgray);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_luaScript(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				UnityEngine.TextAsset gen_value = (UnityEngine.TextAsset)translator.GetObject(L, 2, typeof(UnityEngine.TextAsset));
				gen_to_be_invoked.luaScript = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_injections(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				DalreNo.Injection[] gen_value = (DalreNo.Injection[])translator.GetObject(L, 2, typeof(DalreNo.Injection[]));
				gen_to_be_invoked.injections = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Controler(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				DalreNo.WLJJTaskControler gen_value = (DalreNo.WLJJTaskControler)translator.GetObject(L, 2, typeof(DalreNo.WLJJTaskControler));
				gen_to_be_invoked.Controler = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_HuoWu(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				UnityEngine.GameObject gen_value = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
				gen_to_be_invoked.HuoWu = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_TaskStartTrigger(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				CollisionEvent gen_value = (CollisionEvent)translator.GetObject(L, 2, typeof(CollisionEvent));
				gen_to_be_invoked.TaskStartTrigger = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_HuoWuTrigger(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				CollisionEvent gen_value = (CollisionEvent)translator.GetObject(L, 2, typeof(CollisionEvent));
				gen_to_be_invoked.HuoWuTrigger = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_JuMinQuTrigger(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				CollisionEvent gen_value = (CollisionEvent)translator.GetObject(L, 2, typeof(CollisionEvent));
				gen_to_be_invoked.JuMinQuTrigger = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_bottom1(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				UnityEngine.Renderer gen_value = (UnityEngine.Renderer)translator.GetObject(L, 2, typeof(UnityEngine.Renderer));
				gen_to_be_invoked.bottom1 = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_bottom2(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				UnityEngine.Renderer gen_value = (UnityEngine.Renderer)translator.GetObject(L, 2, typeof(UnityEngine.Renderer));
				gen_to_be_invoked.bottom2 = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_TaskCube1(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				BottomCollision gen_value = (BottomCollision)translator.GetObject(L, 2, typeof(BottomCollision));
				gen_to_be_invoked.TaskCube1 = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_TaskCube2(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				BottomCollision gen_value = (BottomCollision)translator.GetObject(L, 2, typeof(BottomCollision));
				gen_to_be_invoked.TaskCube2 = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_caidengs(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				System.Collections.Generic.List<SensorBase> gen_value = (System.Collections.Generic.List<SensorBase>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<SensorBase>));
				gen_to_be_invoked.caidengs = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_checkList(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				System.Collections.Generic.List<SensorBase> gen_value = (System.Collections.Generic.List<SensorBase>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<SensorBase>));
				gen_to_be_invoked.checkList = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Sign2(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				UnityEngine.GameObject gen_value = (UnityEngine.GameObject)translator.GetObject(L, 2, typeof(UnityEngine.GameObject));
				gen_to_be_invoked.Sign2 = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_bottomyellow(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				UnityEngine.Material gen_value = (UnityEngine.Material)translator.GetObject(L, 2, typeof(UnityEngine.Material));
				gen_to_be_invoked.bottomyellow = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_bottomgray(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			
                DalreNo.WJiSuPeiSonglua gen_to_be_invoked = (DalreNo.WJiSuPeiSonglua)translator.FastGetCSObj(L, 1);
				UnityEngine.Material gen_value = (UnityEngine.Material)translator.GetObject(L, 2, typeof(UnityEngine.Material));
				gen_to_be_invoked.bottomgray = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
