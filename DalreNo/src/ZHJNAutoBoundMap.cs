/*
 * Links certain sign scripts to the ground block nearest to them at startup. When mapRoot is unset
 * it falls back to the object named like the first GroundInfo found. Its "Ground" child supplies
 * the candidate transforms, and each direct child of its "Sign" child is matched on its exact
 * SignBase type. Matching signs get LocalBlock, or yellowbottomInBrick, set to the candidate
 * closest by world distance.
 */
using UnityEngine;
/// <summary>
/// 背景梳理脚本数据自动绑定
/// </summary>
public class ZHJNAutoBoundMap : MonoBehaviour
{
    public GameObject mapRoot;

    void Start()
    {
        if(mapRoot == null)
        {
            // Needs a GroundInfo in the scene; the lookup by name returns the first object with
            // that name.
            mapRoot = GameObject.Find(FindObjectOfType(typeof(GroundInfo)).name);
        }
        SetUpZHJNTasksAuto(mapRoot);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 设置智慧济南不同目录标志牌
    /// </summary>
    /// <param name="map"></param>
    public void SetUpZHJNTasksAuto(GameObject map) {
        Transform ground = map.transform;
        BoundMapAuto(ground);

    }

    /// <summary>
    /// 感应LocalBlock自动绑定背景脚本
    /// </summary>
    public void BoundMapAuto(Transform target)
    {
        // GetComponentsInChildren includes Ground itself, so its own position is also a candidate.
        Transform[] maps = target.Find("Ground").GetComponentsInChildren<Transform>();
        // Enumerating a Transform visits direct children only, and each must carry a SignBase.
        foreach (Transform item in target.Find("Sign"))
        {
            SignBase signBase = item.GetComponent<SignBase>();

            // Exact type comparison, so subclasses of these types are not matched.
            if (signBase.GetType().Equals(typeof(ZQingLiZaWu_B_Contorl)))
            {

                // For this control type each ZQingLiZaWu_B below the sign gets its own nearest
                // block, not the sign's.
                foreach (ZQingLiZaWu_B child in item.GetComponentsInChildren<ZQingLiZaWu_B>())
                {
                    child.LocalBlock = GetClosestMap(child.transform, maps).gameObject;
                }
            }

            else if (signBase.GetType().Equals(typeof(ZLaJiFenJian_B)))
            {
                ZLaJiFenJian_B type = (ZLaJiFenJian_B)signBase;
                type.LocalBlock = GetClosestMap(item, maps).gameObject;
            }
            else if (signBase.GetType().Equals(typeof(ZLaJiTong_B)))
            {

                ZLaJiTong_B type = (ZLaJiTong_B)signBase;
                type.LocalBlock = GetClosestMap(item, maps).gameObject;
            }
            else if (signBase.GetType().Equals(typeof(ZLaJiTong_C)))
            {

                ZLaJiTong_C type = (ZLaJiTong_C)signBase;
                type.LocalBlock = GetClosestMap(item, maps).gameObject;
            }
            else if (signBase.GetType().Equals(typeof(ZHuanWeiGongRen_B)))
            {

                ZHuanWeiGongRen_B type = (ZHuanWeiGongRen_B)signBase;
                // GetComponentInChildren returns item's own Transform first, so Find looks for a
                // direct child named "Bottom".
                Transform bottomInBrick = item.GetComponentInChildren<Transform>().Find("Bottom");
                type.yellowbottomInBrick = GetClosestMap(bottomInBrick, maps).gameObject;
            }


        }
    }

    /// <summary>
    /// 获取最近的块
    /// </summary>
    /// <param name="target"></param>
    /// <param name="maps"></param>
    /// <returns></returns>
    private Transform GetClosestMap(Transform target, Transform[] maps)
    {
        // Strict < keeps the earlier candidate on ties; distances 3, 1, 1 pick the second entry.
        float minDist = float.MaxValue;
        Transform nearestMap = maps[0];

        foreach (Transform item in maps)
        {
            float dist = Vector3.Distance(target.position, item.position);
            if (dist < minDist)
            {
                minDist = dist;
                nearestMap = item;
            }
        }

        return nearestMap;

    }


}
