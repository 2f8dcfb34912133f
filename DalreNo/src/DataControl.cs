/*
 * Runs the UI of the simulation screen. Start hooks up the button callbacks. LoadCar places a car
 * prefab under "3DUI", and GetCar then waits for the end of the frame before it caches that car
 * and its cameras. Start and Debug check that a built car with an RCU part exists and then pass
 * control to PythonControl; StartOrStop switches the button sprites and locks the navigation
 * buttons. Each frame, Update counts FPS and, once Init has run and a car is cached, refreshes the
 * sensor rows and the time and score. Panel positions and visibility are saved in PlayerPrefs
 * under the object name plus "_pos" or "_state".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using DalreNo;

/// <summary>
/// Derives from Translatable, and T(...) is used for every user-facing message string.
/// </summary>
public class DataControl : Translatable
{
    [SerializeField] UISprite sensorData;
    /// <summary>
    /// Second child of sensorData, found in Start. Its alpha hides the row list alone, while
    /// sensorData's alpha hides the whole panel.
    /// </summary>
    UISprite sensorDataContent;
    [SerializeField] UITexture miniMap;
    [SerializeField] UISprite sensorClose;
    [SerializeField] UISprite miniPointSp;
    [SerializeField] UILabel sensorTitle;


    private Dictionary<UILabel, SensorBase> datas = new Dictionary<UILabel, SensorBase>();
    private Dictionary<Transform, SignBase> signEvents = new Dictionary<Transform, SignBase>();
    /// <summary>
    /// One entry per visible row, linking a motor or sensor to its value label. Entries are added
    /// only on the first opening of the panel, and UpdatePanel calls UpdateData on each one.
    /// </summary>
    private List<SensorData> sensorDatas = new List<SensorData>();
    float minMapScale;

    CarHJ car;
    public SignBase[] signs;

    /// <summary>
    /// Holds the second Camera found under the car in GetCar. The first camera found is skipped.
    /// </summary>
    Camera AICamera;
    [SerializeField] GameObject aiCameraUI;
    [SerializeField] Camera uiCamera;
    /// <summary>
    /// Makes the first "No Sensor" case silent once. The automatic reopen from InitPanelPosition
    /// can hit this case for a car with no motors and no sensors.
    /// </summary>
    bool showSensorDataFirst = true;

    bool initialized = false;

    RenderTexture renderTexture;
    [SerializeField] UILabel userName;
    [SerializeField] TimeAndScore timeAndScore;
    [SerializeField] UISprite maps;
    [SerializeField] UISprite startBtn;
    [SerializeField] UISprite dataBtn;
    [SerializeField] UISprite programBtn;
    [SerializeField] UISprite buildBtn;
    [SerializeField] UISprite debugBtn;
    [SerializeField] UISprite backBtn;
    [SerializeField] UISprite mapBtn;
    UISprite mapBuildBtn;
    [SerializeField] ConfirmBox confirmBox;


    void Start()
    {
        // Child index 1 is taken as the row container. ShowHideSensorPanel also reads its children
        // by index.
        sensorDataContent = sensorData.transform.GetChild(1).GetComponent<UISprite>();
        pythonControl = FindObjectOfType<PythonControl>();
        // When a drag ends, the panel's position is saved so that ShowHideSensorPanel and
        // InitSecondPanel can restore it later.
        UIEventListener.Get(miniMap.gameObject).onDragEnd = OnPanelDragEnd;
        UIEventListener.Get(sensorData.gameObject).onDragEnd = OnPanelDragEnd;

        UIEventListener.Get(sensorClose.gameObject).onClick = OnSensorSwitchClicked;

        UIEventListener.Get(buildBtn.gameObject).onClick = GoBuild;
        UIEventListener.Get(dataBtn.gameObject).onClick = OnShowHideClicked;

        UIEventListener.Get(programBtn.gameObject).onClick = ShowProgram;
        UIEventListener.Get(startBtn.gameObject).onClick = StartSimulation;
        UIEventListener.Get(debugBtn.gameObject).onClick = StartDebug;

        // Runs only when the scene was entered from MapBuild. It shows the MapBuild button, moves
        // the debug button to its right, and swaps the back button to the "main" sprite set.
        if (Public.instance.previousScene != null && Public.instance.previousScene[0].Equals("MapBuild"))
        {
            mapBuildBtn = debugBtn.transform.parent.Find("MapBuild").GetComponent<UISprite>();
            UIEventListener.Get(mapBuildBtn.gameObject).onClick = (GameObject gameObject) =>
                {
                    LuaManager.instance.DoString(@"
                        SceneManager.LoadScene('MapBuild')");
                };
            mapBuildBtn.alpha = 1;
            mapBuildBtn.GetComponent<UIButton>().defaultColor = Color.white;

            // The anchors are relative to the right edge of mapBuildBtn (relative 1). Offsets 47
            // and 125 give the debug button a width of 78 px, starting 47 px right of that edge.
            debugBtn.SetAnchor(mapBuildBtn.transform);
            debugBtn.leftAnchor.Set(1, 47);
            debugBtn.rightAnchor.Set(1, 125);
            backBtn.spriteName = "main";
            UIButton ubt = backBtn.GetComponent<UIButton>();
            ubt.normalSprite = "main";
            ubt.hoverSprite = "main-hover";
            ubt.pressedSprite = "main-press";
            ubt.disabledSprite = "main-unactive";
        }

        ShowUserInfo();
        sensorTitle.text = T("Data panel");

        EventInfo eventInfo = Public.instance.eventInfo;
        if (eventInfo != null)
        {
            // Any round type other than 0 hides the map button. With no eventInfo, the button
            // stays visible.
            if (eventInfo.roundInfo.round_type != 0)
                mapBtn.gameObject.SetActive(false);
        }
    }
    #region Event

    private void ShowUserInfo()
    {
        EventInfo eventInfo = Public.instance.eventInfo;
        UserInfo userInfo = Public.instance.userInfo;
        if (eventInfo != null && userInfo != null)
        {
            // The name banner is filled only for round types 1 and 2. For other types, the label
            // keeps its text from the scene.
            if (eventInfo.roundInfo.round_type == 1 || eventInfo.roundInfo.round_type == 2)
            {
                this.userName.text = userInfo.real_name + T("participate") + eventInfo.event_title + "-" + eventInfo.gameInfo.game_name;
            }
        }

    }

    #endregion
    public void Init()
    {
        // InitCar may start LoadCar, but the car field is only set a frame later by GetCar. Update
        // therefore also waits for car, not only for initialized.
        InitCar();
        signs = FindObjectsOfType<SignBase>();
        initialized = true;
    }

    void OnPanelDragEnd(GameObject go)
    {
        // The value is saved as "x,y" with the default float formatting, and ShowHideSensorPanel
        // and InitSecondPanel split it on the comma.
        PlayerPrefs.SetString(go.name + "_pos", go.transform.localPosition.x + "," + go.transform.localPosition.y);
        PlayerPrefs.Save();
    }
    void ShowProgram(GameObject o)
    {
        LuaManager.instance.DoString("Program:ShowClicked()");
    }
    void StartSimulation(GameObject o)
    {
        // A run needs a built car and an RCU part under it. If either is missing, a message box is
        // shown and PythonControl is never called.
        if (CarHJ.GetInstance() == null)
        {
            MessageBox messageBox0 = FindObjectOfType<MessageBox>();
            messageBox0.title = T("Message");
            messageBox0.message = T("Build first");
            messageBox0.Open();
            return;
        }
        else if (!IsRCUExit(CarHJ.GetInstance().transform))
        {
            MessageBox messageBox = FindObjectOfType<MessageBox>();
            if (messageBox != null)
            {
                messageBox.message = T("Add RCU");
                messageBox.title = T("Message");
                messageBox.Open();
            }
            return;
        }
        // false selects a normal run, while StartDebug passes true. PythonControl is expected to
        // call StartOrStop back, and that call swaps the sprites.
        pythonControl.OnStartClicked(false);
    }
    void StartDebug(GameObject o)
    {
        if (CarHJ.GetInstance() == null)
        {
            MessageBox messageBox0 = FindObjectOfType<MessageBox>();
            messageBox0.title = T("Message");
            messageBox0.message = T("Build first");
            messageBox0.Open();
            return;
        }
        else if (!IsRCUExit(CarHJ.GetInstance().transform))
        {
            MessageBox messageBox = FindObjectOfType<MessageBox>();
            if (messageBox != null)
            {
                messageBox.message = T("Add RCU");
                messageBox.title = T("Message");
                messageBox.Open();
            }
            return;
        }
        pythonControl.OnStartClicked(true);
    }
    /// <summary>
    /// Found once in Start. StartOrStop reads its debug flag, and Update reads its running and
    /// debug flags.
    /// </summary>
    PythonControl pythonControl;

    bool IsRCUExit(Transform target)
    {
        // Depth-first search over every descendant, returning at the first name with the prefix.
        // For example, car → chassis → "BE-5148(Clone)" is found at the second level.
        foreach (Transform item in target)
        {
            if (item.name.StartsWith("BE-5148"))
                return true;
            else
            {
                // Leaves are not searched further. Only children that have children of their own
                // start a recursive call.
                if (item.childCount > 0)
                    if (IsRCUExit(item))
                        return true;
            }
        }
        return false;
    }

    public void StartOrStop(bool start, bool debug)
    {
        if (CarHJ.GetInstance() == null)
        {
            MessageBox messageBox0 = FindObjectOfType<MessageBox>();
            messageBox0.title = T("Message");
            messageBox0.message = T("Build first");
            messageBox0.Open();
            return;
        }
        if (start)
        {
            // A running program disables build, back, program and MapBuild so the scene cannot be
            // left during a run.
            SetBtnEnable(false);
            if (debug)
            {
                UIButton ubt = debugBtn.GetComponent<UIButton>();
                ubt.hoverSprite = "stop-hover";
                ubt.pressedSprite = "stop-press";
                ubt.normalSprite = "stop";
                debugBtn.spriteName = "stop";
            }
            else
            {
                UIButton ubt = startBtn.GetComponent<UIButton>();
                ubt.hoverSprite = "stop-hover";
                ubt.pressedSprite = "stop-press";
                ubt.normalSprite = "stop";
                startBtn.spriteName = "stop";
            }
        }
        else
        {
            SetBtnEnable(true);
            // On stop, pythonControl.debug chooses which button gets its sprites back. So the flag
            // must still show the mode of the run that is ending when this method is called.
            if (pythonControl.debug)
            {
                UIButton ubt = debugBtn.GetComponent<UIButton>();
                ubt.hoverSprite = "debug-hover";
                ubt.pressedSprite = "debug-press";
                ubt.normalSprite = "debug";

                debugBtn.spriteName = "debug";
            }
            else
            {
                UIButton ubt = startBtn.GetComponent<UIButton>();
                ubt.hoverSprite = "start-hover";
                ubt.pressedSprite = "start-press";
                ubt.normalSprite = "start";
                startBtn.spriteName = "start";
            }
        }
    }

    void SetBtnEnable(bool enable)
    {
        // NGUI takes clicks through the BoxCollider, so turning the collider off blocks input
        // while the button stays visible.
        buildBtn.GetComponent<BoxCollider>().enabled = enable;
        backBtn.GetComponent<BoxCollider>().enabled = enable;
        programBtn.GetComponent<BoxCollider>().enabled = enable;
        if (mapBuildBtn)
        {
            mapBuildBtn.GetComponent<BoxCollider>().enabled = enable;
            mapBuildBtn.gameObject.SetActive(false);
            mapBuildBtn.gameObject.SetActive(true);
        }

        // Turning each button off and on again makes its OnDisable and OnEnable handlers run once
        // more after the collider change.
        backBtn.gameObject.SetActive(false);
        backBtn.gameObject.SetActive(true);
        programBtn.gameObject.SetActive(false);
        programBtn.gameObject.SetActive(true);
        buildBtn.gameObject.SetActive(false);
        buildBtn.gameObject.SetActive(true);
    }

    void OnSensorSwitchClicked(GameObject go)
    {
        // Flips between 1 and 0, assuming the alpha starts at exactly 0 or 1. The sprite check
        // below compares against exactly 1.
        sensorDataContent.alpha = 1 - sensorDataContent.alpha;

        UISprite sp = sensorData.transform.Find("Bar").Find("Switch").GetComponent<UISprite>();
        if (sensorDataContent.alpha == 1)
        {
            sp.spriteName = "SensorSwitch-2";
        }
        else
        {
            sp.spriteName = "SensorSwitch";
        }
    }

    void OnShowHideClicked(GameObject go)
    {
        if (CarHJ.GetInstance() == null)
        {
            MessageBox messageBox0 = FindObjectOfType<MessageBox>();
            messageBox0.title = T("Message");
            messageBox0.message = T("Build first");
            messageBox0.Open();
            return;
        }
        // With no motors and no sensors, the panel is not opened. Only the second and later
        // attempts show the two-second "No Sensor" message.
        if (car.motors.Count == 0 && car.pSensors.Count == 0)
        {
            if (showSensorDataFirst)
            {
                showSensorDataFirst = false;
                return;
            }
            MsgBox.ShowMsg(T("No Sensor"), 2f);
            return;
        }
        // Toggles the current panel alpha, so 0 becomes 1 (open) and 1 becomes 0 (closed).
        float alpha = 1 - sensorData.alpha;
        sensorData.alpha = alpha;
        ShowHideSensorPanel(alpha);
        // Saves 1 or 0. InitPanelPosition reads sensorData.name + "_state", so this key matches
        // only when that object is named SensorData.
        PlayerPrefs.SetInt("SensorData_state", (int)alpha);
        if (alpha == 1)
        {
            dataBtn.spriteName = "sensordata-press";
            UIButton button = dataBtn.GetComponent<UIButton>();
            if (button)
            {
                // While the panel is open, all three button states use the pressed sprite, so the
                // button looks held down.
                button.normalSprite = "sensordata-press";
                button.hoverSprite = "sensordata-press";
                button.pressedSprite = "sensordata-press";
            }

        }
        else
        {
            dataBtn.spriteName = "sensordata-hover";
            UIButton button = dataBtn.GetComponent<UIButton>();
            if (button)
            {
                button.normalSprite = "sensordata";
                button.hoverSprite = "sensordata-hover";
                button.pressedSprite = "sensordata-press";
            }

        }
        PlayerPrefs.Save();
    }

    public void InitCar()
    {
        // A car is loaded only when both a saved prefab name and RoboObj.robotOri exist. Otherwise
        // the scene starts without a car.
        if (!string.IsNullOrEmpty(RoboObj.carName) && RoboObj.robotOri != null)
        {
            LoadCar(RoboObj.carName);
        }
    }

    public void LoadCar(string carName)
    {
        Transform transform = GameObject.Find("3DUI").transform;
        // Destroy takes effect only at the end of the frame, so the old car still exists during
        // this frame. This is why GetCar waits before it reads CarHJ.GetInstance().
        CarHJ car0 = transform.GetComponentInChildren<CarHJ>();
        if (car0 != null)
        {
            Destroy(car0.gameObject);
        }
        // The prefab is loaded from Resources/Prefab/Car/<carName>. Its cloned name gets
        // "(Clone)", which GoBuild and GoCarShop remove again.
        GameObject go = Instantiate(Resources.Load("Prefab/Car/" + carName)) as GameObject;
        go.transform.parent = transform.transform;
        // Sets the world position, not the local one, to (0, 0.35, 0), whatever the position of
        // the 3DUI parent.
        go.transform.position = Vector3.up * 0.35f;
        ShowBtn();
    }

    public IEnumerator GetCar()
    {
        // Waits until the end of the frame so that the old car from LoadCar is gone and
        // GetInstance returns the new one.
        yield return new WaitForEndOfFrame();
        car = CarHJ.GetInstance();
        if (car != null)
        {
            Camera[] cameras = car.GetComponentsInChildren<Camera>();
            // The AI camera is taken only when there are at least two cameras. With one camera,
            // AICamera stays unassigned.
            if (cameras != null && cameras.Length > 1)
            {
                AICamera = cameras[1];
            }
            StartCoroutine(InitPanelPosition());
        }
    }

    public void ShowBtn()
    {
        // Shows five buttons. Back and map are left as they are, and MapBuild is handled in Start.
        buildBtn.alpha = 1;
        dataBtn.alpha = 1;
        programBtn.alpha = 1;
        startBtn.alpha = 1;
        debugBtn.alpha = 1;
        StartCoroutine(GetCar());
    }

    IEnumerator InitPanelPosition()
    {
        // Waits for the end of the frame and then two more frames before it restores the panel
        // state. It then calls OnShowHideClicked, which toggles the panel, so a panel that starts
        // hidden becomes open.
        yield return new WaitForEndOfFrame();

        int i = PlayerPrefs.GetInt(sensorData.name + "_state", 0);

        yield return null;
        yield return null;
        if (i == 1)
        {
            OnShowHideClicked(dataBtn.gameObject);
        }
    }

    #region Sensor

    void Update()
    {
        // FPS is counted even before Init and before a car exists. Only the panel and score
        // updates wait for those.
        GetFps();
        if (!initialized)
            return;
        if (car == null)
        {
            return;
        }
        UpdatePanel();
        // Time and score advance only while a run is active and one of the buttons shows a stop
        // sprite.
        if (pythonControl.running || pythonControl.debug)
        {
            if (startBtn.spriteName.Contains("stop") || debugBtn.spriteName.Contains("stop"))
            {
                UpdateTimeAndScore();
            }
        }
    }
    private void OnDestroy()
    {
        // SensorBase.textures and meshRenders are static, so they outlive this scene. Destroying
        // and clearing them here stops the next load of the scene from collecting stale entries.
        foreach (var texture in SensorBase.textures.Values)
        {
            Destroy(texture);
        }
        SensorBase.textures.Clear();
        SensorBase.meshRenders.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// 更新时间和得分
    /// </summary>
    public void UpdateTimeAndScore()
    {
        // Copies the car's running time first and then its score into the TimeAndScore display.
        timeAndScore.Time = car.runningTime;
        UpdateScore();
    }

    /// <summary>
    /// 更新分数显示
    /// </summary>
    public void UpdateScore()
    {
        // Only the score is copied here, so callers can refresh the score without touching the
        // time.
        timeAndScore.Score = car.score;
    }

    //Fps
    public float showTime = 1.0f;//设置一秒显示一次帧率  
    public UILabel tvFpsInfo;
    int count = 0;
    private float deltaTime = 0;

    private void GetFps()
    {
        // Counts frames until showTime seconds have built up. For example, 58 frames in 1.02 s
        // gives 56.86, which is shown as 56 by truncation, and 59.7 is shown as 60.
        count++;
        deltaTime += Time.deltaTime;
        if (deltaTime >= showTime)
        {
            float fps = count / deltaTime;
            tvFpsInfo.text = (int)(fps > 59.5f ? 60 : fps) + "";
            count = 0;
            deltaTime = 0;
        }
    }

    #endregion

    #region SensorData
    /// <summary>
    /// 数据显示面板开关
    /// </summary>
    public void ShowHideSensorPanel(float alpha)
    {
        // With no car cached, nothing happens and the alpha is not applied. The Unity null check
        // also treats a destroyed car as missing.
        if (!car)
            return;
        sensorData.alpha = alpha;
        datas.Clear();
        if (sensorData.alpha == 1)
        {
            int motorCount = car.motors.Count;
            int sCount = 0;
            int flag = 0;
            HashSet<SensorBase> sensorBases = new HashSet<SensorBase>();
            // The row container has 14 fixed slots, so any motor or sensor after the 14th is not
            // shown. Row i sits at y = -(i·45+30), for example -30 for row 0 and -165 for row 3.
            for (int i = 0; i < 14; i++)
            {
                var ci = sensorData.transform.GetChild(1).GetChild(i);
                ci.transform.localPosition = Vector3.down * (i * 45 + 30);
                // Rows are filled and sensorDatas is built only on the first opening. Later
                // openings only move the rows again and show the AI camera panel.
                if (!initSensorItemPosition)
                {

                    UILabel sname = ci.GetChild(0).GetComponent<UILabel>();
                    UILabel sValue = ci.GetChild(1).GetComponentInChildren<UILabel>();
                    UISprite sp = ci.GetComponent<UISprite>();

                    if (i < (car.motors.Count + car.pSensors.Count))
                    {
                        sp.alpha = 0;
                        // Motors take the first rows. motorCount goes down once for each motor
                        // row, so for 2 motors rows 0 and 1 take motors, and row 2 falls through
                        // to the sensor branch with t = 0.
                        if (motorCount > 0)
                        {
                            int j = 0;
                            foreach (var item in car.motors.Values)
                            {
                                if (i == j++)
                                {
                                    sname.text = item.GetSensorName();
                                    sValue.text = "0";
                                    motorCount--;
                                    sensorDatas.Add(new SensorData(item.port, item, sValue, false));
                                    sp.alpha = 1;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            sCount = 0;
                            // t is the sensor index for this row, and flag adds 1 after an AI
                            // camera is skipped. For example, with 1 motor and sensors [A,
                            // AICamera, B]: row 1 gets A, row 2 hands the camera to
                            // InitSecondPanel and gets B, and row 3 stays hidden.
                            int t = i - car.motors.Count + flag; ;
                            foreach (var item in car.pSensors.Values)
                            {
                                if (t == sCount)
                                {
                                    if (sensorBases.Contains(item))
                                        continue;
                                    // An AI camera gets its own panel instead of a row, so the
                                    // loop moves on to the next sensor and uses it for the same
                                    // row.
                                    if (item.GetType().Equals(typeof(AICamera)))
                                    {
                                        InitSecondPanel(sname, "AICamera");
                                        t++;
                                        sCount++;
                                        flag = 1;
                                        continue;
                                    }
                                    sname.text = item.GetSensorName();
                                    sValue.text = "0";
                                    sensorDatas.Add(new SensorData(item.port, item, sValue, false));
                                    sensorBases.Add(item);
                                    sp.alpha = 1;
                                    break;
                                }
                                sCount++;
                            }


                        }
                    }
                    else
                    {
                        sp.alpha = 0;
                    }
                    // 初始为显示状态
                    sensorDataContent.alpha = 1;
                }
                else if (FindObjectOfType<AICamera>() != null)
                {
                    aiCameraUI.SetActive(true);
                }
            }

            // Each row is 45 px high plus 15 px of margin, so 3 rows give a height of 150.
            sensorDataContent.height = sensorDatas.Count * 45 + 15;
            sensorData.alpha = 1;
            // Restores the saved position, defaulting to "0,0". TryParse leaves a coordinate at 0
            // when it cannot parse the text, and a value with no comma throws inside the try and
            // is logged.
            string[] strings = PlayerPrefs.GetString(sensorData.name + "_pos", "0,0").Split(',');
            try
            {
                float.TryParse(strings[0], out float x);
                float.TryParse(strings[1], out float y);
                sensorData.transform.localPosition = new Vector2(x, y);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            // If the panel's origin falls outside the UI camera's viewport, for example after a
            // change of screen size, it is moved back to the centre.
            Vector2 v8 = uiCamera.WorldToViewportPoint(sensorData.transform.position);
            if (v8.x < 0 || v8.x > 1 || v8.y < 0 || v8.y > 1)
            {
                sensorData.transform.localPosition = Vector3.zero;
            }
            initSensorItemPosition = true;
        }
        else
        {
            aiCameraUI.SetActive(false);
            // Hiding the panel saves its position, just as dragging it does.
            PlayerPrefs.SetString(sensorData.name + "_pos", sensorData.transform.localPosition.x + "," + sensorData.transform.localPosition.y);
            PlayerPrefs.Save();
        }

    }

    /// <summary>
    /// Set after the first opening, and tells ShowHideSensorPanel not to build the rows and
    /// sensorDatas again.
    /// </summary>
    bool initSensorItemPosition = false;


    void InitSecondPanel(UILabel lab, string type)
    {
        Transform pannel;

        // Both branches use aiCameraUI as the panel.
        int i = PlayerPrefs.GetInt(type + "_state", 0);

        if (type == "AICamera")
        {
            pannel = aiCameraUI.transform;
            // The AI camera found in the scene sets up its own UI, and the panel's position is
            // saved when a drag ends, like the other panels.
            FindObjectOfType<AICamera>().InitUI(aiCameraUI);
            UIEventListener.Get(aiCameraUI).onDragEnd = OnPanelDragEnd;
        }
        else
        {
            pannel = aiCameraUI.transform;
        }
        pannel.gameObject.SetActive(true);
        // The position is restored only when a saved value exists, and a panel that ends up off
        // screen is moved back to the centre.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(pannel.name + "_pos", "")))
        {
            string[] s = PlayerPrefs.GetString(pannel.name + "_pos").Split(',');
            pannel.localPosition = new Vector2(float.Parse(s[0]), float.Parse(s[1]));
        }

        Vector2 v8 = uiCamera.WorldToViewportPoint(pannel.position);
        if (v8.x < 0 || v8.x > 1 || v8.y < 0 || v8.y > 1)
        {
            pannel.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    void UpdatePanel()
    {
        // Values are updated only while both the panel and its row list are fully visible, which
        // saves UpdateData calls while hidden.
        if (sensorData.alpha == 1 && sensorDataContent.alpha == 1)
        {
            foreach (var item in sensorDatas)
            {
                item.UpdateData();
            }
        }
    }
    public void ResetPR()
    {
        // Passes false to the car's reset.
        car.ResetPR(false);
    }
    #endregion

    #region

    public void GoBuild(GameObject o)
    {
        // fromSim and carName tell the robot build scene which car to edit. When the scene comes
        // back here, InitCar reloads the car by the same name.
        RoboObj.fromSim = true;
        if (CarHJ.GetInstance() != null)
        {
            // Instantiate adds "(Clone)", so removing it gives back the prefab name LoadCar needs,
            // for example "Car(Clone)" becomes "Car".
            RoboObj.carName = CarHJ.GetInstance().gameObject.name.Replace("(Clone)", "");
        }
        SceneManager.LoadScene("robotbuild");
    }

    public void SaveData()
    {
        // Saves the same return state as GoBuild but does not change the scene.
        RoboObj.fromSim = true;
        if (CarHJ.GetInstance() != null)
        {
            RoboObj.carName = CarHJ.GetInstance().gameObject.name.Replace("(Clone)", "");
        }
    }

    public void GoCarShop()
    {
        if (CarHJ.GetInstance() != null)
        {
            // Stores the prefab name but leaves fromSim unchanged, unlike GoBuild.
            RoboObj.carName = CarHJ.GetInstance().name.Replace("(Clone)", "");
        }
        SceneManager.LoadScene("robotshop");
    }

    public void Back()
    {
        LuaManager.instance.DoString(@"GlobalSceneLua:GoHomePage()");
    }

    public void BackHomepage(GameObject o)
    {
        // Clears the static RoboObj state, so InitCar loads no car the next time this scene opens.
        RoboObj.jsonAdd = "";
        RoboObj.DestroyOri();
        RoboObj.carName = "";
        RoboObj.fromSim = false;
        RoboObj.carSize = null;
        StopCamera();
        WebCam.recordMonitor = null;
        // Runs Lua code that resets the map load flag, then clears the program state and reloads
        // the program browser.
        LuaManager.instance.DoString(@"LoadGroundLua.loadMap = false");
        string command = @"
        Program.projectXML = nil
        Program:DeleteTemp()
        Program.browser:Reload(true)
        Program:SetLanguage()
        ";
        LuaManager.instance.DoString(command);
        // Deletes the temp project file under persistentDataPath, with the path built using
        // backslashes.
        System.IO.File.Delete(Application.persistentDataPath + "\\Temp\\temp.rsr");

        LoadScene();
    }

    void LoadScene()
    {
        // Returns to Practice or homepage if the scene came from there. Any other previous scene,
        // or none, leads to Mainpage and its panel.
        if (Public.instance.previousScene != null)
        {
            if (Public.instance.previousScene[0] == "Practice")
            {
                LuaManager.instance.DoString(@"
        Director:LoadScene('Practice', function()
                        PracticePanel:Show()
                    end)");
            }
            else if (Public.instance.previousScene[0] == "homepage")
            {
                LuaManager.instance.DoString(@"
        Director:LoadScene('homepage', function()
                        HomePanel:Show()
                        HomePanel:GetEvents()
                    end)");
            }
            else
            {
                LuaManager.instance.DoString(@"
        Director:LoadScene('Mainpage', function()
                        MainPanel:Show()
                    end)");
            }
        }
        else
        {
            LuaManager.instance.DoString(@"
        Director:LoadScene('Mainpage', function()
                        MainPanel:Show()
                    end)");
        }

    }

    void StopCamera()
    {
        WebCam.GetInstance().StopRun();
    }

    public void Quie()
    {
        Application.Quit();
    }

    public void ShowOrHideMaps()
    {
        // Flips the maps alpha between 0 and 1.
        maps.alpha = 1 - maps.alpha;
    }
    #endregion
}
