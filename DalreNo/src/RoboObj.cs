/*
 * Keeps the built robot in static fields between building and simulation. SaveRobot gathers the
 * bricks under one new root, records two JSON snapshots, runs a Lua step, then hides the root and
 * keeps it across scene loads as robotOri until DestroyOri. Link and LinkMotor work out which
 * bricks are joined. They put temporary trigger cubes on feature points and let physics report
 * overlaps. They then walk the overlaps from each brick whose name contains Scene.rcu, delete
 * every brick not reached, and finally run the caller's actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreNo;

public class RoboObj : MonoBehaviour {
    public static GameObject robot;
    public static GameObject robotOri;
    public static string jsonAdd;
    public static string jsonOri;
    public static bool fromSim;
    public static string carName = null;
    public static bool switchMap = false;

    public static float[] carSize;

    public static float carheigh = 0f;

    public static Vector3[] vertexs;

    public static void SaveRobot() {
        robot = new GameObject();
        robot.transform.localScale = Vector3.one;
        robot.transform.position = Vector3.zero;

        List<GameObject> list = new List<GameObject>();
        Brick[] bricks = FindObjectsOfType<Brick>();
        // With no bricks, every robot static is reset to null and nothing else runs.
        if (bricks == null || bricks.Length == 0) {
            jsonAdd = null;
            jsonOri = null;
            robot = null;
            robotOri = null;
            return;
        }
        // Both snapshots are taken before any brick is reparented or destroyed.
        jsonAdd = FindObjectOfType<Toolbar>().GetAddedJson(true);
        jsonOri = FindObjectOfType<Toolbar>().GetAddedJson(false);
        foreach (Brick brick in bricks) {
            if (!brick.canChange) {
                brick.transform.parent = robot.transform;
            }
        }
        // This affects every MeshCollider in the scene, not only those on bricks.
        foreach (MeshCollider meshCollider in FindObjectsOfType<MeshCollider>()) {
            meshCollider.convex = true;
        }
        // Only fixed bricks have been parented so far, so this count is theirs, and ToCenter runs
        // with just them as children.
        int fixedBrickCount = robot.transform.childCount;
        if (fixedBrickCount > 0) {
            robot.transform.ToCenter();
        }

        // Fixed bricks are removed once the root is placed; Unity defers Destroy to the end of the
        // frame.
        foreach (Brick brick in bricks) {
            if (!brick.canChange) {
                Destroy(brick.gameObject);
            }
        }
        float low = 99999;
        foreach (Brick brick in bricks) {
            if (brick.canChange) {
                brick.transform.parent = robot.transform;
            }
        }
        // The root is placed from the changeable bricks only when there are no fixed bricks, and
        // then they are lifted.
        if (fixedBrickCount == 0) {
            robot.transform.ToCenter();
            foreach (Brick brick in bricks) {
                if (brick.canChange) {
                    foreach (Vector3 point in brick.boundingBox.GetRealtimeVertexs()) {
                        if (low > point.y)
                            low = point.y;
                    }
                }
            }
            // Example: with the root at y 0 and the lowest vertex at -1.5, dis is 1.5, so every
            // changeable brick moves up 1.5 and its lowest point lands on y 0.
            float dis = robot.transform.position.y - low;
            foreach (Brick brick in bricks) {
                if (brick.canChange) {
                    brick.transform.position += Vector3.up * dis;
                }
            }
        }

        foreach (GameObject go in list) {
            go.SetActive(true);
        }
        LuaManager.instance.DoString(@"
        require('Scripts/Lua/Simulation/SimulationFixLua')
        SimulationFixLua:ReplaceBrick()");
        // The root is handed to robotOri, hidden and kept across scene loads; the public robot
        // field ends as null.
        robotOri = robot;
        robot = null;
        robotOri.SetActive(false);
        DontDestroyOnLoad(robotOri);
    }


    /// <summary>
    /// Does nothing when no robot is kept, so repeated calls are harmless.
    /// </summary>
    public static void DestroyOri() {
        if (robotOri != null) {
            Destroy(robotOri);
            robotOri = null;
        }
    }

    /// <summary>
    /// The actions run only after linking finishes, at least two frames later.
    /// </summary>
    public static void Link(MonoBehaviour behaviour,params Action[] actions) {
        behaviour.StartCoroutine(LinkMotor(actions));
    }

    static IEnumerator LinkMotor(params Action[] actions) {
        // Example: a Scene.unit of 10 gives a trigger cube edge of 6 and an axle trigger
        // cross-section of 5.
        float unit = Scene.unit / 5f * 3f;//用以表示trigger的大小
        float width = Scene.unit / 2f;
        Brick[] bricks = FindObjectsOfType<Brick>();
        HashSet<Rigidbody> rigidbodies = new HashSet<Rigidbody>();
        HashSet<LinkInfo> infos = new HashSet<LinkInfo>();
        foreach (Brick brick in bricks) {//添加刚体和添加判定器
            // Unity raises trigger events only when one side has a Rigidbody.
            Rigidbody rigidbody = brick.gameObject.AddComponent<Rigidbody>();
            rigidbodies.Add(rigidbody);
            rigidbody.isKinematic = true;//防止物体乱动
            LinkInfo info = brick.gameObject.AddComponent<LinkInfo>();
            infos.Add(info);
            info.brick = brick;//判定器和brick互相引用
            foreach (FeaturePoint point in brick.featurePoints) {//基于荷载坐标和维型基本特征点建立判定器
                GameObject trigger = GameObject.CreatePrimitive(PrimitiveType.Cube);
                trigger.transform.position = point.GetRealtimePosition();
                trigger.transform.parent = brick.transform;

                trigger.transform.localScale = Vector3.one * unit;
                Collider co = trigger.GetComponent<BoxCollider>();
                co.isTrigger = true;
                BuildTrigger tr = trigger.AddComponent<BuildTrigger>();
                // axisBrick filters overlaps inside BuildTrigger, while isAxis below chooses hinge
                // parenting in LinkMorotBrick.
                tr.SetIsAxis(point.feature.Equals(FeaturePoint.Feature.Axle));
                BuildTrigger.cbs.Add(co, point);//设置trigger和brick的引用线索
                tr.linkInfo = info;//设置trigger和连接信息汇总模块的索引
                info.buildTriggers.Add(tr);//提取当前brick上的所有trigger
                if (point.isAxis) {
                    tr.isAxis = true;
                }
                // Axle triggers are rotated by the angle between the axle direction and their up
                // vector, then stretched to the axle length with a thinner cross-section.
                if (point.feature.Equals(FeaturePoint.Feature.Axle)) {
                    float trianglelength = point.length;
                    Vector3 direction = point.GetRealtimeDirection();
                    Vector3 up = trigger.transform.up;
                    Vector3 axis = Vector3.Cross(direction, up).normalized;
                    float angle = Vector3.Angle(direction, up);
                    trigger.transform.Rotate(axis, angle);
                    trigger.transform.localScale = new Vector3(width, trianglelength, width);
                }
            }
        }
        // Two frames pass so physics can call the BuildTrigger callbacks and fill their collider
        // sets before they are read.
        yield return null;
        yield return null;
        HashSet<GameObject> notAdd = new HashSet<GameObject>();
        foreach (LinkInfo info in infos) {
            if (info.name.Contains(Scene.rcu)) {
                LinkMorotBrick(info.transform, info, notAdd);
            }
        }
        foreach (Rigidbody rigidbody in rigidbodies) {
            DestroyImmediate(rigidbody);
        }
        foreach (LinkInfo info in infos) {
            // Bricks not reached from any rcu brick are deleted at once.
            if (!notAdd.Contains(info.gameObject)) {
                DestroyImmediate(info.gameObject);
            }
        }
        foreach (LinkInfo info in infos) {
            // The Unity null check skips LinkInfo objects on bricks just destroyed; surviving
            // bricks lose their triggers and LinkInfo.
            if (info) {
                foreach (BuildTrigger buildTrigger in info.buildTriggers) {
                    Destroy(buildTrigger.gameObject);
                }
                Destroy(info);
            }
        }
        foreach (Action action in actions) {
            if (action != null) {
                action();
            }
        }
        // Clearing the static map last leaves no stale collider keys for the next run.
        BuildTrigger.cbs.Clear();
    }

    /// <summary>
    /// Depth-first walk: notAdd.Add returns false for a brick already visited, which stops cycles
    /// between bricks whose triggers overlap.
    /// </summary>
    static void LinkMorotBrick(Transform t, LinkInfo link,HashSet<GameObject> notAdd) {
        if (notAdd.Add(link.gameObject)) {
            if(t!=link.transform)
                link.transform.parent = t;
            foreach(BuildTrigger tri in link.buildTriggers) {
                // Neighbours of an axis trigger go under the first HingeJoint on this brick or its
                // children, so they follow the joint; other neighbours share t.
                if (tri.isAxis) {
                    HingeJoint hingeJoint= link.GetComponentInChildren<HingeJoint>();
                    foreach (Collider col in tri.colliders) {
                        // Only overlaps with other trigger cubes count, and each one leads to the
                        // brick that owns that cube.
                        if (col.GetComponent<BuildTrigger>() != null) {
                            LinkInfo info = col.GetComponentInParent<LinkInfo>();
                            LinkMorotBrick(hingeJoint.transform, info , notAdd);
                        }
                    }
                } else {
                    foreach (Collider col in tri.colliders) {
                        if (col.GetComponent<BuildTrigger>() != null) {
                            LinkInfo info = col.GetComponentInParent<LinkInfo>();
                            LinkMorotBrick(t, info, notAdd);
                        }
                    }
                }
            }
        }
    }
}
