using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using DalreNo;

/// <summary>
/// Mirrors the JSON sent back by the record-monitor endpoint, and JsonUtility needs [Serializable]
/// to fill the nested data field.
/// </summary>
[Serializable]
public class RecordMonitor {
	public string status;
	public string errmsg;
	public RMData data;
}
[Serializable]
public class RMData {
	/// <summary>
	/// The good and bad tallies count uploaded frames whose score was at or above the threshold, or
	/// below it.
	/// </summary>
	public int good_pic_total;
    public int bad_pic_total;
    /// <summary>
    /// This is 1 only when good frames strictly outnumber bad ones, so a tie gives 0.
    /// </summary>
    public int good_or_bad;
	public string update_time;
	public string create_time;
}

// 相机帧上传提交服务器后返回的数据
public class HttpResultData
{
	/// <summary>
	/// JsonUtility reads status as a string, so every check compares against text such as "1" and
	/// "-6", not against numbers.
	/// </summary>
	public string status; //1 成功 -1 传过来的 base64 数据不对  -2 请求超时 -3 服务端错误
	public string data;
	public string errmsg; // 如果有错误返回错误信息
}

/// <summary>
/// Proctoring camera panel. It keeps one shared WebCamTexture, uploads a scored frame at random
/// intervals and counts good and bad frames on the server.
/// </summary>
public class WebCam : Translatable
{
    /// <summary>
    /// This is static, so the texture outlives one panel instance, and InitCam reuses it instead of
    /// opening the device again.
    /// </summary>
    public static WebCamTexture camTexture;
	public bool recording;

    [SerializeField] private UILabel titleLab;
    [SerializeField] private UITexture texture;
    [SerializeField] private UILabel tipsLab;
    [SerializeField] private TweenColor tc;
    public Camera uiCamera;

    private Texture2D t2d;
    private string base64Image = "";
    /// <summary>
    /// This collects seconds spent while the camera exists but is not playing. It is sent with the
    /// next upload and then set back to zero.
    /// </summary>
    private float stopWorkingTime;

    private float interval;
    private int retryNum = 0;
    private float ms;
	private float checkCamMs;

    /// <summary>
    /// 评分大于阈值的压入组
    /// </summary>
	public static RecordMonitor recordMonitor;

    /// <summary>
    /// 比对分数
    /// </summary>
    private float compareScore;

    void Start ()
    {
        // GetInstance returns null until this Start has run.
        webCam = this;
        titleLab.text = T("Video Surveillance");
        UIEventListener.Get(texture.gameObject).onDragEnd = OnCamDragEnd;
        SetPosition();
        // The panel starts hidden, and only InitCam shows it again.
        gameObject.SetActive(false);
    }

    private static WebCam webCam;
    // 访问入口
    public static WebCam GetInstance ()
    {
        return webCam;
    }

    int roundType = 0;

