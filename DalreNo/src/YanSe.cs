using UnityEngine;
using DalreNo;

/// <summary>
/// Colour sensor (brick BE-1141): looks down at the ground as the light sensor does and reads the
/// colour under it as a number, in the lamps' numbering (CaiDeng.Color), with 8 for black.
/// </summary>
public class YanSe : SensorBase
{
    /// <summary>
    /// The colours told apart, each with its number; a reading is the nearest of them.
    /// </summary>
    private static readonly Color[] references =
    {
        Color.red, Color.green, Color.blue, Color.yellow, CaiDeng.purple, Color.cyan, Color.white, Color.black
    };
    private static readonly int[] numbers =
    {
        (int)CaiDeng.Color.red, (int)CaiDeng.Color.green, (int)CaiDeng.Color.blue, (int)CaiDeng.Color.yellow,
        (int)CaiDeng.Color.purple, (int)CaiDeng.Color.cyan, (int)CaiDeng.Color.white, (int)CaiDeng.Color.off
    };

    private int colorNumber;
    private LayerMask mask;
    private PythonControl pythonControl;

    private void Start()
    {
        mask = 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("signVisible");
        sensorName = SingletonObject<LocalizationManager>.instance.GetString("Color sensor") + " P" + port;
    }

    private void Update()
    {
        if (pythonControl && (pythonControl.running || pythonControl.debug))
        {
            RaycastHit hit;
            // Nothing within 5 units is dark, as for the light sensor.
            colorNumber = Physics.Raycast(transform.position, -transform.right, out hit, 5f, mask) ? Classify(GroundColor(hit)) : (int)CaiDeng.Color.off;
        }
    }

    /// <summary>
    /// The material's tint times the texel hit; the surface's renderer and texture copy are cached
    /// in the dictionaries the sensors share.
    /// </summary>
    private static Color GroundColor(RaycastHit hit)
    {
        Transform t = hit.transform;
        if (!meshRenders.ContainsKey(t))
        {
            meshRenders.Add(t, t.GetComponent<MeshRenderer>());
        }
        if (!textures.ContainsKey(t))
        {
            textures.Add(t, Utils.DuplicateTexture(meshRenders[t].material.mainTexture as Texture2D));
        }
        Color color = meshRenders[t].material.color;
        Texture2D texture = textures[t];
        if (texture != null)
        {
            color *= texture.GetPixel((int)(hit.textureCoord.x * texture.width), (int)(hit.textureCoord.y * texture.height));
        }
        return color;
    }

    private static int Classify(Color color)
    {
        int best = 0;
        float bestDistance = float.MaxValue;
        for (int i = 0; i < references.Length; i++)
        {
            float r = color.r - references[i].r;
            float g = color.g - references[i].g;
            float b = color.b - references[i].b;
            float distance = r * r + g * g + b * b;
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = i;
            }
        }
        return numbers[best];
    }

    public override float GetData()
    {
        return colorNumber;
    }

    public override string GetSensorName()
    {
        return sensorName;
    }

    public override void ResetData()
    {
        colorNumber = 0;
    }

    public void SetPythonControl(PythonControl pythonControl)
    {
        this.pythonControl = pythonControl;
    }
}
