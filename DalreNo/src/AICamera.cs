/*
 * Simulates a line-and-sign camera for the car. Start picks the second child camera as the reader.
 * InitUI shows the first child camera's image and wires a button that hides or shows the AI panel.
 * Each frame while the Python control is running, Update copies one pixel row from the reader into
 * tex. CalculateOffset then measures a dark band in that row around the centre column, and
 * GetSignName records the nearest visible sign. The getters and GetData report these stored
 * results.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using XLua;
using DalreNo;

public class AICamera : SensorBase
{
    public int offset;
    public int leftLength;
    public int rightLength;
    /// <summary>
    /// Set in Start only when there are at least two child cameras; while it is null, Update and
    /// GetSignName do nothing.
    /// </summary>
    Camera aiCamera;

    /// <summary>
    /// Holds the name of the nearest qualifying sign. It is empty when no sign is close enough and
    /// null after ResetData; GetSignID turns it into a number.
    /// </summary>
    public string signID;

    /// <summary>
    /// Although 256x256, only its bottom row is written by TextureToTexture2D and scanned by
    /// CalculateOffset.
    /// </summary>
    Texture2D tex;
    public SignBase[] signs;
    UITexture aiCam;
    UILabel valueLab;
    UISprite switchBtn;
    UILabel nameLab;
    UIWidget aiWidget;
    PythonControl pythonControl;

    /// <summary>
    /// Scan state for CalculateOffset, all column indices into that single row: index is the centre
    /// column 128, and left and right are the band edges found.
    /// </summary>
    int index, left, right;
    bool leftEnd, rightEnd;

    // Use this for initialization
    void Start()
    {
        signs = FindObjectsOfType<SignBase>();

        tex = new Texture2D(256, 256, TextureFormat.RGBA32, false, false);

        // A port of -1 leaves the name without a port suffix; port 3 would add " P3".
        string postStr = port == -1 ? "" : " P" + port.ToString();
        sensorName = DalreNo.SingletonObject<LocalizationManager>.instance.GetString("AICamera") + postStr;

        Camera[] camArrs = GetComponentsInChildren<Camera>();
        if (camArrs != null)
        {
            if (camArrs.Length > 1)
            {
                // Camera 1 is the one read; camera 0 feeds the preview texture in InitUI.
                aiCamera = camArrs[1];
            }

        }
    }
    public void InitUI(GameObject ui)
    {
        aiCam = ui.GetComponentInChildren<UITexture>();
        valueLab = aiCam.GetComponentInChildren<UILabel>();
        nameLab = ui.transform.Find("Title").GetComponent<UILabel>();
        switchBtn = ui.transform.Find("Switch").GetComponent<UISprite>();
        aiWidget = ui.transform.Find("AI").GetComponent<UIWidget>();

        aiCam.mainTexture = GetComponentsInChildren<Camera>()[0].targetTexture;
        UIEventListener.Get(switchBtn.gameObject).onClick = OnSwitchClicked;
        nameLab.text = sensorName;
    }
    // Update is called once per frame
    void Update()
    {
        // pythonControl is dereferenced here, so SetPythonControl has to be called before the
        // first frame in which aiCamera is set. The pixel row must be read before CalculateOffset
        // scans it.
        if (aiCamera && pythonControl.running)
        {
            TextureToTexture2D(null);
            offset = CalculateOffset();
            GetSignName();
            if (valueLab)
            {
                // Shows the left length, offset, right length and numeric sign ID separated by
                // spaces, for example "8 -4 12 3".
                valueLab.text = leftLength + " " + offset + " " + rightLength + " " + GetSignID();
            }
        }
    }

    private void OnSwitchClicked(GameObject go)
    {
        // Flips the AI panel between hidden (0) and shown (1), then picks the switch sprite to
        // match.
        aiWidget.alpha = 1f - aiWidget.alpha;
        if (aiWidget.alpha == 1)
        {
            switchBtn.transform.parent.Find("Switch").GetComponent<UISprite>().spriteName = "SensorSwitch-2";
        }
        else
        {
            switchBtn.transform.parent.Find("Switch").GetComponent<UISprite>().spriteName = "SensorSwitch";
        }
    }

    internal int GetSignID()
    {
        int result;
        // Null, empty and non-numeric names all give 0, so these cannot be told apart from a sign
        // named "0".
        if (string.IsNullOrEmpty(signID))
        {
            return 0;
        }
        if (int.TryParse(signID, out result))
        {
            return result;
        }
        return 0;
    }

    public int GetOffset()
    {
        return offset;
    }

    public int GetLeftLength()
    {
        return leftLength;
    }

    public int GetRightLength()
    {
        return rightLength;
    }

    public void GetSignName()
    {
        if (aiCamera == null)
        {
            return;
        }
        SignBase closestObject = null;
        float closestDistance = float.MaxValue;

        // Only active signs count, and of those only signs projected strictly inside the viewport
        // between the clip planes. The winner is the one nearest the camera in world distance.
        foreach (var obj in signs)
        {
            if (obj.gameObject.activeSelf)
            {
                // 将物体的世界坐标转换为视口坐标
                Vector3 viewportPoint = aiCamera.WorldToViewportPoint(obj.transform.position);

                // 检查物体是否在摄像头视口范围内（即在屏幕上可见）
                if (viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1 && viewportPoint.z > aiCamera.nearClipPlane && viewportPoint.z < aiCamera.farClipPlane)
                {
                    // 计算物体与摄像头的距离
                    float currentDistance = Vector3.Distance(obj.transform.position, aiCamera.transform.position);

                    // 更新最近物体
                    if (currentDistance < closestDistance)
                    {
                        closestDistance = currentDistance;
                        closestObject = obj;
                    }
                }
            }

        }
        // Even the nearest visible sign is dropped unless it is closer than 3.5 world units; one
        // at 4 units clears signID to empty.
        if (closestObject != null && closestDistance < 3.5f)
        {
            signID = closestObject.gameObject.name;
        }
        else
        {
            signID = "";
        }
    }
    //计算白黑差值
    public int CalculateOffset()
    {
        //计算色差
        Color32[] colors = tex.GetPixels32();

        // With x = 128 steps, index - i stays at 1 or above and index + i at 255 or below, inside
        // the row. A pixel counts as dark when its red channel is under 200.
        int width = 256, x = width >> 1;
        index = width / 2;
        left = index;
        right = index;

        leftEnd = false;
        rightEnd = false;
        // Centre dark: the scan grows outward both ways while pixels stay dark, so left and right
        // end on the band's outer edges. A band from 120 to 140 gives leftLength 8, rightLength 12
        // and offset -4.
        if (colors[index].r < 200)
        {
            for (int i = 0; i < x; i++)
            {
                if (!leftEnd)
                {
                    if (colors[index - i].r < 200)
                    {
                        left = index - i;
                    }
                    else
                    {
                        leftEnd = true;
                    }
                }
                if (!rightEnd)
                {
                    if (colors[index + i].r < 200)
                    {
                        right = index + i;
                    }
                    else
                    {
                        rightEnd = true;
                    }
                }
            }
        }
        else
        {
            // Centre light: the scan searches outward, left side first at each step, for the
            // nearest dark pixel. It then follows that band outward until a light pixel ends it.
            bool isLeftChange = false;
            bool isRightChange = false;

            for (int i = 0; i < x; i++)
            {
                if (isLeftChange)
                {
                    if (colors[index - i].r >= 200)
                    {
                        break;
                    }
                    left = index - i;
                }
                else if (isRightChange)
                {
                    if (colors[index + i].r >= 200)
                    {
                        break;
                    }
                    right = index + i;
                }
                else if (colors[index - i].r < 200)
                {
                    // The near edge goes into right and the far edge into left, so rightLength
                    // turns negative. A band from 100 to 110 gives leftLength 28, rightLength -18
                    // and offset 46.
                    isLeftChange = true;
                    right = index - i;
                }
                else if (colors[index + i].r < 200)
                {
                    // The mirror case works the same way: a band from 140 to 150 gives leftLength
                    // -12, rightLength 22 and offset -34.
                    isRightChange = true;
                    left = index + i;
                }
            }
        }

        // When no pixel is dark, left and right stay at 128 and the offset is 0.
        leftLength = index - left;
        rightLength = right - index;

        return leftLength - rightLength;
    }

    /// <summary>
    /// 直接读取显存中的像素，不能用Texture，因为在某些运行环境中有问题。不能直接从相机颜色显存中读取中读取
    /// </summary>
    Texture2D TextureToTexture2D(Texture texture)
    {
        RenderTexture currentRT = RenderTexture.active;

        // ReadPixels reads from the active render target, so the camera's texture is made active
        // here and the previous target is restored afterwards.
        RenderTexture.active = aiCamera.activeTexture;
        try
        {
            if (aiCamera)
            {
                // Copies one pixel row at height 192 into row 0 of tex. No Apply is needed,
                // because GetPixels32 reads the CPU-side copy that ReadPixels updates.
                tex.ReadPixels(new Rect(0, 192, aiCamera.activeTexture.width, 1), 0, 0);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Err: " + e);
        }
        RenderTexture.active = currentRT;

        return tex;
    }
    /// <summary>
    /// 检查图形接口 (GPU) 是否支持 Texture2D.CopyTexture 方法。
    /// </summary>
    public void ConvertRentexture2Texture2D()
    {
        // Copies the whole render texture into tex only when the platform supports
        // render-texture-to-texture copies; otherwise it does nothing.
        if ((SystemInfo.copyTextureSupport & CopyTextureSupport.RTToTexture) != 0)
        {
            Graphics.CopyTexture(aiCamera.activeTexture, tex);
        }
    }

    public override float GetData()
    {
        return offset;
    }

    public override string GetSensorName()
    {
        return sensorName;
    }

    internal void SetPythonControl(PythonControl pythonControl)
    {
        this.pythonControl = pythonControl;
    }

    public override void ResetData()
    {
        // Setting signID to null makes GetSignID return 0.
        left = 0; right = 0; offset = 0; signID = null;
    }
}