    /// <summary>
    /// The panel turns on only for round_type 1 or 2 when game_need_face_auth is "1". Otherwise
    /// roundType is cleared and the panel is hidden.
    /// </summary>
    public void InitCam ()
    {
        if (DalreNo.Public.instance.eventInfo != null &&
            DalreNo.Public.instance.eventInfo.roundInfo != null &&
            (DalreNo.Public.instance.eventInfo.roundInfo.round_type == 1 ||
            DalreNo.Public.instance.eventInfo.roundInfo.round_type == 2))
        {
            if (DalreNo.Public.instance.eventInfo.gameInfo != null &&
                DalreNo.Public.instance.eventInfo.gameInfo.game_need_face_auth.Equals("1"))
            {
                gameObject.SetActive(true);
                GetRecordMonitor();
                roundType = DalreNo.Public.instance.eventInfo.roundInfo.round_type;

                if (camTexture)
                {
                    if (!camTexture.isPlaying)
                    {
                        camTexture.Play();
                    }
                    recording = true;
                }
                else
                {
                    StartCoroutine(StartWebCam());
                }
                // The first capture comes 3 to 8 seconds after start, and later gaps are 180 to
                // 300 seconds.
                interval = UnityEngine.Random.Range(3f, 8f);
                tc.enabled = false;
                tipsLab.alpha = 0;
                ms = 0;
                return;
            }
        }
        roundType = 0;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (recording)
        {
            float deltaTime = Time.deltaTime;
			ms += deltaTime;
			checkCamMs += deltaTime;
            if (camTexture && !camTexture.isPlaying)
            {
                stopWorkingTime += deltaTime;
            }
            // Frames are captured only in round_type 1. Round 2 shows the camera and watches it
            // for disconnection, but uploads nothing.
            if (camTexture && ms > interval && roundType == 1)
            {
                ms = 0;
                HandleImage();
                float realtime = Time.realtimeSinceStartup;
                // This reseeds from the fractional part of the real time in milliseconds. For
                // example, 123.456 s gives a seed of 456, so the next gap changes from run to run.
                UnityEngine.Random.InitState((int)((realtime - (int)realtime) * 1000f));
                interval = UnityEngine.Random.Range(180, 300f);
            }
			// The connection is checked every 5 seconds. A stopped texture gets Play again, and a
			// missing texture makes the camera open from scratch.
			if(checkCamMs > 5)
			{
				checkCamMs = 0;
				if(camTexture)
				{
					if(!camTexture.isPlaying)
					{
						SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("cam_disconnect"), false);
						camTexture.Play();
					}
					else
					{
						// Only the disconnect tip is cleared, so other warnings that are on screen
						// stay.
						if(tipsLab.alpha == 1 && tipsLab.text.Equals(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("cam_disconnect")))
						{
							tipsLab.alpha = 0;
							tipsLab.text = "";
						}
					}
				}
				else
				{
					SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("cam_disconnect"), true);
					StartCoroutine(StartWebCam());
				}
			}
        }
    }

    void SetPosition()
    {
        try {
            // The saved position has the form "x,y". A bad value throws inside float.Parse, and the
            // catch puts the view back at the origin.
            var pos = PlayerPrefs.GetString(texture.gameObject.name + "_pos", "0,0").Split(',');
            texture.transform.localPosition = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]));
            var viewportPoint = (Vector2)uiCamera.WorldToViewportPoint(texture.transform.position);
            // A position that falls outside the UI camera viewport, for example after a screen
            // size change, is reset so the view can't be lost off screen.
            if (viewportPoint.x < 0 || viewportPoint.x > 1 || viewportPoint.y < 0 || viewportPoint.y > 1) {
                texture.transform.localPosition = Vector3.zero;
            }
        }
        catch {
            texture.transform.localPosition = Vector3.zero;
        }
    }

    void OnCamDragEnd (GameObject go)
    {
        // The key uses the same name plus "_pos" that SetPosition reads.
        PlayerPrefs.SetString(go.name + "_pos", go.transform.localPosition.x + "," + go.transform.localPosition.y);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 开启摄像头
    /// </summary>
    IEnumerator StartWebCam ()
    {
        if (camTexture != null)
        {
            if (camTexture.isPlaying)
                camTexture.Stop();
        }
        // t2d is cleared so that HandleImage builds a new buffer that fits the new camera's size.
        t2d = null;
        camTexture = null;
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            OpenCam();
            // Two seconds gives the device time to start before the tip is hidden.
            yield return new WaitForSeconds(2);
            // This line throws if OpenCam found no device or failed, because camTexture is still
            // null.
            if (camTexture.isPlaying)
            {
                tipsLab.alpha = 0;
            }
        }
        else
        {
            SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("can_not_open_camera"), true);
        }
    }

    bool OpenCam()
    {
        try
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length > 0)
            {
                string deviceName;
                // A camIndex at or beyond the device count falls back to the first device.
                if (DalreNo.Public.instance.camIndex < devices.Length)
                {
                    deviceName = devices[DalreNo.Public.instance.camIndex].name;
                }
                else
                {
                    deviceName = devices[0].name;
                }
                // This asks for 240x120 at 12 fps. The device may give a different size, which is
                // why t2d takes its size from the live texture.
                camTexture = new WebCamTexture(deviceName, 240, 120, 12);
                texture.mainTexture = camTexture;
                camTexture.Play();
                recording = true;
            }
            else
            {
                SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("not found camera"), true);
            }
        }
        catch (Exception e)
        {
            SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("open camera failed"), true);
            Debug.LogError(e.ToString());
        }
        return false;
    }

    /// <summary>
    /// When disconnect is true, the red tip stays until it is cleared. Otherwise it flashes for 10
    /// seconds through ShowWarning.
    /// </summary>
    void SetTips(string tips, bool disconnect = false)
    {
        tipsLab.text = tips;
        if (disconnect)
        {
            tipsLab.alpha = 1;
            tipsLab.color = Color.red;
        }
        else
        {
            StartCoroutine(ShowWarning());
        }
    }

    /// <summary>
    /// 处理图片
    /// </summary>
    void HandleImage ()
    {
        if (t2d == null)
        {
            // The buffer is made once, at the camera size at that moment. It needs the same pixel
            // count as GetPixels for SetPixels to accept it.
            t2d = new Texture2D(camTexture.width, camTexture.height, TextureFormat.RGB24, true);
        }
        t2d.SetPixels(camTexture.GetPixels());//此时获取到的数据是有方向颠倒
        t2d.Apply();
        byte[] imgInfo = t2d.EncodeToJPG();
        base64Image = Convert.ToBase64String(imgInfo);
        // Both failure callbacks record a score of 0, so the frame is still uploaded and counts as
        // bad.
        Utils.CompareFaceHttpASync(this, Public.instance.userInfo.face_img_base64, base64Image, DoAuthCallback, (message) =>
        {
            DoAuthCallback(0);
        }, (responseCode, error) =>
        {
            DoAuthCallback(0);
            SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("network transmission exception"), false);
            Debug.LogError(error);
        });
    }

    /// <summary>
    /// 接口直接回调，无需主线程处理
    /// </summary>
    /// <param name="score"></param>
    private void DoAuthCallback (float score)
    {
        Debug.Log(score);
        compareScore = score;
        // The same threshold decides the good or bad count in RecordMonitor, and compareScore
        // keeps this value until that check.
        if (score < DalreNo.Public.instance.compareFaceScore)
        {
            SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("face comparison failed"), false);
        }
        var _url = DalreNo.Public.instance.sendCameraImg;
        var _roundId = DalreNo.Public.instance.eventInfo.roundInfo.round_id;
        var _postData = "uid=" + Public.instance.userInfo.id + "&group_id=" + Public.instance.eventInfo.gameInfo.group_id +
            "&imgBase64data=" + System.Net.WebUtility.UrlEncode(base64Image) + "&face_score=" + score.ToString(System.Globalization.CultureInfo.InvariantCulture) +
            "&broken_duration=" + stopWorkingTime.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&round_id=" + _roundId;
        // Downtime is cleared as soon as the request is built, so each stretch of downtime is
        // reported only once.
        stopWorkingTime = 0;
        StartCoroutine(Http.instance.Post(_url, _postData, UpLoadImageCallback));
    }

    /// <summary>
    /// 获取图片上传的结果
    /// </summary>
    /// <param name="json">网络返回数据</param>
    void UpLoadImageCallback (string json)
    {
        Debug.Log(json);
        HttpResultData resultData = null;
        try
        {
            resultData = JsonUtility.FromJson<HttpResultData>(json);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            Debug.LogError(json);
            Debug.LogError(e.ToString() + "\n" + json);
        }

        if (resultData != null)
        {
            switch (resultData.status)
            {
                case "1": //成功
                    break;
                case "-1":
                    SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("abnormal data"), false);
                    break;
                case "-2":
                    SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("network transmission exception"), false);
                    break;
                case "-3":
                    SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("server exception"), false);
                    break;
                case "-6":
                    SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("The game is over"), false);
                    break;
                default:
                    SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("Error code:") + resultData.status + " " + T(resultData.errmsg), false);
                    break;
            }

            // The tallies change only after a successful frame upload.
            if (resultData.status == "1")
            {
                if (!string.IsNullOrEmpty(resultData.data))
                {
                    SetTips(resultData.data, false);
                }
                RecordMonitor();
            }

        }
        else
        {
            SetTips(DalreNo.SingletonObject<LocalizationManager>.instance.GetString("network error:") + T(json), false);
        }
    }

    void RecordMonitor ()
    {
        // If the tallies were not fetched, counting starts from zero.
        if (recordMonitor == null)
        {
            recordMonitor = new RecordMonitor();
            recordMonitor.data = new RMData();
        }
        if (compareScore < DalreNo.Public.instance.compareFaceScore)
        {
            ++recordMonitor.data.bad_pic_total;
		}
		else
		{
            ++recordMonitor.data.good_pic_total;
		}
        recordMonitor.data.good_or_bad = recordMonitor.data.good_pic_total > recordMonitor.data.bad_pic_total ? 1 : 0;

        var uid = DalreNo.Public.instance.userInfo.id;
        var group_id = DalreNo.Public.instance.eventInfo.gameInfo.group_id;
        var bad_pic_total = recordMonitor.data.bad_pic_total.ToString();
        var good_pic_total = recordMonitor.data.good_pic_total.ToString();
        var good_or_bad = recordMonitor.data.good_or_bad.ToString();
        var round_id = DalreNo.Public.instance.eventInfo.roundInfo.round_id;
        var postData = string.Format(@"uid={0}&group_id={1}&good_pic_total={2}&bad_pic_total={3}&good_or_bad={4}&round_id={5}", uid, group_id, good_pic_total, bad_pic_total, good_or_bad, round_id);

        StartCoroutine(Http.instance.Post(DalreNo.Public.instance.recordMonitor, postData, RecordMonitorCallback));
    }

    void RecordMonitorCallback (string result)
    {
        try
        {
            // The result is only parsed to catch malformed replies. Its status is ignored.
            JsonUtility.FromJson<HttpResultData>(result);
        }
        catch
        {
            Debug.LogError("0RecordMonitorCallback:\n" + result);
        }
    }

    IEnumerator ShowWarning ()
    {
        tipsLab.alpha = 1;
        tc.enabled = true;
        yield return new WaitForSeconds(10);
        tc.enabled = false;
        tipsLab.alpha = 0;
    }

    public void StopRun ()
    {
        if (camTexture != null && camTexture.isPlaying)
            camTexture.Stop();
        recording = false;
        ms = 0;
        interval = 0;
        gameObject.SetActive(false);
    }

    #region 获取比赛监督组开关
    void GetRecordMonitor ()
    {
        var uid = DalreNo.Public.instance.userInfo.id;
        var group_id = DalreNo.Public.instance.eventInfo.gameInfo.group_id;
        var round_id = DalreNo.Public.instance.eventInfo.roundInfo.round_id;
        var postData = string.Format(@"uid={0}&group_id={1}&round_id={2}", uid, group_id, round_id);
        StartCoroutine(Http.instance.Post(DalreNo.Public.instance.getRecordMonitor, postData, GetRecordMonitorCallback));
    }

    void GetRecordMonitorCallback (string result)
    {
        RecordMonitor jsonObj = null;
        try
        {
            jsonObj = JsonUtility.FromJson<RecordMonitor>(result);
        }
        catch (Exception e)
        {
            Debug.LogError("GetRecordMonitorERR:\n" + result + "\n" + e.ToString());
        }

        if (jsonObj != null)
        {
            switch (jsonObj.status)
            {
                case "1":
                    recordMonitor = jsonObj;
                    break;
                //-2 未查询到数据
                case "-2":
                    recordMonitor = new RecordMonitor();
                    recordMonitor.data = new RMData();
                    break;
                case "-1":
                case "-3":
                default:
                    recordMonitor = new RecordMonitor();
                    recordMonitor.data = new RMData();
                    Debug.LogError("GetRecordMonitorERR2:" + jsonObj.status + " " + jsonObj.errmsg);
                    break;
            }
        }
        else
        {
            // The fetch is retried once when the reply cannot be parsed. retryNum is never reset,
            // so later InitCam calls get no retry.
            if (retryNum < 1)
            {
                ++retryNum;
                GetRecordMonitor();
            }
        }
    }
    #endregion

}
