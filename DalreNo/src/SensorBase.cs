using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 感应器的虚基类
/// </summary>
public abstract class SensorBase : MonoBehaviour
{
    public string sensorName;
    public int port;

    /// <summary>
    /// 获取数据,子类需实现
    /// </summary>
    /// <returns></returns>
    public abstract float GetData();

    /// <summary>
    /// 获取传感器的描述,子类需实现
    /// </summary>
    /// <returns></returns>
    public abstract string GetSensorName();

    /// <summary>
    /// 重置数据,子类需实现
    /// </summary>
    public abstract void ResetData();

    /// <summary>
    /// Static and keyed by Transform, so all sensors share one cache that lasts as long as the
    /// domain; entries are never removed here.
    /// </summary>
    public static Dictionary<Transform, Texture2D> textures = new Dictionary<Transform, Texture2D>();
    /// <summary>
    /// Filled together with textures by the light sensor, which reads material colour from it for
    /// any transform found in textures.
    /// </summary>
    public static Dictionary<Transform, MeshRenderer> meshRenders = new Dictionary<Transform, MeshRenderer>();
}
