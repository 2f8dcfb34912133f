/*
 * Shows a copy of PackageObj on the car while the car's carPackage list contains it, and destroys
 * the copy once it is gone from the list. Each shown copy raises the shared RoboObj.carheigh by 2
 * and each removal lowers it by 2, so copies from several instances stack at different heights. A
 * copy is created only while the parent SignBase is started, but removal also happens when it is
 * not.
 */
using UnityEngine;
/// <summary>
/// 显示车身携带物体，配合UI测使用
/// </summary>
public class ShowCarPackage : MonoBehaviour
{

    private float height;
    private CarHJ car;
    private bool isShow;
    public string objName;
    public GameObject PackageObj;
    public float SetScale = 1;

    private GameObject showObj;
    private SignBase SB;

    private Vector3 gongrenScale;
    private Vector3 RubbishScale;
    void Start()
    {
        SB = GetComponentInParent<SignBase>();
        isShow = false;
        car = CarHJ.GetInstance();
        gongrenScale = new Vector3(40, 40, 40);
        RubbishScale = new Vector3(2, 2, 2);
        // Only an initial value; height is read again from the shared counter each time a copy is
        // shown.
        height = RoboObj.carheigh;
    }

    // Update is called once per frame
    void Update()
    {
        if (SB != null && SB.start)
        {
            if (car && car.carPackage.Contains(PackageObj) && !isShow)
            {
                // Raised before Create so this copy sits above those already shown; with carheigh
                // at 0 it becomes 2 and the copy is placed at world y 0.4.
                RoboObj.carheigh += 2;
                height = RoboObj.carheigh;
                isShow = true;
                showObj = Create(car.transform, PackageObj);

                showObj.SetActive(true);
            }
            if (!car.carPackage.Contains(PackageObj) && isShow)
            {
                Destroy(showObj);
                RoboObj.carheigh -= 2;
                isShow = false;
            }
        }
        else
        {
            if (car && !car.carPackage.Contains(PackageObj) && isShow)
            {
                Destroy(showObj);
                RoboObj.carheigh -= 2;

                isShow = false;
            }
        }
    }

    public GameObject Create(Transform parent, GameObject resourceObj)
    {
        GameObject newObj = GameObject.Instantiate(resourceObj);
        // With an empty objName the copy keeps the name Instantiate gave it.
        if (objName != "")
        {
            newObj.name = objName;
        }
        newObj.transform.parent = parent;
        newObj.transform.localPosition = Vector3.zero;
        newObj.transform.localScale = Vector3.one * SetScale;


        //由于公仁自带缩放因子过小则添加固定尺度
        if (resourceObj.name == "GongRen")
        {
            newObj.transform.localScale = gongrenScale;
            newObj.transform.localRotation = Quaternion.Euler(-90, 0, 0);

        }
        if (resourceObj.name == "YunDongYuan")
        {
            newObj.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        }
        else
            if (resourceObj.name == "1" || resourceObj.name == "2" || resourceObj.name == "3" || resourceObj.name == "4")
        {
            newObj.transform.localScale = RubbishScale;
        }

        //统一车位高度
        Vector3 pos = newObj.transform.position;

        // Only y is set in world space; x and z stay at the car's position, since the local
        // position was zeroed. For example, a height of 4 gives y 0.8.
        pos.y = height / 5;

        newObj.transform.position = pos;


        return newObj;


    }
}
