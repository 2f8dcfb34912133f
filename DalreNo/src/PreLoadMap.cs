/*
 * Loads each bundle named in preLoadName through AssetBundleManager, creates the mapName prefab
 * under this object's parent at the local origin, then unloads those bundles and destroys this
 * loader. The static loadedABs list is shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreLoadMap : MonoBehaviour
{
    public string[] preLoadName;
    public string mapName;
    static List<string> loadedABs = new List<string>();
    // Use this for initialization
    public GameObject LoadMap(AssetBundle ab, string pwd)
    {
        foreach (var v in preLoadName)
        {
            if (!loadedABs.Contains(v))
            {
                // Only bundles that loaded successfully are recorded, so UnLoadAB never unloads a
                // bundle whose load failed.
                if (DalreNo.SingletonMono<DalreNo.AssetBundleManager>.instance.LoadAB(v))
                {
                    loadedABs.Add(v);
                }
            }
        }
        GameObject go = Instantiate(ab.LoadAsset<GameObject>(mapName));
        go.transform.parent = transform.parent;
        go.transform.localPosition = Vector3.zero;
        UnLoadAB();
        Destroy(gameObject);
        return go;
    }

    public void UnLoadAB()
    {
        foreach (var v in loadedABs)
        {
            DalreNo.SingletonMono<DalreNo.AssetBundleManager>.instance.UnloadAssetBundle(v);
        }
        loadedABs.Clear();
    }
}
