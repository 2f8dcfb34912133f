/*
 * Owns a single XLua environment and resolves require paths for it. Init creates the environment
 * once and adds a loader that, when Director.Debuging is true, reads .lua files from the project's
 * Assets folder and otherwise reads them as TextAssets from asset bundles through
 * AssetBundleManager. DoString, Tick and Dispose forward to the environment and only log when it
 * is null.
 */
using System;
using System.IO;
using XLua;
using UnityEngine;

namespace DalreNo
{
    public class LuaManager: SingletonObject<LuaManager>
    {
        private LuaEnv luaEnv;

        public LuaTable Global
        {
            // Throws NullReferenceException when read before Init or after Dispose.
            get { return luaEnv.Global; }
        }

        public LuaEnv LuaEnvInstance
        {
            get { return luaEnv; }
            // Setting an environment here makes Init return early, so no loader is added to it.
            set { luaEnv = value; }
        }

        public void Init()
        {
            if (luaEnv != null)
                return;
            luaEnv = new LuaEnv();
            luaEnv.AddLoader(
                (ref string filePath) =>
                {
                    if (Director.Debuging)
                    {
                        // 运行方式一：编辑器重定向
                        string filePathExtension = filePath + ".lua";
                        string unityProjPath = Application.dataPath + "/" + filePathExtension;
                        if (File.Exists(unityProjPath))
                        {
                            return File.ReadAllBytes(unityProjPath);
                        }

                        throw new LuaManagerException("Lua loader debug redirect failed!" + unityProjPath);
                    }
                    else
                    {
                        // 运行方式二：Assetbundle方式读取
                        if (filePath.Contains("Scripts/Lua"))
                        {
                            // Any path containing Scripts/Lua is read from bundle ab00 by its last
                            // segment, so Scripts/Lua/Main becomes asset Main.lua.
                            var folderName = "ab00";
                            var fileNames = filePath.Split('/');
                            if (fileNames.Length > 1)
                            {
                                var fileName = fileNames[fileNames.Length-1];
                                // LoadRes returns null when the bundle cannot load or lacks the
                                // asset, and reading bytes then throws.
                                return SingletonMono<AssetBundleManager>.instance.LoadRes<TextAsset>(folderName, fileName + ".lua").bytes;
                            }

                            throw new LuaManagerException("Lua loader release redirect failed!" + filePath);
                        }
                        else
                        {
                            var fileNames = filePath.Split('/');
                            // Other paths need at least three segments, with the second-to-last
                            // naming the bundle: Game/ui/Login loads Login.lua from bundle ui.
                            if (fileNames.Length > 2)
                            {
                                var folderName = fileNames[fileNames.Length-2];
                                var fileName = fileNames[fileNames.Length-1];
                                return SingletonMono<AssetBundleManager>.instance.LoadRes<TextAsset>(folderName, fileName + ".lua").bytes;   
                            }

                            throw new LuaManagerException("Lua loader release redirect failed!" + filePath);
                        }   
                    }
                });
        }

        public void DoString(string lua)
        {
            if (luaEnv == null)
            {
                Debug.Log("luaEnv 未初始化！");
                return;
            }
            luaEnv.DoString(lua);
        }

        public void Tick()
        {
            if (luaEnv == null)
            {
                Debug.Log("luaEnv 未初始化！");
                return;
            }
            luaEnv.Tick();
        }

        public void Dispose()
        {
            if (luaEnv == null)
            {
                Debug.Log("luaEnv 未初始化！");
                return;
            }
            luaEnv.Dispose();
            // Cleared so a later Init builds a new environment.
            luaEnv = null;
        }

        public class LuaManagerException : Exception
        {
            public LuaManagerException(string message) : base(message)
            {
            }
        }
    }
}
