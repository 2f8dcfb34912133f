/*
 * Pairs each original brick model with its low-poly asset-bundle version so the low model's scale,
 * rotation and centre offset can be adjusted by hand and saved. Start loads brick data from
 * json.json and the saved adjustments from lowFix.txt, then lists the model files in the original
 * resources folder. Next and Forward move index through that list and call Load, which rebuilds
 * both objects for the current name. Save records the low model's current adjustments and rewrites
 * the whole adjustment file. The file list, brick data and adjustments are shared state, all keyed
 * by file name without extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalreNo;
using UnityEngine;

public class HandleLowFBX : MonoBehaviour
{
    private Dictionary<string, BrickDataItem> bricks = new Dictionary<string, BrickDataItem>();
    private string jsonPath = Environment.CurrentDirectory + "\\Assets\\Art\\Model\\2108low\\2108new\\lowFix.txt";
    public int index;
    private string oriPath = Environment.CurrentDirectory + "\\Assets\\Resources\\2108";
    private string lowFbxPath = "F:\\UnityProject\\DalreNo_new\\Assets\\Art\\Model\\2108low";
    private string lowPrefbsPath = "\\Assets\\Art\\Model\\2108low\\2108new";
    private List<String> fbxs = new List<String>();
    private Dictionary<string, LowFbxH> lowInfos = new Dictionary<string, LowFbxH>();
    private GameObject currentLow;
    private GameObject currentOri;
    private Vector3 offset;

    private int num = 0;

    private void Start()
    {
        // Brick data is loaded first because it sets Scene.unit, which BrickDataItem.Init and the
        // grid snapping in GetNearCenterFeaturePoint rely on.
        InitBrickData();
        InitLowFixData();
        foreach (string file in Directory.GetFiles(oriPath))
        {
            // Only files ending in fbx, FBX or prefab are listed; .meta files and other extensions
            // are skipped.
            if (file.EndsWith("fbx") || file.EndsWith("FBX") || file.EndsWith("prefab"))
            {
                fbxs.Add(file);
            }
        }

        Debug.Log(fbxs.Count);
        Debug.Log(oriPath);
    }

    private void InitBrickData()
    {
        BrickJsonData brickJsonData =
            JsonUtility.FromJson<BrickJsonData>(File.ReadAllText(Application.streamingAssetsPath + "/json.json"));
        // The global unit is set before the loop below, because each Init call reads it.
        Scene.unit = brickJsonData.notes.scale;
        Scene.series = brickJsonData.notes.series;
        Scene.rcu = brickJsonData.notes.rcu;
        for (int i = 0; i < brickJsonData.bricks.Length; i++)
        {
            Brick_Json b = brickJsonData.bricks[i];
            BrickDataItem info = new BrickDataItem();
            info.Init(b.name, b.featurePoints, b.boundingBoxSize, b.scale);
            // A duplicate brick name makes Dictionary.Add throw and stops loading.
            bricks.Add(brickJsonData.bricks[i].name, info);
        }
    }

    private void InitLowFixData()
    {
        string str = File.ReadAllText(jsonPath);
        // An empty file leaves no saved adjustments; duplicate names in it throw on Add.
        if (!String.IsNullOrEmpty(str))
        {
            LowJson json = JsonUtility.FromJson<LowJson>(str);
            foreach (LowFbxH lowFbxH in json.lowFbxH)
            {
                lowInfos.Add(lowFbxH.name, lowFbxH);
            }
        }
    }

    /// <summary>
    /// Advances index and loads; when a model cannot be loaded it keeps stepping forward, and stops
    /// at the last entry.
    /// </summary>
    public void Next()
    {
        if (index < fbxs.Count - 1)
        {
            index++;
            if (!Load())
            {
                Next();
            }
        }
    }

    /// <summary>
    /// Same as Next but stepping backward, and stops at index 0.
    /// </summary>
    public void Forward()
    {
        if (index > 0)
        {
            index--;
            if (!Load())
            {
                Forward();
            }
        }
    }

    /// <summary>
    /// Returns true only when the low-poly model was found in the bundle; the original model is
    /// built only in that case.
    /// </summary>
    private bool Load()
    {
        offset = Vector3.zero;
        if (currentLow)
        {
            Destroy(currentLow);
            currentLow = null;
        }

        if (currentOri)
        {
            Destroy(currentOri);
            currentOri = null;
        }

        string name = Path.GetFileNameWithoutExtension(fbxs[index]);

        // The bundle asset is looked up by the same name as the resource file.
        currentLow = AssetBundleManager.instance.LoadRes<GameObject>("ab16", name);
        if (currentLow != null)
        {
            if (lowInfos.ContainsKey(name))
            {
                LowFbxH lowFbxH = lowInfos[name];
                // Saved scale and rotation go on the loaded model itself, which then becomes the
                // child of a new wrapper; Save reads them back from GetChild(0).
                currentLow.transform.localScale = lowFbxH.scale;
                currentLow.transform.localEulerAngles = lowFbxH.eur;
            }
            GameObject g = new GameObject();
            currentLow.transform.parent = g.transform;
            // From here currentLow refers to the wrapper, so later placement and naming apply to
            // it and not to the model.
            currentLow = g;
            Utils.ToCenter(currentLow.transform);

            currentLow.name = name;

            currentLow.transform.localScale = Vector3.one * bricks[name].Scale;
            if (lowInfos.ContainsKey(name) && lowInfos[name].centor != Vector3.zero)
            {
                // Moving the wrapper by the negated saved offset puts the chosen feature point on
                // the unit grid.
                currentLow.transform.localPosition = -lowInfos[name].centor;
            }
            else
            {
                currentLow.transform.localPosition = Vector3.zero;
                Debug.Log("无中点");
            }

            currentLow.transform.localScale = Vector3.one;
            currentLow.transform.localEulerAngles = Vector3.zero;
            currentOri = Instantiate(Resources.Load("2108/" + name)) as GameObject;
            Utils.ToCenter(currentOri.transform);
            // If the centred original ends up under a parent named "A", that parent is treated as
            // the object so it is reset and destroyed as a whole.
            if (currentOri.transform.parent != null && currentOri.transform.parent.name == "A")
            {
                currentOri = currentOri.transform.parent.gameObject;
            }

            currentOri.name = name + "-Ori";

            currentOri.transform.localScale = Vector3.one;
            currentOri.transform.localEulerAngles = Vector3.zero;
            currentOri.transform.localPosition = Vector3.zero;
            if (bricks.ContainsKey(name))
            {
                // The original is built at the origin with no rotation, for comparison with the
                // low model.
                bricks[name].Create(currentOri, Vector3.zero, Vector3.zero, false);
            }
        }


        return currentLow != null;
    }

    /// <summary>
    /// Finds the feature point nearest the brick's local origin, snaps it to the Scene.unit grid
    /// and returns the remainder. With unit 0.254 and x = 0.6, the snapped value is 0.508 and 0.092
    /// is returned. With no feature points the result is zero.
    /// </summary>
    private Vector3 GetNearCenterFeaturePoint()
    {
        FeaturePoint_Json[] fps = bricks[currentLow.name].fps;
        FeaturePoint[] fps1 = new FeaturePoint[fps.Length];
        for (int i = 0; i < fps1.Length; i++)
        {
            fps1[i] = fps[i].ToFeaturePoint();
        }

        Vector3 res = Vector3.zero;
        // Feature points are assumed to lie within 99999 of the origin, so the first one always
        // replaces this starting distance.
        float distance = 99999;
        foreach (FeaturePoint featurePoint in fps1)
        {
            float mag = featurePoint.position.magnitude;
            if (mag < distance)
            {
                distance = mag;
                res = featurePoint.position;
            }
        }

        // Rounds to the nearest multiple of Scene.unit; with unit 0.254, x = 0.6 gives 2 * 0.254 =
        // 0.508.
        float x = (int)(res.x / Scene.unit) * Scene.unit;
        if (Mathf.Abs(res.x % Scene.unit) > Scene.unit / 2)
        {
            x += Scene.unit * res.x > 0 ? Scene.unit : -Scene.unit;
        }
        float y = (int)(res.y / Scene.unit) * Scene.unit;
        if (Mathf.Abs(res.y % Scene.unit) > Scene.unit / 2)
        {
            y += Scene.unit * res.y > 0 ? Scene.unit : -Scene.unit;
        }
        float z = (int)(res.z / Scene.unit) * Scene.unit;
        if (Mathf.Abs(res.z % Scene.unit) > Scene.unit / 2)
        {
            z += Scene.unit * res.z > 0 ? Scene.unit : -Scene.unit;
        }

        Vector3 v = new Vector3(x,y,z);

        return res - v;
    }

    public void ToCentor()
    {
        if (currentLow != null)
        {
            Utils.ToCenter(currentLow.transform);
        }
    }

    /// <summary>
    /// Updates or creates the entry for the current model from the wrapper's child transform and
    /// the snapped offset, then writes every entry as indented JSON. Without a current model, only
    /// the existing entries are rewritten.
    /// </summary>
    public void Save()
    {
        LowFbxH lowFbxH = null;
        if (currentLow)
        {
            if (lowInfos.ContainsKey(currentLow.name))
            {
                lowFbxH = lowInfos[currentLow.name];
            }
            else
            {
                lowFbxH = new LowFbxH();
                lowInfos.Add(currentLow.name, lowFbxH);
            }

            lowFbxH.name = currentLow.name;


            lowFbxH.scale = currentLow.transform.GetChild(0).localScale;

            lowFbxH.eur = currentLow.transform.GetChild(0).localEulerAngles;
            lowFbxH.centor = GetNearCenterFeaturePoint();
        }

        string json = JsonUtility.ToJson(new LowJson()
        {
            lowFbxH = lowInfos.Values.ToList()
        }, true);

        // The file is rewritten in full, so entries for models not loaded this session are kept
        // only because they were read in at Start.
        File.WriteAllText(jsonPath, json);
    }
}

/// <summary>
/// One saved adjustment per model name; Serializable lets JsonUtility write its public fields
/// inside LowJson.
/// </summary>
[Serializable]
class LowFbxH
{
    public String name;
    public Vector3 scale;

    public Vector3 eur;

    //父物体应降低的坐标
    public Vector3 centor;
}
