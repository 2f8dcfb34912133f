/*
 * Describes a connection spot on a brick: its kind, a local position and direction, and whether it
 * is an axis. The realtime getters turn the local values into world space through the parent
 * brick's transform, so brick must be set, by the first constructor or by SetBrick, before they
 * are called. Matching pairs each kind with its counterpart: Pin with PinHolder, and Axle with
 * AxleHolder.
 */
using System;
using UnityEngine;

[Serializable]
[XLua.LuaCallCSharp(XLua.GenFlag.No)]
public class FeaturePoint
{
    public enum Feature
    {
        Pin,
        PinHolder,
        Axle,
        AxleHolder,
    }
    
    /// <summary>
    /// 特征点类型
    /// </summary>
    public Feature feature;
    /// <summary>
    /// 特征点长度
    /// </summary>
    public float length;
    /// <summary>
    /// 特征点位置
    /// </summary>
    public Vector3 position;
    /// <summary>
    /// 特征点方向
    /// </summary>
    public Vector3 direction;
    /// <summary>
    /// 是否为轴类结构
    /// </summary>
    public bool isAxis;
    /// <summary>
    /// 父级块
    /// </summary>
    public Brick brick;

    public FeaturePoint(Brick parent)
    {
        length = 2;
        brick = parent;
    }

    /// <summary>
    /// Leaves brick unset, so SetBrick must be called before any realtime getter.
    /// </summary>
    public FeaturePoint()
    {
        length = 2;
    }

    public void SetBrick(Brick parent)
    {
        brick = parent;
    }

    public Vector3 GetRealtimePosition()
    {
        // Rotates the local offset by the brick's rotation and then adds its position; scale is
        // not applied.
        return brick.transform.position + brick.transform.rotation * position;
    }

    public Vector3 GetRealtimeDirection()
    {
        return (brick.transform.rotation * direction).normalized;
    }

    public Quaternion GetRotation()
    {
        return brick.transform.rotation;
    }

    /// <summary>
    /// Symmetric: A.Matching(B) equals B.Matching(A) for every pair of kinds. length and isAxis
    /// play no part.
    /// </summary>
    public bool Matching(FeaturePoint others)
    {
        switch (others.feature)
        {
            case Feature.Pin:if (feature == Feature.PinHolder){ return true; } break;
            case Feature.PinHolder: if (feature == Feature.Pin){ return true; } break;
            case Feature.Axle: if (feature == Feature.AxleHolder){ return true;} break;
            case Feature.AxleHolder: if (feature == Feature.Axle){ return true;} break;
        }
        return false;
    }
}
