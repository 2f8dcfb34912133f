/*
 * Keeps a field object's eight box corners in local coordinates and turns them into world
 * positions using the owner's current rotation and position, with no scale applied.
 * InitFieldObjBounds creates the instance with eight-slot output arrays and copies the owner's
 * local scale into its oriScale. It does not set vertexs, so eight corners must be filled in
 * before GetRealtimeVertexs, GetRealtimeRect or CalMargin is called. CalMargin reads the first
 * four corners, flattened onto the world XZ plane.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 积木的包围盒数据
/// </summary>
[Serializable]
public class FieldObjBounds
{
    /// <summary>
    /// 包围盒的顶点数据   局部坐标系下
     //     1——————2
     //    /|       /|
     //   5——————4  |
     //   | 0——————3
     //   |/      |/
     //   6——————7
     /// </summary>
    public Vector3[] vertexs;

    public FieldObject fieldobj;
    
    public float minMargin; //表面与内切球半径距离
    
    public float maxMargin; //8个顶点与外接球半径距离
    
    /// <summary>
    /// 实时的包围盒 8个点的坐标
    /// </summary>
    public Vector3[] realtimeVertexs;
    public Vector2[] worldToScreenPoint;
    public List<Vector2> convexHull;//凸包
    
    public static FieldObjBounds InitFieldObjBounds(FieldObject parent)
    {
        var fieldObjBounds = new FieldObjBounds();
        fieldObjBounds.fieldobj = parent;
        fieldObjBounds.realtimeVertexs = new Vector3[8];
        fieldObjBounds.worldToScreenPoint = new Vector2[8];
        fieldObjBounds.convexHull=new List<Vector2>();
        fieldObjBounds.fieldobj.oriScale = parent.transform.localScale;
        return fieldObjBounds;
    }
    /// <summary>
    /// Corners 0 and 6 are transformed first and compared exactly with the cached values, and all
    /// eight are recomputed only when either differs. The same array instance is returned each
    /// time, and its contents stay unchanged while the owner neither moves nor turns.
    /// </summary>
    public Vector3[] GetRealtimeVertexs()
    {
        //通过父对象实时计算的包围盒顶点
        var rotation = fieldobj.transform.rotation;
        var fieldObjPosition = fieldobj.transform.position;
        var first = rotation* vertexs[0] + fieldObjPosition;
        var lastValue = rotation* vertexs[6] + fieldObjPosition; //7
        if (!first.Equals(realtimeVertexs[0]) || !lastValue.Equals(realtimeVertexs[6]))
        {
            realtimeVertexs[0] = first;
            for (var i = 1; i < vertexs.Length; i++)
            {
                if (i == 6)
                {
                    realtimeVertexs[i] = lastValue;//7
                }
                else
                {
                    realtimeVertexs[i] = rotation* vertexs[i] + fieldObjPosition;
                }
            }
        }
        return realtimeVertexs;
    }
    public Vector2[] GetRealtimeRect()
    {
        var rotation = fieldobj.transform.rotation;
        var fieldObjPosition = fieldobj.transform.position;
        var rect = new Vector2[4];
        for (int i = 0; i < 4; i++)
        {
            var tmp =  rotation* vertexs[i] + fieldObjPosition;
            rect[i].x = tmp.x;
            rect[i].y = tmp.z;
        }
        return rect;
    }
    public void CalMargin()
    {
        var rect = GetRealtimeRect();
        var x = rect[0].x - rect[1].x;
        var y = rect[1].y - rect[2].y;
        // Half of the shorter side, whatever the signs; for x=2, y=4 this gives 1.
        minMargin =Mathf.Min(Mathf.Abs(x),Mathf.Abs(y))/2; //表面与内切球半径距离
        // Half the diagonal of the x by y rectangle, so the signs do not matter; for x=2, y=4 this
        // is sqrt(1+4), about 2.24.
        maxMargin = Mathf.Sqrt(Mathf.Pow(x/2,2)+Mathf.Pow(y/2,2));//8个顶点与外接球半径距离
    }
}
