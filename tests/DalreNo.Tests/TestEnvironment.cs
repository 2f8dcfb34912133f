using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DalreNo;
using DalreNoServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalreNo.Tests
{
    /// <summary>
    /// One scratch StreamingAssets and persistentDataPath for the whole run, and one update server, set
    /// before any game type reads them.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string StreamingAssets;
        public static readonly UpdateServer Server;

        static TestEnvironment()
        {
            string root = Path.Combine(Path.GetTempPath(), "dalreno-tests-" + Guid.NewGuid().ToString("N"));
            StreamingAssets = Path.Combine(root, "StreamingAssets");
            CopyDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"), StreamingAssets);
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS", StreamingAssets);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", Path.Combine(root, "persistent"));

            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "DalreNo")))
            {
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            }
            int port = 20000 + new System.Random().Next(20000);
            Server = new UpdateServer(port, Path.Combine(repo, "DalreNo", "Lua"));
            Server.Start();
            Environment.SetEnvironmentVariable("DALRENO_SERVER", Server.BaseUrl);
        }

        static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// A fresh Launch scene as a first start finds it: no installed patches, no running Lua.
        /// </summary>
        public static Launch FreshStart(string language)
        {
            Host.Reset();
            foreach (string file in Directory.GetFiles(StreamingAssets, "ab*"))
            {
                File.Delete(file);
            }
            PlayerPrefs.DeleteAll();
            if (language != null)
            {
                PlayerPrefs.SetString("defaultLanguage", language);
            }
            SingletonObject<LuaManager>.instance.LuaEnvInstance = null;
            return Player.Program.BuildLaunchScene();
        }

        /// <summary>
        /// Lua running from the installed patches, as the start leaves it; a scene of the test's own
        /// comes next (the start's objects are gone).
        /// </summary>
        public static void StartLua()
        {
            if (SingletonObject<LuaManager>.instance.LuaEnvInstance == null || !File.Exists(Path.Combine(StreamingAssets, "ab00")))
            {
                FreshStart("en");
                UIPanel login = Find<UIPanel>("LoginPanel");
                Assert.True(Host.RunUntil(() => login.alpha == 1));
            }
            Host.Reset();
        }

        // Sets a serialized field (declared on the type or a base), as the scene asset would.
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(field);
        }

        public static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        // The program sets both motors, the car moves a step each frame to the target.
        public static void Drive(CarHJ car, float x, float z, int speed = 30)
        {
            car.SetMotor(1, speed);
            car.SetMotor(2, speed);
            Vector3 target = new Vector3(x, car.transform.position.y, z);
            while (car.transform.position != target)
            {
                car.transform.position = Vector3.MoveTowards(car.transform.position, target, 0.2f);
                Host.RunFrame();
            }
            Host.RunFrame();
        }

        public static GameObject Child(GameObject parent, string name, Vector3 local)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent == null ? null : parent.transform, false);
            go.transform.localPosition = local;
            return go;
        }

        // A trigger volume with its relay, as the sign prefabs hold them (the ground marking renders).
        public static T Zone<T>(Component sign, Vector3 local, Vector3 size) where T : CollisionEvent
        {
            GameObject go = Child(sign.gameObject, typeof(T).Name, local);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            go.AddComponent<MeshRenderer>();
            return go.AddComponent<T>();
        }

        // The lizard light's prefab, which a "map-xx" ground brings beside the RCU.
        public static void LizardLightPrefab()
        {
            GameObject xiyi = new GameObject("xiyi");
            xiyi.SetActive(false);
            xiyi.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            xiyi.AddComponent<XiYi>();
            Host.SetResource("Prefab/Ground/sign/xiyi/xiyi", xiyi);
            xiyi.SetActive(true);
        }

        // The TaskList panel with the TaskItem prefab its rows are made from.
        public static TaskList BuildTaskList()
        {
            GameObject item = new GameObject("TaskItem");
            item.SetActive(false);
            TaskListItem row = item.AddComponent<TaskListItem>();
            Set(row, "idLab", Child(item, "id", Vector3.zero).AddComponent<UILabel>());
            Set(row, "nameLab", Child(item, "name", Vector3.zero).AddComponent<UILabel>());
            Set(row, "itemSp", item.AddComponent<UISprite>());
            Set(row, "statusSp", Child(item, "status", Vector3.zero).AddComponent<UISprite>());
            Host.SetResource("Prefab/TaskItem", item);
            item.SetActive(true);
            TaskList list = new GameObject("TaskList").AddComponent<TaskList>();
            foreach (string f in new[] { "bg", "switchBtn", "bar" })
            {
                Set(list, f, Child(list.gameObject, f, Vector3.zero).AddComponent<UISprite>());
            }
            Set(list, "title", Child(list.gameObject, "title", Vector3.zero).AddComponent<UILabel>());
            Set(list, "uiCamera", new GameObject("UICamera").AddComponent<Camera>());
            return list;
        }

        // The task list's row statuses, in order.
        public static string TaskRows(TaskList list)
        {
            return string.Join(",", list.GetComponentsInChildren<TaskListItem>().Select(r => ((UISprite)Get(r, "statusSp")).spriteName));
        }

        // The status code a controller's station (Lua task) last set in the Lua table Codes, by task id.
        public static string TaskCode(int id)
        {
            string code;
            SingletonObject<LuaManager>.instance.Global.Get<XLua.LuaTable>("Codes").Get(id, out code);
            return code;
        }

        public static T Find<T>(string name) where T : Component
        {
            return Resources.FindObjectsOfTypeAll<T>().First(c => c.name == name);
        }
    }
}
