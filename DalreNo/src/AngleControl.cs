using DalreNo;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif
public class AngleControl : Translatable
{
    private Brick currentCoordinate;
    [SerializeField]
    private UISprite bg;
    [SerializeField]
    private UILabel nameLab;
    private UILabel xLab;
    private UILabel yLab;
    private UILabel zLab;
    [SerializeField]
    private UIInput xInput;
    [SerializeField]
    private UIInput yInput;
    [SerializeField]
    private UIInput zInput;
    [SerializeField]
    private UISprite okBtn;
    
    [SerializeField]
    private UISprite xThumb;
    [SerializeField]
    private UISprite yThumb;
    [SerializeField]
    private UISprite zThumb;
    [SerializeField]
    private UIScrollView xScrollView;
    [SerializeField]
    private UIScrollView yScrollView;
    [SerializeField]
    private UIScrollView zScrollView;

    List<Vector3> poss = new List<Vector3>();
    List<Vector3> euls = new List<Vector3>();


    #region 传感器 上传端口号
    [SerializeField]
    private ZMUIPopupList popupList;
    [SerializeField]
    private UIPopupList motorPopupList;

    [SerializeField]
    private UILabel portLab;
    [SerializeField]
    private UILabel angle_axisLab;
    [SerializeField]
    private UILabel eurLab;
    Scene scene;

    private List<string> notPopName = new List<string> { "BE-5148"};
    private List<int> usedPort = new List<int>();
    private List<int> motorPort = new List<int>();
    #endregion
    void Start()
    {
        scene = FindObjectOfType<Scene>();
        xLab = xInput.GetComponentInChildren<UILabel>();
        yLab = yInput.GetComponentInChildren<UILabel>();
        zLab = zInput.GetComponentInChildren<UILabel>();
        UIEventListener.Get(xThumb.gameObject).onDrag = OnDraged;
        UIEventListener.Get(yThumb.gameObject).onDrag = OnDraged;
        UIEventListener.Get(zThumb.gameObject).onDrag = OnDraged;
        UIEventListener.Get(xThumb.gameObject).onDragStart = OnDragedStart;
        UIEventListener.Get(yThumb.gameObject).onDragStart = OnDragedStart;
        UIEventListener.Get(zThumb.gameObject).onDragStart = OnDragedStart;
        UIEventListener.Get(xThumb.gameObject).onDragEnd = OnDragedEnd;
        UIEventListener.Get(yThumb.gameObject).onDragEnd = OnDragedEnd;
        UIEventListener.Get(zThumb.gameObject).onDragEnd = OnDragedEnd;
        portLab.text = T("Port");
        angle_axisLab.text = T("Shaft angle");
        eurLab.text = T("EulerAngles");
    }

    private void OnDestroy()
    {
        HideCoordinate();
    }

    Dictionary<Brick, Vector3[]> dragData = new Dictionary<Brick, Vector3[]>();
    void OnDragedStart(GameObject go)
    {
        if (currentCoordinate == null)
            return;
        dragData.Clear();

        foreach (var item in scene.selected)
        {
            var t = new Vector3[2];
            t[0] = item.transform.localPosition;
            t[1] = item.transform.localEulerAngles;
            dragData.Add(item, t);
        }
    }
    void OnDragedEnd(GameObject go)
    {
        if (currentCoordinate == null)
            return;
        scene.DragAngleEnd(dragData);
        var eur = currentCoordinate.transform.eulerAngles;
        xLab.text = eur.x.ToString("f1");
        yLab.text = eur.y.ToString("f1");
        zLab.text = eur.z.ToString("f1");
    }

    void OnDraged(GameObject go, Vector2 delta)
    {
        if (currentCoordinate == null)
            return;
        var now = currentCoordinate.transform.eulerAngles;
        float value = -delta.x * 0.01f;

        if (go.name.Contains("X"))
        {
            currentCoordinate.transform.Rotate(currentCoordinate.transform.right, delta.x, Space.World);
            scene.DragAngle(currentCoordinate.transform.position, currentCoordinate.transform.right, delta.x, currentCoordinate);
            xScrollView.Scroll(value);
        } else if (go.name.Contains("Y"))
        {
            currentCoordinate.transform.Rotate(currentCoordinate.transform.up, delta.x, Space.World);
            scene.DragAngle(currentCoordinate.transform.position, currentCoordinate.transform.up, delta.x, currentCoordinate);
            yScrollView.Scroll(value);
        } else if (go.name.Contains("Z"))
        {
            currentCoordinate.transform.Rotate(currentCoordinate.transform.forward, delta.x, Space.World);
            scene.DragAngle(currentCoordinate.transform.position, currentCoordinate.transform.forward, delta.x, currentCoordinate);
            zScrollView.Scroll(value);
        }
        else
        {
            return;
        }
        xLab.text = now.x.ToString("f1");
        yLab.text = now.y.ToString("f1");
        zLab.text = now.z.ToString("f1");


    }

