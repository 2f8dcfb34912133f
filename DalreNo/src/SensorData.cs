/*
 * Ties a port and a sensor to a UI label and writes the sensor's reading into that label as text;
 * each method first checks a static delegate that, when set, does its work instead.
 */
using UnityEngine;
using System;

public class SensorData
{
    public int port;
    public SensorBase sb;
    public UILabel lab;
    public bool isShow;
    public GameObject obj;

    /// <summary>
    /// When non-null, these replace the matching method body, except that the constructor's
    /// delegate runs after the fields are set.
    /// </summary>
    private static XLua.__XLua_Gen_Delegate425 _c__Hotfix0_ctor;
    private static XLua.__XLua_Gen_Delegate8 __Hotfix0_GetValue;
    private static XLua.__XLua_Gen_Delegate0 __Hotfix0_UpdateData;

    public SensorData(int port, SensorBase sb, UILabel lab, bool isShow = false, GameObject obj = null)
    {
        this.port = port;
        this.sb = sb;
        this.lab = lab;
        this.isShow = isShow;
        this.obj = obj;
        var _c__Hotfix0_ctor1 = _c__Hotfix0_ctor;
        if (_c__Hotfix0_ctor1 != null) {
            _c__Hotfix0_ctor1(this, port, sb, lab, isShow, obj);
        }
    }

    //获取数据
    public string GetValue()
    {
        var hotfix = __Hotfix0_GetValue;
        if (hotfix != null) {
            return hotfix(this);
        }
        return sb.GetData().ToString();
    }

    public void UpdateData()
    {
        var _UpdateData = __Hotfix0_UpdateData;
        if (_UpdateData != null) {
            _UpdateData(this);
            return;
        }
        // The label is written only when obj is unassigned or destroyed.
        if (!obj)
        {
            // Exact type match, so a subclass of GuangDian takes the rounded branch.
            if (sb.GetType().Equals(typeof(GuangDian)))
            {
                lab.text = sb.GetData() + "   " + ((GuangDian)sb).GetData2();
                return;
            }
            // Rounds to two decimals, so 3.14159 shows as 3.14.
            lab.text = Math.Round(sb.GetData(), 2).ToString();
        }
    }
}
