using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace DalreNo
{
    // 管理游戏逻辑
    public class Director : SingletonMono<Director>
    {
        public static bool Debuging
        {
            get
            {
                return false;
            }
        }

        private bool _initialized;
        public bool Initialized { get { return _initialized; } }
        /// <summary>
        /// Callbacks run every frame in list order; Lua can add entries here through the
        /// UnityAction bridge type.
        /// </summary>
        public List<UnityAction> onUpdate = new List<UnityAction>(); // Update生命周期函数

        /// <summary>
        /// LuaManager must be initialised before the require, otherwise DoString only logs and
        /// returns and Main never runs.
        /// </summary>
        public void Init()
        {
            SingletonObject<LuaManager>.instance.Init();                        // 初始化 luaEnv
            SingletonObject<LuaManager>.instance.DoString("require('Scripts/Lua/Main')");    // 启动lua入口
            _initialized = true;

            Resources.Load("", typeof(GameObject));
        }

        void Update()
        {
            // Each callback has its own try, over a copy of the list, so one that throws or adds
            // or removes an entry does not skip the later ones; the error is logged only when
            // Debuging is true.
            foreach (var item in onUpdate.ToArray())
            {
                try
                {
                    item?.Invoke();
                }
                catch (System.Exception e)
                {
                    if (Debuging)
                        Debug.Log(e.ToString());
                }
            }
        }

        public void LoadScene(string sceneName, UnityAction action = null)
        {
            StartCoroutine(DoLoadScene(sceneName, action));
        }

        IEnumerator DoLoadScene(string sceneName, UnityAction action)
        {
            AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);
            // Waits until the scene finishes loading before calling the action, so the action can
            // rely on the new scene's objects.
            while (!ao.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            action?.Invoke();
        }

        public GameObject LoadResourcesPrefab(string prefab)
        {
            return (GameObject)GameObject.Instantiate(Resources.Load(prefab));
        }

    }
}