    public void ShowCoordinate(Brick brick)
    {
        InitPop(brick);
        ShowDialog();
    }


    public void HideCoordinate()
    {
        if (currentCoordinate != null)
        {
            currentCoordinate.HideCoordinate();
            currentCoordinate = null;
        }
        HideDialog();
    }

    private int IsSensor(Brick b)
    {
        List<string> sensor = new List<string>(FindObjectOfType<ModelLibrary>().GetSort("chuanganqi"));     //获取传感器
        for (int i = 0; i < sensor.Count; i++)
        {
            string n = b.name.Replace("(Clone)", "");
            if (sensor[i].Equals(n) && !notPopName.Contains(n))
            {
                if (n.Contains("BE-357"))
                {
                    return 2;
                }
                return 1;
            }
        }
        return 0;
    }

    public void AddUsedPort(Brick b)
    {
        if (b.port > 0)
        {
            if (b.name.Contains("BE-357"))
            {
                foreach (var item in scene.AllBricks)
                {
                    if (item.port == b.port && (item != b) && item.name.Contains("BE-357"))
                    {
                        motorPort.Remove(b.port);
                        item.port = -1;
                    }
                }
                motorPort.Add(b.port);
            }
            else
            {
                foreach (var item in scene.AllBricks)
                {
                    if (item.port == b.port && (item != b) && !item.name.Contains("BE-357"))
                    {
                        usedPort.Remove(b.port);
                        item.port = -1;
                    }
                }
                usedPort.Add(b.port);
            }
        }
    }

    public void RemoveUsedPort(Brick b)
    {
        if (b.port > 0)
        {
            if (b.name.Contains("BE-357"))
            {
                motorPort.Remove(b.port);
            }
            else
            {
                usedPort.Remove(b.port);
            }
        }
    }

    //获取同类端口最小数
    public int GetNotUsedPort(Brick b)
    {

        if (IsSensor(b) == 0)
        {
            return -1;
        }
        else if (b.name.Contains("BE-357"))
        {
            for (int i = 1; i <= 4; i++)
            {
                if (motorPort.Contains(i) == false)
                {
                    return i;
                }
            }
        }
        else
        {
            int s = 1;
            int e = 8;
            if (b.name.Contains("BE-9519"))
            {
                s = 4;
                e = 6;
            }
            for (int i = s; i <= e; i++)
            {
                if (usedPort.Contains(i) == false)
                {
                    return i;
                }
            }
        }

        return -1;
    }




    public void OnXSubmit()
    {
        dragData.Clear();
        foreach (var item in scene.selected)
        {
            var t = new Vector3[2];
            t[0] = item.transform.localPosition;
            t[1] = item.transform.localEulerAngles;
            dragData.Add(item, t);
        }

        var value = float.Parse(xLab.text);
        var now = currentCoordinate.transform.eulerAngles.x;
        var v1 = currentCoordinate.transform.forward;
        currentCoordinate.transform.eulerAngles = new Vector3(value, currentCoordinate.transform.eulerAngles.y, currentCoordinate.transform.eulerAngles.z);
        var v2 = currentCoordinate.transform.forward;
        value = value - now;
        scene.DragAngle(currentCoordinate.transform.position, Vector3.Cross(v1, v2), Mathf.Abs(value), currentCoordinate);
        bool success = scene.DragAngleEnd(dragData);
        if (success)
        {
            now = currentCoordinate.transform.eulerAngles.x;
            xInput.value = now.ToString();
        }
    }

    public void OnYSubmit()
    {
        dragData.Clear();
        foreach (var item in scene.selected)
        {
            var t = new Vector3[2];
            t[0] = item.transform.localPosition;
            t[1] = item.transform.localEulerAngles;
            dragData.Add(item, t);
        }

        var value = float.Parse(yLab.text);
        var now = currentCoordinate.transform.eulerAngles.y;
        currentCoordinate.transform.eulerAngles = new Vector3(currentCoordinate.transform.eulerAngles.x, value, currentCoordinate.transform.eulerAngles.z);
        value = value - now;
        scene.DragAngle(currentCoordinate.transform.position, Vector3.up, value, currentCoordinate);
        bool success = scene.DragAngleEnd(dragData);
        if (success)
        {
            now = currentCoordinate.transform.eulerAngles.y;
            yInput.value = now.ToString();
        }
    }

    public void OnZSubmit()
    {
        dragData.Clear();
        foreach (var item in scene.selected)
        {
            var t = new Vector3[2];
            t[0] = item.transform.localPosition;
            t[1] = item.transform.localEulerAngles;
            dragData.Add(item, t);
        }

        var value = float.Parse(zLab.text);
        var now = currentCoordinate.transform.eulerAngles.z;
        currentCoordinate.transform.eulerAngles = new Vector3(currentCoordinate.transform.eulerAngles.x, currentCoordinate.transform.eulerAngles.y, value);
        value = value - now;
        scene.DragAngle(currentCoordinate.transform.position, currentCoordinate.transform.forward, value, currentCoordinate);
        bool success = scene.DragAngleEnd(dragData);
        if (success)
        {
            now = currentCoordinate.transform.eulerAngles.z;
            zInput.value = now.ToString();
        }
    }


