/*
 * Loads encrypted asset bundles on demand and hands out assets from them, cloning prefabs. Init
 * reads the manifest from the main bundle in a folder. LoadAB then reads a bundle file, finds its
 * key by the file's MD5 in the local resource info, decrypts it into memory and recursively loads
 * the bundles the manifest lists for it. Loaded bundles are cached in one dictionary by name:
 * every LoadRes and LoadResAsync overload reads from it, and UnloadAssetBundle and Clear remove
 * from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

namespace DalreNo
{
    public class AssetBundleManager : SingletonMono<AssetBundleManager>
    {
        /// <summary>
        /// Bundles loaded so far, keyed by the name passed to LoadAB; a name is present only after
        /// a successful load.
        /// </summary>
        private Dictionary<string, AssetBundle> dict = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// Folder prefix for bundle files, kept ending in a separator so bundle names are simply
        /// appended.
        /// </summary>
        private string path;
        private AssetBundle mainAB;
        private AssetBundleManifest mainABManifest;

        /// <summary>
        /// Defaults the folder to StreamingAssets, so LoadAB works without Init, though
        /// dependencies are then not followed.
        /// </summary>
        private void Awake()
        {
            path = Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// Needed before any load that relies on dependencies, since LoadAB reads them from this
        /// manifest. Calling it again without Clear throws. A path such as "D:/bundles" becomes
        /// "D:/bundles/" before the main bundle name is appended.
        /// </summary>
        public void Init(string path, string mainABName)
        {
            if (mainAB != null)
            {
                throw new AssetBundleManagerException("已经加载了总包，不需要再Init()了，如需更换总包，先调用Clear()");
            }
            else
            {
                this.path = path;
                if (!this.path.EndsWith("/") && !this.path.EndsWith("\\"))
                {
                    this.path += "/";
                }
                mainAB = AssetBundle.LoadFromFile(this.path + mainABName);
                mainABManifest = mainAB.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            }
        }

        public bool LoadAB(string abName)
        {
            if (!dict.ContainsKey(abName))
            {
                string password = null;
                try
                {
                    // The key comes from the resource info entry matching this file and is null
                    // when no entry matches.
                    password = GetABPassword(path + abName);
                    byte[] bs = EncryptAndDecode.GetDecryptionBytes(File.ReadAllBytes(path + abName), password);      
                    AssetBundle ab = AssetBundle.LoadFromMemory(bs);
                    if (ab != null)
                    {
                        // Added before the dependencies are walked, so a dependency cycle that
                        // leads back here finds the bundle cached and the recursion ends.
                        dict.Add(abName, ab);
                        // The bundles its assets reference, as the main bundle's manifest lists them.
                        if (mainABManifest != null)
                        {
                            foreach (string dependency in mainABManifest.GetAllDependencies(abName))
                            {
                                // A dependency that fails to load does not change this bundle's
                                // true result.
                                LoadAB(dependency);
                            }
                        }
                        return true;
                    }
                }
                catch
                {
                }
                // Any exception from hashing, reading, decrypting or loading ends here as false,
                // as does a null bundle, with nothing cached.
                return false;
            }
            return true;
        }

        /// <summary>
        /// An entry matches only when both its url's file name without extension and its MD5 equal
        /// those of the file on disk, so a file whose bytes differ from its entry gets no key.
        /// </summary>
        private string GetABPassword(string abFile)
        {
            string md5 = Utils.GetMD5HashFromFile(abFile);
            string fileName = Path.GetFileNameWithoutExtension(abFile);
            var localResInfo = Launch.GetLocalResInfo();

            if (localResInfo != null)
            {
                foreach (Launch.ResourceVersionJson.Patch item in localResInfo.patchs)
                {
                    if (Path.GetFileNameWithoutExtension(item.url) == fileName && item.md5 == md5)
                    {
                        return item.res_id;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only GameObjects are cloned: a prefab comes back as a new scene instance, and other
        /// assets come back as the shared asset. Returns null if the bundle cannot load or has no
        /// such asset.
        /// </summary>
        public UnityEngine.Object LoadRes(string abName, string resName)
        {
            if (!LoadAB(abName))
            {
                return null;
            }

            UnityEngine.Object re = dict[abName].LoadAsset(resName);
            if (re is GameObject)
                return GameObject.Instantiate(re);
            else
                return re;
        }

        /// <summary>
        /// Same as above, but the asset lookup is also filtered by type.
        /// </summary>
        public UnityEngine.Object LoadRes(string abName, string resName, System.Type type)
        {
            if (!LoadAB(abName))
            {
                return null;
            }

            UnityEngine.Object re = dict[abName].LoadAsset(resName, type);
            if (re is GameObject)
                return GameObject.Instantiate(re);
            else
                return re;
        }

        public T LoadRes<T>(string abName, string resName) where T : UnityEngine.Object
        {
            if (!LoadAB(abName))
            {
                return null;
            }

            T re = dict[abName].LoadAsset<T>(resName);
            if (re is GameObject)
                return GameObject.Instantiate(re);
            else
                return re;
        }

        public void LoadResAsync(string abName, string resName, UnityAction<UnityEngine.Object> callback)
        {
            StartCoroutine(DoLoadResAsync(abName, resName, callback));
        }

        /// <summary>
        /// If the bundle fails to load, the coroutine ends and callback is never invoked; a missing
        /// asset reaches callback as null.
        /// </summary>
        IEnumerator DoLoadResAsync(string abName, string resName, UnityAction<UnityEngine.Object> callback)
        {
            if (!LoadAB(abName))
                yield break;

            AssetBundleRequest abr = dict[abName].LoadAssetAsync(resName);
            yield return abr;
            if (abr.asset is GameObject)
                callback.Invoke(GameObject.Instantiate(abr.asset));
            else
                callback.Invoke(abr.asset);
        }

        public void LoadResAsync(string abName, string resName,System.Type type, UnityAction<UnityEngine.Object> callback)
        {
            StartCoroutine(DoLoadResAsync(abName, resName,type, callback));
        }

        IEnumerator DoLoadResAsync(string abName, string resName, System.Type type, UnityAction<UnityEngine.Object> callback)
        {
            if (!LoadAB(abName))
                yield break;

            AssetBundleRequest abr = dict[abName].LoadAssetAsync(resName,type);
            yield return abr;
            if (abr.asset is GameObject)
                callback.Invoke(GameObject.Instantiate(abr.asset));
            else
                callback.Invoke(abr.asset);
        }

        public void LoadResAsync<T>(string abName, string resName, UnityAction<T> callback) where T : UnityEngine.Object
        {
            StartCoroutine(DoLoadResAsync<T>(abName, resName, callback));
        }

        IEnumerator DoLoadResAsync<T>(string abName, string resName, UnityAction<T> callback) where T : UnityEngine.Object
        {
            if (!LoadAB(abName))
                yield break;

            AssetBundleRequest abr = dict[abName].LoadAssetAsync<T>(resName);
            yield return abr;
            if (abr.asset is GameObject)
                callback.Invoke(GameObject.Instantiate(abr.asset) as T);
            else
                callback.Invoke(abr.asset as T);
        }

        /// <summary>
        /// Unload(false) keeps assets already taken from the bundle alive, and the bundles it
        /// depends on stay loaded.
        /// </summary>
        public void UnloadAssetBundle(string abName)
        {
            if (dict.ContainsKey(abName))
            {
                dict[abName].Unload(false);
                dict.Remove(abName);
            }
        }

        /// <summary>
        /// Unloads every loaded bundle, the main one included, and resets the manifest so Init may
        /// be called again.
        /// </summary>
        public void Clear()
        {
            AssetBundle.UnloadAllAssetBundles(false);
            dict.Clear();
            mainAB = null;
            mainABManifest = null;
        }

        public class AssetBundleManagerException : Exception
        {
            public AssetBundleManagerException(string message) : base(message)
            {
            }
        }
    }
}
