// Stand-in for Unity's engine (an engine is not rebuilt): AssetBundle as the stand-in's own container of named assets, with its requests and manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private const string Magic = "UnityStandInBundle1";
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        private static readonly string[] TextExtensions = { ".lua", ".txt", ".json", ".xml", ".bytes", ".csv" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tga" };

        private readonly List<KeyValuePair<string, byte[]>> entries;
        private readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

        private AssetBundle(List<KeyValuePair<string, byte[]>> entries)
        {
            this.entries = entries;
        }

        // Host side: writes assets (name to bytes) in the container format LoadFromFile/LoadFromMemory read.
        public static byte[] Pack(IDictionary<string, byte[]> assets)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter w = new BinaryWriter(ms, new UTF8Encoding(false)))
                {
                    w.Write(Magic);
                    w.Write(assets.Count);
                    foreach (KeyValuePair<string, byte[]> asset in assets)
                    {
                        w.Write(asset.Key);
                        w.Write(asset.Value.Length);
                        w.Write(asset.Value);
                    }
                }
                return ms.ToArray();
            }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle bundle = LoadFromMemory(File.ReadAllBytes(path));
            if (bundle != null)
            {
                bundle.name = Path.GetFileName(path);
            }
            return bundle;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            List<KeyValuePair<string, byte[]>> entries = new List<KeyValuePair<string, byte[]>>();
            try
            {
                using (BinaryReader r = new BinaryReader(new MemoryStream(binary), new UTF8Encoding(false)))
                {
                    // A real Unity bundle file fails this check or reads short and gives null;
                    // only data written by Pack loads.
                    if (r.ReadString() != Magic)
                    {
                        return null;
                    }
                    int count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        string entryName = r.ReadString();
                        int length = r.ReadInt32();
                        byte[] data = r.ReadBytes(length);
                        if (data.Length != length)
                        {
                            return null;
                        }
                        entries.Add(new KeyValuePair<string, byte[]>(entryName, data));
                    }
                }
            }
            catch (Exception e)
            {
                if (e is IOException || e is ArgumentException || e is FormatException || e is NullReferenceException)
                {
                    return null;
                }
                throw;
            }
            // Loading the same data again gives a second bundle here, while Unity refuses a bundle
            // that is already loaded and returns null.
            AssetBundle bundle = new AssetBundle(entries);
            lock (loaded)
            {
                loaded.Add(bundle);
            }
            return bundle;
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            AssetBundle[] all;
            lock (loaded)
            {
                all = loaded.ToArray();
            }
            foreach (AssetBundle bundle in all)
            {
                bundle.Unload(unloadAllObjects);
            }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in made.Values)
                {
                    if (asset != null)
                    {
                        DestroyImmediate(asset);
                    }
                }
            }
            made.Clear();
            lock (loaded)
            {
                loaded.Remove(this);
            }
            destroyed = true;
        }

        public string[] GetAllAssetNames()
        {
            return entries.ConvertAll(e => e.Key.ToLowerInvariant()).ToArray();
        }

        public bool Contains(string assetName)
        {
            return Find(assetName) >= 0;
        }

        // Entry "background.png" answers "background"; "Main.lua.txt" answers "Main.lua"; case does not matter.
        private int Find(string assetName)
        {
            for (int i = 0; i < entries.Count; i++)
            {
                string entry = entries[i].Key;
                string withoutLast = Path.GetFileName(entry).Contains(".") ? entry.Substring(0, entry.LastIndexOf('.')) : entry;
                if (string.Equals(entry, assetName, StringComparison.OrdinalIgnoreCase) || string.Equals(withoutLast, assetName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            int index = Find(name);
            if (index < 0)
            {
                return null;
            }
            string entryName = entries[index].Key;
            string key = entryName + "|" + type.FullName;
            Object asset;
            if (made.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            asset = Make(entryName, entries[index].Value, type);
            if (asset != null && !type.IsInstanceOfType(asset))
            {
                asset = null;
            }
            made[key] = asset;
            return asset;
        }

        private static Object Make(string entryName, byte[] data, Type type)
        {
            string ext = Path.GetExtension(entryName).ToLowerInvariant();
            string assetName = Path.GetFileName(entryName).Contains(".") ? entryName.Substring(0, entryName.LastIndexOf('.')) : entryName;
            bool textLike = Array.IndexOf(TextExtensions, ext) >= 0;
            bool imageLike = Array.IndexOf(ImageExtensions, ext) >= 0;
            if (type == typeof(AssetBundleManifest) || (type == typeof(Object) && entryName == "AssetBundleManifest"))
            {
                return new AssetBundleManifest(Encoding.UTF8.GetString(data)) { name = "AssetBundleManifest" };
            }
            if (type == typeof(TextAsset) || (type == typeof(Object) && textLike))
            {
                return new TextAsset(data) { name = assetName };
            }
            if (type == typeof(Texture2D) || type == typeof(Texture) || (type == typeof(Object) && imageLike))
            {
                Texture2D tex = new Texture2D(0, 0);
                tex.LoadImage(data);
                tex.name = assetName;
                return tex;
            }
            return Resources.Placeholder(assetName, type);
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return new AssetBundleRequest(LoadAsset(name));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest(LoadAsset<T>(name));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest(LoadAsset(name, type));
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object loadedAsset;

        internal AssetBundleRequest(Object asset)
        {
            loadedAsset = asset;
            // The load already happened in the constructor call, so the request is done when
            // returned, where Unity finishes it on a later frame.
            MarkDone();
        }

        public Object asset
        {
            get { return loadedAsset; }
        }

        public Object[] allAssets
        {
            get { return loadedAsset != null ? new[] { loadedAsset } : new Object[0]; }
        }
    }

    // Made from a bundle entry named "AssetBundleManifest": one line per bundle, "name" or "name: dep1, dep2".
    public class AssetBundleManifest : Object
    {
        private readonly Dictionary<string, string[]> bundles = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                string bundle = colon >= 0 ? line.Substring(0, colon).Trim() : line;
                string[] deps = colon >= 0 ? Array.ConvertAll(line.Substring(colon + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), d => d.Trim()) : new string[0];
                bundles[bundle] = deps;
            }
        }

        public string[] GetAllAssetBundles()
        {
            return new List<string>(bundles.Keys).ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            string[] deps;
            return bundles.TryGetValue(assetBundleName, out deps) ? (string[])deps.Clone() : new string[0];
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Queue<string> todo = new Queue<string>(GetDirectDependencies(assetBundleName));
            while (todo.Count > 0)
            {
                string dep = todo.Dequeue();
                if (!all.Contains(dep))
                {
                    all.Add(dep);
                    foreach (string next in GetDirectDependencies(dep))
                    {
                        todo.Enqueue(next);
                    }
                }
            }
            return all.ToArray();
        }
    }
}