    private void InitPop(Brick brick)
    {
        if (currentCoordinate != null)
        {
            currentCoordinate.HideCoordinate();
        }
        brick.ShowCoordinate();
        currentCoordinate = brick;


        var type = IsSensor(brick);//是否是:0=?  1=传感器  2=电机
        if (type > 0)
        {
            popupList.Clear();
            popupList.enabled = true;

            var us = new List<string>();

            if (type == 1)                 //传感器端口
            {
                for (int i = 1; i <= 8; i++)
                {
                    var port = "P" + i;

                    if (usedPort.Contains(i) || brick.port == i)
                    {
                        us.Add(port);
                    }

                    if (brick.name.Contains("BE-9519"))
                    {
                        if (i >= 4 && i <= 6)
                        {
                            popupList.AddItem(port);
                        }
                    }
                    else
                    {
                        popupList.AddItem(port);
                    }
                }
            }
            else                          //电机端口
            {
                for (int i = 1; i <= 4; i++)
                {
                    var port = "M" + i;

                    if (motorPort.Contains(i) || brick.port == i)   //是否在使用中
                    {
                        us.Add(port);
                    }
                    popupList.AddItem(port);
                }
            }

            if (us.Count > 0)
            {
                popupList.SetUsedPorts(us);
            }
            else
            {
                popupList.SetUsedPorts(null);
            }

            popupList.AddItem("");
        }
        else
        {
            popupList.enabled = false;
        }

        if (brick.port > 0)    //端口
        {
            if (type == 1)          //传感器端口
            {
                popupList.Set("P" + brick.port, true);
                popupList.GetComponentInChildren<UILabel>().text = "P" + brick.port;
            }
            else                    //电机端口
            {
                popupList.Set("M" + brick.port, true);
                popupList.GetComponentInChildren<UILabel>().text = "M" + brick.port;
            }
        }
        else
        {
            popupList.Set("", true);
            popupList.GetComponentInChildren<UILabel>().text = "";
        }

        #region   //坐标
        poss.Clear();
        euls.Clear();
        foreach (var item in scene.selected)
        {
            poss.Add(item.transform.position);
            euls.Add(item.transform.eulerAngles);
        }
        #endregion

        if (type == 2)
        {
            motorPopupList.gameObject.SetActive(true);
            motorPopupList.Clear();
            motorPopupList.AddItem(T("Forward"));
            motorPopupList.AddItem(T("Reverse"));
            if (brick.inverse)
            {
                motorPopupList.Set(T("Reverse"), true);
            }
            else
            {
                motorPopupList.Set(T("Forward"), true);
            }
        }
        else
        {
            motorPopupList.gameObject.SetActive(false);
        }
    }


    private void ShowDialog()
    {
        bg.alpha = 1;
        var eur = currentCoordinate.transform.eulerAngles;
        xInput.value = eur.x.ToString("f0");
        yInput.value = eur.y.ToString("f0");
        zInput.value = eur.z.ToString("f0");
        nameLab.text = SingletonObject<LocalizationManager>.instance.GetString(currentCoordinate.name.Replace("(Clone)", ""));
    }

    public void HideDialog()
    {
        bg.alpha = 0;
        poss.Clear();
        euls.Clear();
    }

    public void ResetChange()
    {
        for (int i = 0; i < scene.selected.Count; i++)
        {
            scene.selected[i].transform.position = poss[i];
            scene.selected[i].transform.eulerAngles = euls[i];
        }
    }

    public void SetPort()
    {
        int num;
        if (int.TryParse(popupList.value.Replace("P", "").Replace("M", ""), out num))
        {
            if (currentCoordinate)
            {
                popupList.GetComponentInChildren<UILabel>().text = popupList.value;
                RemoveUsedPort(currentCoordinate);
                currentCoordinate.port = num;
                AddUsedPort(currentCoordinate);

            }
        }
        else if (currentCoordinate)
        {
            popupList.GetComponentInChildren<UILabel>().text = "";
            RemoveUsedPort(currentCoordinate);
            currentCoordinate.port = -1;
        }
    }

    public void SetMotorInverse(UILabel lab)
    {
        if (currentCoordinate)
        {
            if (motorPopupList.value.Equals(T("Forward")))
            {
                currentCoordinate.inverse = false;
            }
            else
            {
                currentCoordinate.inverse = true;
            }
            lab.text = motorPopupList.value;
        }
    }

    public void Clear()
    {
        HideDialog();
        usedPort.Clear();
        motorPort.Clear();
    }
}
