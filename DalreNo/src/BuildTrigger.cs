/*
 * Marks one feature point of a brick with a trigger and keeps the set of registered trigger
 * colliders overlapping it now; when this trigger is on an axle point, it leaves out overlaps with
 * other axle points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BuildTrigger : MonoBehaviour {
    public bool isAxis;
    public LinkInfo linkInfo;
    public HashSet<Collider> colliders=new HashSet<Collider>();

    /// <summary>
    /// Static map from trigger collider to feature point; all three callbacks ignore any collider
    /// missing from it.
    /// </summary>
    public static Dictionary<Collider, FeaturePoint> cbs = new Dictionary<Collider, FeaturePoint>();

    public bool axisBrick;
    public void SetIsAxis(bool axisBrick) {
        this.axisBrick = axisBrick;
    }

    private void OnTriggerEnter(Collider other) {
        if (cbs.ContainsKey(other)) {
            if (!cbs[other].feature.Equals(FeaturePoint.Feature.Axle) || !axisBrick) {
                colliders.Add(other);
            }
        }
    }

    private void OnTriggerStay(Collider other) {
        if (cbs.ContainsKey(other)) {
            if (!cbs[other].feature.Equals(FeaturePoint.Feature.Axle) || !axisBrick) {
                colliders.Add(other);
            }
        }
    }

    private void OnTriggerExit(Collider other) {
        if (cbs.ContainsKey(other)) {
            if (!cbs[other].feature.Equals(FeaturePoint.Feature.Axle) || !axisBrick) {
                colliders.Remove(other);
            }
        }
    }

}
