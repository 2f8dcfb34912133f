/*
 * Drives a coloured lamp on the car. SetColor only stores a requested colour number. Update
 * applies it to the lamp's material and glow when it differs from the one last applied, so each
 * request takes effect once. GetData returns the applied number, and ResetData requests off.
 */
using UnityEngine;
using UnityEngine.UI;
using DalreNo;

public class CaiDeng : SensorBase
{
    /// <summary>
    /// The lamp's colour numbers, as SetColor takes them and GetData gives them.
    /// </summary>
    public enum Color
    {
        red = 1,
        green = 2,
        blue = 3,
        yellow = 4,
        purple = 5,
        cyan = 6,
        white = 7,
        off = 8,
    }

    /// <summary>
    /// Half red, half blue; used for both the material and the glow of colour 5.
    /// </summary>
    public static UnityEngine.Color purple = new UnityEngine.Color(0.5f, 0, 0.5f);
    float color;

    /// <summary>
    /// Pending request from SetColor, while color holds the applied value. Both start at 0, so
    /// nothing changes until a colour is set.
    /// </summary>
    float setColor;
    HighlightingSystem.Highlighter highlighter;
    Material material;

    // Use this for initialization
    void Start()
    {
        // The lamp mesh must be the third child (index 2) and carry a Renderer. Reading
        // rd.material gives this renderer its own material instance, so recolouring leaves objects
        // that share the material alone.
        Renderer rd = transform.GetChild(2).GetComponent<Renderer>();
        highlighter = rd.gameObject.AddComponent<HighlightingSystem.Highlighter>();
        material = rd.material;
        sensorName = DalreNo.SingletonObject<LocalizationManager>.instance.GetString("Attitude sensor") + " P" + port;
    }

    // Update is called once per frame
    void Update()
    {
        if (setColor != color)                //解决主动执行程序，用真实车改变了 上一次颜色，导致下次代码改变颜色不生效 问题，另外，因为有鼠标控制车的接口，所以必须添加if判断
        {
            color = setColor;


            // A number outside 1 to 8 matches no case. color still takes it, so GetData returns
            // it, but the lamp keeps its previous look.
            switch (color)
            {
                case (float)Color.off:     //实际敲测的结果为4，贝壳板为8
                    material.color = UnityEngine.Color.gray;
                    highlighter.ConstantOffImmediate();
                    break;
                case (float)Color.red:
                    material.color = UnityEngine.Color.red;
                    // Red switches the glow on at once, while the other colours fade it in over
                    // 0.25 seconds.
                    highlighter.ConstantOnImmediate(UnityEngine.Color.red);
                    break;
                case (float)Color.green:
                    material.color = UnityEngine.Color.green;
                    highlighter.ConstantOn(UnityEngine.Color.green, 0.25f);
                    break;
                case (float)Color.blue:
                    material.color = UnityEngine.Color.blue;
                    highlighter.ConstantOn(UnityEngine.Color.blue, 0.25f);
                    break;
                case (float)Color.yellow:
                    material.color = UnityEngine.Color.yellow;
                    highlighter.ConstantOn(UnityEngine.Color.yellow, 0.25f);
                    break;
                case (float)Color.purple:
                    material.color = purple;
                    highlighter.ConstantOn(purple, 0.25f);
                    break;
                case (float)Color.cyan:
                    material.color = UnityEngine.Color.cyan;
                    highlighter.ConstantOn(UnityEngine.Color.cyan, 0.25f);
                    break;
                case (float)Color.white:
                    material.color = UnityEngine.Color.white;
                    highlighter.ConstantOn(UnityEngine.Color.white, 0.25f);
                    break;
            }
        }

    }

    public void SetColor(int color)
    {
        setColor = color;
    }

    public override float GetData()
    {
        return color;
    }

    public override string GetSensorName()
    {
        return sensorName;
    }

    public override void ResetData()
    {
        SetColor((int)Color.off);
    }
}
