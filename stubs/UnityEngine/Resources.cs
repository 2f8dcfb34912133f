// Stand-in for Unity's engine (an engine is not rebuilt): Resources.Load (assets the host hands in, else blank placeholders) and TextAsset.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        // Host side: an asset read from a bundle or file keeps its bytes as they are.
        public TextAsset(byte[] bytes)
        {
            data = bytes ?? new byte[0];
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes
        {
            get { return (byte[])data.Clone(); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        internal static void Set(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go == null && asset is Component)
            {
                go = ((Component)asset).gameObject;
            }
            if (go != null)
            {
                // Handed-in prefabs leave the scene: they are assets that Instantiate copies.
                go.transform.root.gameObject.isAsset = true;
            }
            assets[path] = asset;
        }

        internal static void Clear()
        {
            assets.Clear();
            placeholders.Clear();
        }

        internal static Object Lookup(string path)
        {
            Object found;
            return assets.TryGetValue(path, out found) && found != null ? found : null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Lookup(path);
            if (asset != null)
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
                GameObject go = asset as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return go.GetComponent(systemTypeInstance);
                }
            }
            // A path with no handed-in asset, or one whose type fits neither way, gives a blank
            // placeholder here, one per path and type and reused, unlike Unity, which returns
            // null.
            string key = path + "|" + systemTypeInstance.FullName;
            Object placeholder;
            if (!placeholders.TryGetValue(key, out placeholder) || placeholder == null)
            {
                int slash = path.LastIndexOf('/');
                placeholder = Placeholder(slash >= 0 ? path.Substring(slash + 1) : path, systemTypeInstance);
                placeholders[key] = placeholder;
            }
            return placeholder;
        }

        // A blank asset of the asked type: an empty GameObject for Object/GameObject/components, else an empty instance.
        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && type != typeof(Component))
                {
                    return go.AddComponent(type);
                }
                return type == typeof(Transform) ? (Object)go.transform : go;
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(0, 0) { name = name };
            }
            if (type == typeof(TextAsset))
            {
                return new TextAsset("") { name = name };
            }
            if (type.IsAbstract)
            {
                return null;
            }
            Object instance = (Object)Activator.CreateInstance(type, true);
            instance.name = name;
            return instance;
        }

        // Every loaded GameObject and component, active or not, in the scene or held as an asset.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Object.Collect(type, Engine.AllObjects(), false);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is done at once and nothing is unloaded, while Unity finishes it on a
            // later frame after freeing unused assets.
            AsyncOperation op = new AsyncOperation();
            op.MarkDone();
            return op;
        }
    }
}
