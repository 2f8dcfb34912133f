using UnityEngine;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

[XLua.LuaCallCSharp]
public class Brick : MonoBehaviour
{
    public FeaturePoint[] featurePoints;
    public BoundingBox boundingBox;
    public bool isFreeze;
    public int port = -1;
    public bool canChange;
    Coordinate coordinate;
    public bool inverse; 

    //中心点偏移量
    public  Vector3 offset;

    void Start()
    {
        Setlayer(transform);
    }

    public bool IsRotate90()
    {
        return IsRotate90(transform.eulerAngles.x) && IsRotate90(transform.eulerAngles.y) && IsRotate90(transform.eulerAngles.z);
    }
    private bool IsRotate90(float x)
    {
        return Mathf.Abs(x - Mathf.Round(x / 90) * 90) <= 0.01;
    }


    private Vector3 GetNearCenterFeaturePoint()
    {
        Vector3 nearPoint = Vector3.zero;
        float dis = 99999;
        foreach (var item in featurePoints)
        {
            var value = item.position.magnitude;
            if (value < dis)
            {
                dis = value;
                nearPoint = item.position;
            }
        }
        float x = (int)(nearPoint.x / Scene.unit) * Scene.unit;
        if (Mathf.Abs(nearPoint.x % Scene.unit) > Scene.unit / 2)
        {
            x += nearPoint.x * Scene.unit > 0 ? Scene.unit : -Scene.unit;
        }

        float y = (int)(nearPoint.y / Scene.unit) * Scene.unit;
        if (Mathf.Abs(nearPoint.y % Scene.unit) > Scene.unit / 2)
        {
            y += nearPoint.y * Scene.unit > 0 ? Scene.unit : -Scene.unit;
        }

        float z = (int)(nearPoint.z / Scene.unit) * Scene.unit;
        if (Mathf.Abs(nearPoint.z % Scene.unit) > Scene.unit / 2)
        {
            z += nearPoint.z * Scene.unit > 0 ? Scene.unit : -Scene.unit;
        }

        return nearPoint - new Vector3(x, y, z);
    }

    /// <summary>
    /// 完善模型位置从regin到brick(中心点到模型中心点)
    /// </summary>

    public void HandlePosition()
    {
        offset = GetNearCenterFeaturePoint();

        //值的相反的"-"
        Utils.ChangeCenter(transform, offset);
        for (int i = 0; i < boundingBox.vertexs.Length; i++)
        {
            boundingBox.vertexs[i] -= offset;
        }
        for (int i = 0; i < featurePoints.Length; i++)
        {
            featurePoints[i].position -= offset;
        }
    }

    public void ShowCoordinate()
    {
        Coordinate.Show(transform);
    }

    public void HideCoordinate()
    {
        Coordinate.Hide(transform);
    }

    private void Setlayer(Transform transform)
    {
        transform.gameObject.layer = 9;

        if (transform.childCount > 0)
        {
            foreach (Transform t in transform)
            {
                Setlayer(t);
            }
        }
    }


    public FeaturePoint[] Matching(FeaturePoint others)
    {
        List<FeaturePoint> list = new List<FeaturePoint>();
        var feature = FeaturePoint.Feature.PinHolder;
        var direction = others.direction;
        switch (others.feature)
        {
            case FeaturePoint.Feature.Pin:
                feature = FeaturePoint.Feature.PinHolder;
                break;
            case FeaturePoint.Feature.PinHolder:
                feature = FeaturePoint.Feature.Pin;
                break;
            case FeaturePoint.Feature.Axle:
                feature = FeaturePoint.Feature.AxleHolder;
                break;
            case FeaturePoint.Feature.AxleHolder:
                feature = FeaturePoint.Feature.Axle;
                break;
        }

        foreach (var item in featurePoints)
        {
            if (item.feature == feature && item.direction == direction)
                list.Add(item);
        }
        return list.ToArray();
    }
}
