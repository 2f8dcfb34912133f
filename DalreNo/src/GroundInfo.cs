/*
 * Holds a field's run limits and score settings and turns a finished run's duration and task score
 * into a final score. Awake can run an attached Lua script in its own table. Start wires up scene
 * objects (orbit camera, 3D view background, car size, FPS label) and, on "2.0" fields, builds
 * per-sensor-type coefficient tables from SensorInfo. Update stops the run through PythonControl
 * once a time or failure limit is passed. GetFinalScore caps the duration and picks a scoring rule
 * by mapVersion: a time bonus checked against sign states, a postfix formula that may use sensor
 * counts and coefficients cached on first use, or the Lua function bound in Awake. Every method
 * and constructor first reads a static XLua delegate; methods hand all their work to it when it is
 * set, while constructors call it and carry on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 任务地面信息
/// </summary>
public class GroundInfo : Translatable
{
    /// <summary>
    /// Each of these static delegates is read at the top of the method with the same name. When one
    /// is non-null, the method returns whatever the delegate does and its own body is skipped.
    /// </summary>
    private static XLua.__XLua_Gen_Delegate0 __Hotfix0_Awake;
    private static XLua.__XLua_Gen_Delegate0 __Hotfix0_Start;
    private static XLua.__XLua_Gen_Delegate0 __Hotfix0_Update;
    private static XLua.__XLua_Gen_Delegate426 __Hotfix0_GetFinalScore;
    private static XLua.__XLua_Gen_Delegate293 __Hotfix0_CalculateScorePointCount0;
    private static XLua.__XLua_Gen_Delegate293 __Hotfix0_CalculateScorePointCount11;
    private static XLua.__XLua_Gen_Delegate426 __Hotfix0_CalculateScorePointCount20;
    private static XLua.__XLua_Gen_Delegate426 __Hotfix0_CalculateScorePointCount30;
    private static XLua.__XLua_Gen_Delegate279 __Hotfix0_GetFormulaResult;
    /// <summary>
    /// Unlike the method hooks, the constructor hook is called and then construction continues
    /// normally.
    /// </summary>
    private static XLua.__XLua_Gen_Delegate0 _c__Hotfix0_ctor;

    //地面信息脚本
    public TextAsset luaScript;

    //单场比赛时限，单位：秒，默认-1表示无限制
    public int SimulationTime;

    //允许失败次数，默认-1表示无限制
    public int failNum;

    #region 分数计算
    
    /// <summary>
    /// 剩余时长计分系数
    /// </summary>
    public float durationScoreRatio = 0.1f;

    #endregion

    //地图版本
    public string mapVersion;

    #region 2.0版地面
    
    //小车尺寸
    public float[] robotSize;

    //相机信息
    public float[] cameraInfo;

    //相机背景颜色
    public Color cameraBackground = new Color(238f / 255f, 238f / 255f, 238f / 255f);

    //fps标签颜色
    public Color fpsLabColor = new Color(0f / 255f, 100f / 255f, 164f / 255f);

    //耐力赛模式下，时间转分数的任务列表  绝对/相对
    public int[] durationScoreTask;

    //最终分数计算公式
    public string formula;

    //评分任务顺序
    public int[] taskSequence;

    #endregion
    
    #region 3.0版地面

    //车辆起始位置
    public Vector3 StartPointPosition;

    //车辆起始方向
    public Vector3 StartPointRotation;
    #endregion
    
    /// <summary>
    /// Looked up in Start; Update reads python.running every frame, so a scene without a
    /// PythonControl fails there.
    /// </summary>
    private PythonControl python;

    /// <summary>
    /// Read only by Start, and only when mapVersion is "2.0". Each entry supplies one sensor type's
    /// count-to-coefficient table and its out-of-range values.
    /// </summary>
    [Tooltip("传感器数量对应系数"), SerializeField]
    public SensorCoefficients[] SensorInfo;

    /// <summary>
    /// Set in Start and never cleared here, so the limit checks below run on every frame after
    /// Start.
    /// </summary>
    private bool timing;
    
    #region 分数计算参数
    /// <summary>
    /// -1 means not counted yet. Each count is taken once by scene search and then reused for every
    /// later call on this instance.
    /// </summary>
    private int sensorCountCSB = -1;
    /// <summary>
    /// These counts are filled the same way as sensorCountCSB, by their "...S" token, their "...X"
    /// token, or either ALL token, whichever comes first.
    /// </summary>
    private int sensorCountCD = -1;
    private int sensorCountCP = -1;
    private int sensorCountGD = -1;
    private int sensorCountYS = -1;
    private int sensorCountMD = -1;
    /// <summary>
    /// Sum of the six per-type counts. It is set by "ALLS" or "ALLX", whichever comes first, and
    /// reused afterwards.
    /// </summary>
    private int sensorCountALL = -1;

    /// <summary>
    /// -1 means not resolved yet. A table entry that really equals -1 can never be cached, so it is
    /// looked up again on each use.
    /// </summary>
    private float sensorXCSB = -1;
    private float sensorXCD = -1;
    private float sensorXCP = -1;
    private float sensorXGD = -1;
    private float sensorXYS = -1;
    private float sensorXMD = -1;
    /// <summary>
    /// Coefficient for the combined GuangDian plus YanSe count; there is no separate count field
    /// for that pair.
    /// </summary>
    private float sensorXGY = -1;
    /// <summary>
    /// Coefficient looked up with the ALL total rather than with any single type's count.
    /// </summary>
    private float sensorXALL = -1;
    #endregion
    
    #region 计算参数对应系数
    //不同的传感器参数对应的系数
    private Dictionary<SensorCoefficients.SensorType, Dictionary<int, float>> sensorCS = new Dictionary<SensorCoefficients.SensorType, Dictionary<int, float>>();

    /// <summary>
    /// Keeps the whole entry per type so lookups that miss the table can fall back to its min or
    /// max coefficient.
    /// </summary>
    private Dictionary<SensorCoefficients.SensorType, SensorCoefficients> SensorCoefficientDic = new Dictionary<SensorCoefficients.SensorType, SensorCoefficients>();
    #endregion   
    
    /// <summary>
    /// Per-instance Lua table that receives the script's top-level names. Each GroundInfo with a
    /// script creates its own table in Awake.
    /// </summary>
    private XLua.LuaTable scriptEnv;
    /// <summary>
    /// Obtained from the LuaManager singleton in Awake, and only set when a script is assigned.
    /// </summary>
    private XLua.LuaEnv luaEnv;
    /// <summary>
    /// Bound from the script in Awake and called by CalculateScorePointCount30 with the capped
    /// duration and the task score.
    /// </summary>
    private Func<float, float, float> luaGetFinalScore;
    
    /// <summary>
    /// Runs the field script once in its own table, before Start and before any score is asked for.
    /// </summary>
    void Awake()
    {
        // The static is copied to a local first, so the null check and the call use the same
        // delegate.
        var __Hotfix0_Awake1 = __Hotfix0_Awake;
        if (__Hotfix0_Awake1 != null) {
            __Hotfix0_Awake1(this);
            return;
        }
        // A Unity object tests false when unassigned. Without a script none of the Lua fields are
        // set, and scoring on "3.0" or unknown versions returns the plain score.
        if (luaScript)
        {
            // This GroundInfo keeps the environment reference but does not dispose of it; only the
            // metatable handle is released below.
            luaEnv = DalreNo.SingletonObject<DalreNo.LuaManager>.instance.LuaEnvInstance;
            scriptEnv = luaEnv.NewTable();

            // 为每个脚本设置一个独立的环境，可一定程度上防止脚本间全局变量、函数冲突
            var meta = luaEnv.NewTable();
            // Names the script does not define resolve to Lua globals; names it assigns stay in
            // scriptEnv.
            meta.Set("__index", luaEnv.Global);
            // Set before the script runs, so global lookups made while the script is loading
            // already fall through to luaEnv.Global.
            scriptEnv.SetMetaTable(meta);
            // Only the Lua-side reference is needed after SetMetaTable, so the C# handle is
            // released here.
            meta.Dispose();

            // The script can reach this GroundInfo as self.
            scriptEnv.Set("self", this);
            // The chunk runs with scriptEnv as its environment, so its top-level assignments land
            // in that table. An error raised by the script ends Awake here, before
            // luaGetFinalScore is read.
            luaEnv.DoString(luaScript.text, "GroundInfo", scriptEnv);

            // Stays null if the script defines no luaGetFinalScore; CalculateScorePointCount30
            // then returns score unchanged.
            scriptEnv.Get("luaGetFinalScore", out luaGetFinalScore);
        }
    }

    // Use this for initialization
    void Start()
    {
        var __Hotfix0_Start1 = __Hotfix0_Start;
        if (__Hotfix0_Start1 != null) {
            __Hotfix0_Start1(this);
            return;
        }
        // Finds one active PythonControl in the scene. The reference is kept for the per-frame
        // limit checks and is never refreshed.
        python = FindObjectOfType<PythonControl>();

        // Only Update reads this flag.
        timing = true;
        
        //获取传感器数量的系数数据
        if (mapVersion.Equals("2.0"))
        {
            // Only the first entry for each sensor type is kept; later duplicates in SensorInfo
            // are ignored. Other versions leave both tables empty, so every X coefficient resolves
            // to 1.
            foreach (var sc in SensorInfo)
            {
                SensorCoefficients.SensorType type = sc.sType;
                if (!sensorCS.ContainsKey(type))
                {
                    // GetCS builds the count-to-coefficient map, and the whole entry is stored
                    // alongside it for its min and max fallbacks.
                    sensorCS.Add(type, sc.GetCS());
                    SensorCoefficientDic.Add(type, sc);
                }
            }
        }
        
        //初始化场地信息
        {
            //设置初始视角距离
            if (cameraInfo != null && cameraInfo.Length != 0)
            {
                // Only the first OrbitCamera found is configured; a scene without one skips the
                // camera setup silently.
                OrbitCamera orbitCamera = FindObjectOfType<OrbitCamera>();
                if (orbitCamera)
                {
                    // Needs at least two entries, even though only a non-empty array is checked.
                    // The second value is raised by 20 before use.
                    orbitCamera.SetCamInfo(cameraInfo[0], cameraInfo[1] + 20);
                }
            }

            //设置模型视窗背景颜色
            Camera cam = GameObject.Find("3DUI").transform.GetComponentInChildren<Camera>();
            // The scene must contain an object named "3DUI", because Find's result is used
            // directly; only a missing Camera under it is tolerated.
            if (cam)
            {
                cam.backgroundColor = cameraBackground;
            }

            //设置小车尺寸
            if (robotSize != null && robotSize.Length != 0)
            {
                // Shared static; a field without robotSize resets it to null so a size from an
                // earlier field does not carry over.
                RoboObj.carSize = robotSize;
            }
            else
            {
                RoboObj.carSize = null;
            }

            //设置fps标签颜色
            UILabel lab = GameObject.Find("FPSLabel").GetComponent<UILabel>();
            // An object named "FPSLabel" with a UILabel must exist as well. Color is a value type,
            // so this comparison with null is always true and both labels are always recoloured.
            if (fpsLabColor != null)
            {
                // Takes the first UILabel under the label's first child, so FPSLabel needs at
                // least one child.
                UILabel label = lab.transform.GetChild(0).GetComponentInChildren<UILabel>();
                lab.color = fpsLabColor;
                label.color = fpsLabColor;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        var __Hotfix0_Update1 = __Hotfix0_Update;
        if (__Hotfix0_Update1 != null) {
            __Hotfix0_Update1(this);
            return;
        }
        // Limits apply only while the program is running. Stopping through OnStartClicked(false)
        // presumably clears running, so the stop and message fire once.
        if (timing && python.running)
        {
            // Both branches apply the same two checks and messages, so mapVersion does not change
            // the limit behaviour here.
            if (string.IsNullOrEmpty(mapVersion))
            {
                // Limits of 0 or -1 disable the check. failNum of 3 stops the run on the third
                // failure, since the run continues only while failedNum < failNum.
                bool timeout = SimulationTime > 0 && CarHJ.GetInstance().runningTime > SimulationTime;
                bool failed = failNum > 0 && !(CarHJ.GetInstance().failedNum < failNum);
                if (timeout || failed)
                {
                    // The run is stopped before the message is shown, on the same frame the limit
                    // is first seen.
                    python.OnStartClicked(false);

                    if (timeout)
                    {
                        // When both limits trip on one frame, only the timeout message is shown.
                        MsgBox.ShowMsg(T("End of timeout"), 3);
                    }
                    else
                    {
                        MsgBox.ShowMsg(T("mission failed2"), 3);
                    }
                }
            }
            else
            {
                bool timeout = SimulationTime > 0 && CarHJ.GetInstance().runningTime > SimulationTime;
                bool failed = failNum > 0 && !(CarHJ.GetInstance().failedNum < failNum);
                if (timeout || failed)
                {
                    python.OnStartClicked(false);

                    if (timeout)
                    {
                        MsgBox.ShowMsg(T("End of timeout"), 3);
                    }
                    else
                    {
                        MsgBox.ShowMsg(T("mission failed2"), 3);
                    }
                }
            }
        }
    }

    #region 计算分数

    /// <summary>
    /// 计算最终得分
    /// </summary>
    /// <param name="duration">总时长</param>
    /// <param name="score">分数</param>
    /// <returns></returns>
    public float GetFinalScore(float duration, float score = 0f)
    {
        var hotfix = __Hotfix0_GetFinalScore;
        if (hotfix != null) {
            return hotfix(this, duration, score);
        }
        // Caps duration so the bonus never goes negative for an overrun. With SimulationTime -1,
        // every positive duration becomes -1 and the bonus is (-1 - -1) * ratio = 0.
        if (duration > SimulationTime)
        {
            // Example: SimulationTime 120 and duration 130 becomes 120. The time bonus is then 0
            // rather than (120 - 130) * 0.1 = -1.
            duration = SimulationTime;
        }

        // A null or empty mapVersion selects field 0 here; without this check both would reach the
        // default script branch of the switch.
        if (string.IsNullOrEmpty(mapVersion))
        {
            // Field 0 rule: the bonus depends only on sign states, and the task score is added
            // afterwards unchanged.
            return CalculateScorePointCount0(duration) + score;
        }
        switch (mapVersion)
        {
            case "1.1":
                // Field 1.1 rule: the bonus depends on the signs listed in durationScoreTask, and
                // is again added to score.
                return CalculateScorePointCount11(duration) + score;

            case "2.0":
                // Here score is passed into the formula, so it counts only if the formula uses the
                // "score" token.
                return CalculateScorePointCount20(duration, score);

            case "3.0":
                // Script rule: without a bound Lua function the result is score alone.
                return CalculateScorePointCount30(duration, score);

            // Unknown versions share the "3.0" script path.
            default:
                return CalculateScorePointCount30(duration, score);
        }
    }

    /// <summary>
    /// 计算最终得分 地面1 比赛结束清零法
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public float CalculateScorePointCount0(float duration)
    {  
        var hotfix = __Hotfix0_CalculateScorePointCount0;
        if (hotfix != null) {
            return hotfix(this, duration);
        }
        bool add_Map = false;
        bool add_duration = true;
        // Requires a DataControl in the scene. Its signs are examined in array order.
        SignBase[] signs = FindObjectOfType<DataControl>().signs;
        // On "map-cz" maps only the first EndPoint found decides; Score signs are ignored.
        if (DalreNo.Public.instance.eventInfo.roundInfo.map_url.Contains("map-cz"))
        {
            foreach (var item in signs)//只要有终点标志即可
            {
                // Exact type match, so subclasses of EndPoint or Score are not recognised by these
                // checks.
                if (item.GetType().Equals(typeof(EndPoint)))
                {
                    // An EndPoint that is not Done ends the search and leaves add_Map false, so no
                    // bonus is paid.
                    if (!item.eState.Equals(SignBase.EvenState.Done))
                        break;
                    add_Map = true;
                    break;
                }
            }
        }
        else
        {
            // Order of signs matters: an unfinished Score before the end point cancels the bonus.
            // Signs after the first unfinished EndPoint are not examined.
            foreach (var item in signs)
            {
                if (item.GetType().Equals(typeof(Score)))
                {
                    if (item.eState.Equals(SignBase.EvenState.Done))
                        continue;
                    // One unfinished Score sign met before the loop stops is enough to drop the
                    // bonus.
                    add_duration = false;
                    break;
                }
                if (item.GetType().Equals(typeof(EndPoint)))
                {
                    if (!item.eState.Equals(SignBase.EvenState.Done))
                        break;
                    // No break here, so a later EndPoint that is not Done stops the loop but
                    // leaves add_Map true.
                    add_Map = true;
                }
            }
        }
        // No end point done means no bonus, even when every Score sign is Done.
        add_duration &= add_Map;

        if (add_duration)
        {
            // Example: SimulationTime 120, capped duration 90 and ratio 0.1 give (120 - 90) * 0.1
            // = 3.
            return (SimulationTime - duration) * durationScoreRatio;
        }
        // Zero means no time bonus; the caller still adds the task score.
        return 0f;
    }

    /// <summary>
    /// 计算最终得分 地面1.1 耐力赛(最后任务非时间相关时)
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public float CalculateScorePointCount11(float duration)
    {
        var hotfix = __Hotfix0_CalculateScorePointCount11;
        if (hotfix != null) {
            return hotfix(this, duration);
        }
        // Starts true, so an empty durationScoreTask array also pays the bonus.
        bool add = true;
        SignBase[] signs = FindObjectOfType<DataControl>().signs;
        
        //去掉空白的sign(未设置音乐和坐标移动的signBase)
        List<SignBase> _signs = new List<SignBase>();
        // Signs carrying EmptySignBase do not count when offsets are measured.
        for (int i = 0; i < signs.Length; i++)
        {
            // Signs without EmptySignBase are kept in their original order, which the offsets
            // below rely on.
            if (signs[i].GetComponent<EmptySignBase>() == null)
            {
                _signs.Add(signs[i]);
            }
        }
        signs = _signs.ToArray();
        // A null task list pays the bonus unconditionally.
        if (durationScoreTask != null)
        {
            // Every listed offset must point at a Done sign; the first failure stops the loop.
            for (int i = 0; i < durationScoreTask.Length; i++)
            {
                // An offset past the available signs withholds the bonus instead of reading out of
                // range.
                if (durationScoreTask[i] >= signs.Length)
                {
                    add = false;
                    break;
                }
                // Offsets count back from the last remaining sign. With 5 signs and
                // durationScoreTask {0, 2}, signs[4] and signs[2] must both be Done. A negative
                // offset indexes past the end and throws.
                if (!signs[signs.Length - 1 - durationScoreTask[i]].eState.Equals(SignBase.EvenState.Done))
                {
                    add = false;
                    break;
                }
            }
        }
        if (add)
        {
            // Same bonus formula as field 0, using the duration already capped by GetFinalScore.
            return (SimulationTime - duration) * durationScoreRatio;
        }
        return 0f;
    }

    /// <summary>
    /// 计算最终得分 地面2
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public float CalculateScorePointCount20(float duration,float score = 0.0f)
    {
        var hotfix = __Hotfix0_CalculateScorePointCount20;
        if (hotfix != null) {
            return hotfix(this, duration, score);
        }
        // The field 1.1 time bonus is computed first and is available to the formula as
        // "durationScore".
        return GetFormulaResult(duration, score, CalculateScorePointCount11(duration));
    }

    /// <summary>
    /// 计算最终得分 地面3
    /// </summary>
    /// <param name="duration"></param>
    /// <returns></returns>
    public float CalculateScorePointCount30(float duration,float score = 0.0f)
    {
        var hotfix = __Hotfix0_CalculateScorePointCount30;
        if (hotfix != null) {
            return hotfix(this, duration, score);
        }
        // Duration arrives already capped by GetFinalScore.
        if (luaGetFinalScore != null)
        {
            // The script function receives the capped duration and the raw task score, and its
            // return value is used as the final score as is.
            return luaGetFinalScore(duration, score);
        }
        return score;
    }

    /// <summary>
    /// Evaluates formula as comma-separated postfix, e.g. "score,durationScore,+,CSBX,*" yields
    /// (score + durationScore) * CSB coefficient. The result is the bottom of the stack, so extra
    /// operands are ignored and an empty result throws.
    /// </summary>
    private float GetFormulaResult(float duration, float score,float durationScore)
    {
        var __Hotfix0_GetFormulaResult1 = __Hotfix0_GetFormulaResult;
        if (__Hotfix0_GetFormulaResult1 != null) {
            return __Hotfix0_GetFormulaResult1(this, duration, score, durationScore);
        }
        // Operand stack with its top at the end of the list.
        List<float> dataList = new List<float>();
        // formula must be set on this path. Tokens are not trimmed, so "score, +" yields " +",
        // which matches no operator and does not parse as a number, so it is dropped.
        string[] arr = formula.Split(',');
        foreach (string stmp in arr)
        {
            switch (stmp)
            {
                case "+":
                    // An operator with fewer than two operands is skipped, not an error.
                    if (dataList.Count < 2)
                        continue;
                    // Example: "score,duration,+" with score 50 and duration 30 leaves one value,
                    // 80.
                    dataList[dataList.Count - 2] += dataList[dataList.Count - 1];
                    dataList.RemoveAt(dataList.Count - 1);
                    break;

                case "-":
                    if (dataList.Count < 2)
                        continue;
                    // Operand order follows push order: "score,duration,-" gives score minus
                    // duration, for example 50 - 30 = 20.
                    dataList[dataList.Count - 2] -= dataList[dataList.Count - 1];
                    dataList.RemoveAt(dataList.Count - 1);
                    break;

                case "*":
                    if (dataList.Count < 2)
                        continue;
                    // The top two values are replaced by their product, stored in the lower slot.
                    dataList[dataList.Count - 2] *= dataList[dataList.Count - 1];
                    dataList.RemoveAt(dataList.Count - 1);
                    break;

                case "/":
                    if (dataList.Count < 2)
                        continue;
                    // Float division: a zero divisor yields Infinity or NaN, not an exception.
                    dataList[dataList.Count - 2] /= dataList[dataList.Count - 1];
                    dataList.RemoveAt(dataList.Count - 1);
                    break;

                // Token names are case-sensitive and must match exactly.
                case "score":
                    dataList.Add(score);
                    break;

                case "duration":
                    dataList.Add(duration);
                    break;
				
				// Filled by CalculateScorePointCount20 with the field 1.1 time bonus.
				case "durationScore":
                    dataList.Add(durationScore);
                    break;

                //传感器数量和系数
                case "CSBS":
                    // Counts every ChaoShengBo in the scene, not only those on the robot.
                    if(sensorCountCSB == -1)
                    {
                        // FindObjectsOfType returns only active objects, so a disabled sensor is
                        // not counted.
                        sensorCountCSB = FindObjectsOfType<ChaoShengBo>().Length;
                    }
                    dataList.Add(sensorCountCSB);
                    break;
                case "GDS":
                    if (sensorCountGD == -1)
                    {
                        // Same count-once pattern for GuangDian. The cached value is shared with
                        // "GDX", "GYX" and the ALL tokens.
                        sensorCountGD = FindObjectsOfType<GuangDian>().Length;
                    }
                    dataList.Add(sensorCountGD);
                    break;
                case "YSS":
                    if (sensorCountYS == -1)
                    {
                        // The YanSe count is also used by "GYX" and the ALL tokens.
                        sensorCountYS = FindObjectsOfType<YanSe>().Length;
                    }
                    dataList.Add(sensorCountYS);
                    break;
                case "CPS":
                    if (sensorCountCP == -1)
                    {
                        sensorCountCP = FindObjectsOfType<ChuPeng>().Length;
                    }
                    dataList.Add(sensorCountCP);
                    break;
                case "CDS":
                    if (sensorCountCD == -1)
                    {
                        sensorCountCD = FindObjectsOfType<CaiDeng>().Length;
                    }
                    dataList.Add(sensorCountCD);
                    break;
                case "MDS":
                    if (sensorCountMD == -1)
                    {
                        sensorCountMD = FindObjectsOfType<Motor>().Length;
                    }
                    dataList.Add(sensorCountMD);
                    break;
                // Sums the six per-type counts and fills any not yet cached; GY and ALL are not
                // separate components.
                case "ALLS":
                    if (sensorCountALL == -1)
                    {
                        if(sensorCountCSB == -1)
                        {
                            sensorCountCSB = FindObjectsOfType<ChaoShengBo>().Length;
                        }
                        if (sensorCountGD == -1)
                        {
                            sensorCountGD = FindObjectsOfType<GuangDian>().Length;
                        }
                        if (sensorCountYS == -1)
                        {
                            sensorCountYS = FindObjectsOfType<YanSe>().Length;
                        }
                        if (sensorCountCP == -1)
                        {
                            sensorCountCP = FindObjectsOfType<ChuPeng>().Length;
                        }
                        if (sensorCountCD == -1)
                        {
                            sensorCountCD = FindObjectsOfType<CaiDeng>().Length;
                        }
                        if (sensorCountMD == -1)
                        {
                            sensorCountMD = FindObjectsOfType<Motor>().Length;
                        }
                        // Example: 2 ChaoShengBo, 3 GuangDian, 1 YanSe, 2 ChuPeng, 0 CaiDeng and 2
                        // Motor give 10.
                        sensorCountALL = sensorCountCSB + sensorCountGD + sensorCountYS + sensorCountCP + sensorCountCD + sensorCountMD;
                    }
                    dataList.Add(sensorCountALL);
                    break;
                //获取系数
                case "CSBX":
                    if (sensorXCSB == -1)
                    {
                        // Reuses the cached count when there is one, so the coefficient matches
                        // the number "CSBS" pushes.
                        int countCSB = sensorCountCSB;
                        if (sensorCountCSB == -1)
                        {
                            countCSB = FindObjectsOfType<ChaoShengBo>().Length;
                            sensorCountCSB = countCSB;
                        }
                        // Coefficient lookup: an exact count uses its table value. Above the
                        // largest key, maxCoefficient is used; below the smallest, minCoefficient;
                        // between two keys, the value of the nearest key below. A type absent from
                        // SensorInfo gives 1.
                        int maxCount = -1;
                        // Start values that any real key replaces: maxCount only rises and
                        // minCount only falls during the scan.
                        int minCount = 999999;
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.CSB))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.CSB];
                            if (CS.ContainsKey(countCSB))
                            {
                                sensorXCSB = CS[countCSB];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                // With an empty table the scan leaves maxCount at -1, so any
                                // count, even 0, takes maxCoefficient.
                                if (countCSB > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXCSB = SensorCoefficientDic[SensorCoefficients.SensorType.CSB].maxCoefficient;
                                }
                                else if (countCSB < minCount)//小于最小值时，取最小值
                                {
                                    sensorXCSB = SensorCoefficientDic[SensorCoefficients.SensorType.CSB].minCoefficient;
                                }
                                else
                                {
                                    // Example: keys {1, 3, 5} and a count of 4 miss the exact
                                    // lookup. The keys below 4 are 1 and 3, so the value stored
                                    // for key 3 is used.
                                    sensorXCSB = CS[CS.Keys.Where(k => k < countCSB).Max()];
                                }
                            }
                        }
                        else
                        {
                            // Stored as 1 so the type is not looked up again.
                            sensorXCSB = 1;
                        }
                    }
                    dataList.Add(sensorXCSB);
                    break;

                // Same lookup as "CSBX", applied to the GuangDian count and the GD table.
                case "GDX":
                    if (sensorXGD == -1)
                    {
                        int countGD = sensorCountGD;
                        if (sensorCountGD == -1)
                        {
                            countGD = FindObjectsOfType<GuangDian>().Length;
                            sensorCountGD = countGD;
                        }
                        int maxCount = -1;
                        int minCount = 999999;
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.GD))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.GD];
                            if (CS.ContainsKey(countGD))
                            {
                                sensorXGD = CS[countGD];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                if (countGD > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXGD = SensorCoefficientDic[SensorCoefficients.SensorType.GD].maxCoefficient;
                                }
                                else if (countGD < minCount)//小于最小值时，取最小值
                                {
                                    sensorXGD = SensorCoefficientDic[SensorCoefficients.SensorType.GD].minCoefficient;
                                }
                                else
                                {
                                    sensorXGD = CS[CS.Keys.Where(k => k < countGD).Max()];
                                }
                            }
                        }
                        else
                        {
                            sensorXGD = 1;
                        }
                    }
                    dataList.Add(sensorXGD);
                    break;

                // Same lookup as "CSBX", applied to the YanSe count and the YS table.
                case "YSX":
                    if (sensorXYS == -1)
                    {
                        int countYS = sensorCountYS;
                        if (sensorCountYS == -1)
                        {
                            countYS = FindObjectsOfType<YanSe>().Length;
                            sensorCountYS = countYS;
                        }
                        int maxCount = -1;
                        int minCount = 999999;
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.YS))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.YS];
                            if (CS.ContainsKey(countYS))
                            {
                                sensorXYS = CS[countYS];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                if (countYS > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXYS = SensorCoefficientDic[SensorCoefficients.SensorType.YS].maxCoefficient;
                                }
                                else if (countYS < minCount)//小于最小值时，取最小值
                                {
                                    sensorXYS = SensorCoefficientDic[SensorCoefficients.SensorType.YS].minCoefficient;
                                }
                                else
                                {
                                    sensorXYS = CS[CS.Keys.Where(k => k < countYS).Max()];
                                }
                            }
                        }
                        else
                        {
                            sensorXYS = 1;
                        }
                    }
                    dataList.Add(sensorXYS);
                    break;

                // Same lookup as "CSBX", applied to the ChuPeng count and the CP table.
                case "CPX":
                    if (sensorXCP == -1)
                    {
                        int countCP = sensorCountCP;
                        if (sensorCountCP == -1)
                        {
                            countCP = FindObjectsOfType<ChuPeng>().Length;
                            sensorCountCP = countCP;
                        }
                        int maxCount = -1;
                        int minCount = 999999;
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.CP))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.CP];
                            if (CS.ContainsKey(countCP))
                            {
                                sensorXCP = CS[countCP];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                if (countCP > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXCP = SensorCoefficientDic[SensorCoefficients.SensorType.CP].maxCoefficient;
                                }
                                else if (countCP < minCount)//小于最小值时，取最小值
                                {
                                    sensorXCP = SensorCoefficientDic[SensorCoefficients.SensorType.CP].minCoefficient;
                                }
                                else
                                {
                                    sensorXCP = CS[CS.Keys.Where(k => k < countCP).Max()];
                                }
                            }
                        }
                        else
                        {
                            sensorXCP = 1;
                        }
                    }
                    dataList.Add(sensorXCP);
                    break;

                // Same lookup as "CSBX", applied to the CaiDeng count and the CD table.
                case "CDX":
                    if (sensorXCD == -1)
                    {
                        int countCD = sensorCountCD;
                        if (sensorCountCD == -1)
                        {
                            countCD = FindObjectsOfType<CaiDeng>().Length;
                            sensorCountCD = countCD;
                        }
                        int maxCount = -1;
                        int minCount = 999999;
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.CD))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.CD];
                            if (CS.ContainsKey(countCD))
                            {
                                sensorXCD = CS[countCD];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                if (countCD > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXCD = SensorCoefficientDic[SensorCoefficients.SensorType.CD].maxCoefficient;
                                }
                                else if (countCD < minCount)//小于最小值时，取最小值
                                {
                                    sensorXCD = SensorCoefficientDic[SensorCoefficients.SensorType.CD].minCoefficient;
                                }
                                else
                                {
                                    sensorXCD = CS[CS.Keys.Where(k => k < countCD).Max()];
                                }
                            }
                        }
                        else
                        {
                            sensorXCD = 1;
                        }
                    }
                    dataList.Add(sensorXCD);
                    break;

                // Same lookup as "CSBX", applied to the Motor count and the MD table.
                case "MDX":
                    if (sensorXMD == -1)
                    {
                        int countMD = sensorCountMD;
                        if (sensorCountMD == -1)
                        {
                            countMD = FindObjectsOfType<Motor>().Length;
                            sensorCountMD = countMD;
                        }
                        int maxCount = -1;
                        int minCount = 999999;
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.MD))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.MD];
                            if (CS.ContainsKey(countMD))
                            {
                                sensorXMD = CS[countMD];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                if (countMD > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXMD = SensorCoefficientDic[SensorCoefficients.SensorType.MD].maxCoefficient;
                                }
                                else if (countMD < minCount)//小于最小值时，取最小值
                                {
                                    sensorXMD = SensorCoefficientDic[SensorCoefficients.SensorType.MD].minCoefficient;
                                }
                                else
                                {
                                    sensorXMD = CS[CS.Keys.Where(k => k < countMD).Max()];
                                }
                            }
                        }
                        else
                        {
                            sensorXMD = 1;
                        }
                    }
                    dataList.Add(sensorXMD);
                    break;
                case "GYX":
                    if (sensorXGY == -1)
                    {
                        // GY uses the combined count of GuangDian and YanSe, e.g. 2 + 1 looks up
                        // key 3.
                        int countG = -1;
                        // countG only carries a count while the caches are filled; it is
                        // overwritten with the sum below.
                        if (sensorCountGD == -1)
                        {
                            countG = FindObjectsOfType<GuangDian>().Length;
                            sensorCountGD = countG;
                        }
                        if (sensorCountYS == -1)
                        {
                            countG = FindObjectsOfType<YanSe>().Length;
                            sensorCountYS = countG;
                        }
                        // Sum of the cached counts; for example, 2 GuangDian and 1 YanSe give 3.
                        countG = sensorCountGD + sensorCountYS;
                        int maxCount = -1;
                        int minCount = 999999;
                        // The GY table needs its own SensorInfo entry of type GY; the GD and YS
                        // tables are not consulted here.
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.GY))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.GY];
                            if (CS.ContainsKey(countG))
                            {
                                sensorXGY = CS[countG];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                if (countG > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXGY = SensorCoefficientDic[SensorCoefficients.SensorType.GY].maxCoefficient;
                                }
                                else if (countG < minCount)//小于最小值时，取最小值
                                {
                                    sensorXGY = SensorCoefficientDic[SensorCoefficients.SensorType.GY].minCoefficient;
                                }
                                else
                                {
                                    sensorXGY = CS[CS.Keys.Where(k => k < countG).Max()];
                                }
                            }
                        }
                        else
                        {
                            sensorXGY = 1;
                        }
                    }
                    dataList.Add(sensorXGY);
                    break;
                case "ALLX":
                    if (sensorXALL == -1)
                    {
                        // The ALL total is cached here too, so a later "ALLS" token reuses it.
                        int countALL = sensorCountALL;
                        if (sensorCountALL == -1)
                        {
                            if (sensorCountCSB == -1)
                            {
                                countALL = FindObjectsOfType<ChaoShengBo>().Length;
                                sensorCountCSB = countALL;
                            }
                            if (sensorCountGD == -1)
                            {
                                countALL = FindObjectsOfType<GuangDian>().Length;
                                sensorCountGD = countALL;
                            }
                            if (sensorCountYS == -1)
                            {
                                countALL = FindObjectsOfType<YanSe>().Length;
                                sensorCountYS = countALL;
                            }
                            if (sensorCountCP == -1)
                            {
                                countALL = FindObjectsOfType<ChuPeng>().Length;
                                sensorCountCP = countALL;
                            }
                            if (sensorCountCD == -1)
                            {
                                countALL = FindObjectsOfType<CaiDeng>().Length;
                                sensorCountCD = countALL;
                            }
                            if (sensorCountMD == -1)
                            {
                                countALL = FindObjectsOfType<Motor>().Length;
                                sensorCountMD = countALL;
                            }
                            // Same six-way sum as "ALLS"; for example, counts 1, 2, 0, 1, 0 and 2
                            // give 6.
                            countALL = sensorCountCSB + sensorCountGD + sensorCountYS + sensorCountCP + sensorCountCD + sensorCountMD;
                        }
                        // Writing the total back makes both ALL tokens agree afterwards.
                        sensorCountALL = countALL;
                        int maxCount = -1;
                        int minCount = 999999;
                        // Looked up in the ALL table with the same exact, max, min and
                        // nearest-lower rules as the single types.
                        if (sensorCS.ContainsKey(SensorCoefficients.SensorType.ALL))
                        {
                            Dictionary<int, float> CS = sensorCS[SensorCoefficients.SensorType.ALL];
                            if (CS.ContainsKey(countALL))
                            {
                                sensorXALL = CS[countALL];
                            }
                            else
                            {
                                foreach (int key in CS.Keys)
                                {
                                    if (key < minCount) minCount = key;
                                    if (key > maxCount) maxCount = key;
                                }
                                if (countALL > maxCount)//大于最大值时，取最大值
                                {
                                    sensorXALL = SensorCoefficientDic[SensorCoefficients.SensorType.ALL].maxCoefficient;
                                }
                                else if (countALL < minCount)//小于最小值时，取最小值
                                {
                                    sensorXALL = SensorCoefficientDic[SensorCoefficients.SensorType.ALL].minCoefficient;
                                }
                                else
                                {
                                    sensorXALL = CS[CS.Keys.Where(k => k < countALL).Max()];
                                }
                            }
                        }
                        else
                        {
                            sensorXALL = 1;
                        }
                    }
                    dataList.Add(sensorXALL);
                    break;
                default:
                    // Any other token that parses as a float is a constant; unknown words are
                    // dropped silently.
                    if (float.TryParse(stmp, out float tmp))
                    {
                        // Example: "score,1.5,*" multiplies the task score by 1.5. float.TryParse
                        // here uses the current culture's number format.
                        dataList.Add(tmp);
                    }
                    break;
            }
        }
        // Throws if nothing was pushed, for example with an empty formula.
        return dataList[0];
    }
    
    /// <summary>
    /// Field initialisers such as durationScoreRatio = 0.1 and the empty dictionaries have already
    /// run before this body, so the hook sees them set.
    /// </summary>
    public GroundInfo()
    {
        var _c__Hotfix0_ctor1 = _c__Hotfix0_ctor;
        if (_c__Hotfix0_ctor1 != null) {
            _c__Hotfix0_ctor1(this);
        }
    }
    #endregion
}

/// <summary>
/// 传感器数量对应的系数
/// </summary>
[Serializable]
public class SensorCoefficients
{
    /// <summary>
    /// Sensor categories that can carry their own count-to-coefficient table; GY and ALL are
    /// combinations.
    /// </summary>
    public enum SensorType
    {
        //超声波
        CSB,
        //光电
        GD,
        //颜色
        YS,
        //触碰
        CP,
        //彩灯
        CD,
        //电机
        MD,
        //光电、颜色
        GY,
        //全部
        ALL
    }

    //传感器类型
    [Tooltip("传感器类型")]
    public SensorType sType;

    //最大传感器数量对应的系数,超过已有数量后都为此值
    [Tooltip("最大传感器数量对应的系数，超过已有数量后都为此值")]
    public float maxCoefficient;

    //最小传感器数量对应的系数，低于已有数量后都为此值
    [Tooltip("最小传感器数量对应的系数，低于已有数量后都为此值")]
    public float minCoefficient;

    /// <summary>
    /// Each entry pairs one sensor count with its coefficient; GetCS turns the array into a
    /// dictionary.
    /// </summary>
    [Tooltip("各传感器数量对应系数")]
    public Coefficients[] coefficients;

    private static XLua.__XLua_Gen_Delegate427 __Hotfix0_GetCS;
    private static XLua.__XLua_Gen_Delegate0 _c__Hotfix0_ctor;

    /// <summary>
    /// Maps sensor count to coefficient. When numbers repeat, the first entry wins.
    /// </summary>
    public Dictionary<int, float> GetCS()
    {
        var hotfix = __Hotfix0_GetCS;
        if (hotfix != null) {
            return hotfix(this);
        }
        // A new dictionary is built on every call; GroundInfo calls this once per sensor type in
        // Start.
        Dictionary<int, float> CS = new Dictionary<int, float>();
        // coefficients must be non-null here, or the loop throws.
        foreach (Coefficients c in coefficients)
        {
            if (!CS.ContainsKey(c.number))
            {
                CS.Add(c.number, c.coefficient);
            }
        }
        return CS;

    }

    public SensorCoefficients()
    {
        var _c__Hotfix0_ctor1 = _c__Hotfix0_ctor;
        if (_c__Hotfix0_ctor1 != null) {
            _c__Hotfix0_ctor1(this);
        }
    }

    /// <summary>
    /// 传感器数量对应系数
    /// </summary>
    [Serializable]
    public struct Coefficients
    {
        //传感器数量
        [Tooltip("传感器数量")]
        public int number;
        //传感器数量对应的系数
        [Tooltip("该传感器数量对应的系数")]
        public float coefficient;
    }
}
