/*
 * Each frame while the found or assigned PythonControl is running or in debug mode, this casts a
 * ray up to 5 units along the object's negative right axis against two layers and turns the hit
 * surface into a grayscale value. That value is the material color, multiplied by the texture
 * pixel under the hit UV when a texture exists. Textures are duplicated once per hit transform and
 * kept in the static caches declared on SensorBase, so every sensor instance reuses them. The LED
 * state set by SetLightSensorLed is applied to the child Light in the same loop, and GetData and
 * GetData2 both derive their readings from the stored grayscale.
 */
using UnityEngine;
using XLua;
using DalreNo;

public class GuangDian : SensorBase
{
    public string hName;
    public float grayscale;

    LayerMask mask;
    private RaycastHit lastHit;
    private Texture2D lastTexture;
    private Color lastColor;
    private int lightState = 0;
    private int currentLightState = 0;

    private PythonControl pythonControl;

    private Light sLight;

    private void Start()
    {
        // Bitwise OR of the two layer bits, so the raycast only reports hits on those layers.
        mask = 1 << LayerMask.NameToLayer("ground") | 1 << LayerMask.NameToLayer("signVisible");
        pythonControl = FindObjectOfType<PythonControl>();
        sLight = GetComponentInChildren<Light>();
        // Built from the localized label plus the port, e.g. port 3 ends in " P3".
        sensorName = SingletonObject<LocalizationManager>.instance.GetString("Photoelectric sensor") + " P" + port;
    }

    private void Update()
    {
        if (pythonControl)
        {
            if (pythonControl.running || pythonControl.debug)
            {
                RaycastHit hit;
                if (Physics.Raycast(this.transform.position, -this.transform.right, out hit, 5f, mask))
                {
                    hName = hit.transform.name;
                    // lastHit starts with no transform, so the first hit always loads. After that,
                    // the texture and color are fetched again only when the ray lands on a
                    // different object.
                    if (!hit.transform.Equals(lastHit.transform))
                    {
                        lastHit = hit;
                        if (textures.ContainsKey(hit.transform))
                        {
                            lastTexture = textures[hit.transform];
                        }
                        else
                        {
                            // Both caches are filled together here, which is what lets the color
                            // lookup below index meshRenders for a transform found in textures.
                            if (!meshRenders.ContainsKey(hit.transform))
                            {
                                var meshRender = hit.transform.GetComponent<MeshRenderer>();
                                meshRenders.Add(hit.transform, meshRender);
                            }
                            lastTexture =
                            Utils.DuplicateTexture(meshRenders[hit.transform].material.mainTexture as Texture2D);
                            textures.Add(hit.transform, lastTexture);
                        }
                        lastColor = meshRenders[hit.transform].material.color;
                    }
                    var tmpTexture = lastTexture;
                    var tmpColor = lastColor;
                    if (tmpTexture != null)
                    {
                        // Scale the 0-1 UV to pixel indices; for example UV (0.5, 0.25) on a
                        // 256x128 texture reads pixel (128, 32).
                        var uv = hit.textureCoord;
                        uv.x *= tmpTexture.width;
                        uv.y *= tmpTexture.height;
                        var c = tmpTexture.GetPixel((int)uv.x, (int)uv.y);
                        tmpColor *= c;
                        grayscale = tmpColor.grayscale;
                    }
                    else
                    {
                        grayscale = tmpColor.grayscale;
                    }
                }
                else
                {
                    // No hit within 5 units reports 1.
                    grayscale = 1;
                }
                // The Light is only touched when the requested state differs from the applied one;
                // 1 turns it on and any other value turns it off.
                if (lightState != currentLightState)
                {
                    currentLightState = lightState;
                    sLight.enabled = lightState == 1;
                }
            }
        }

    }

    /// <summary>
    /// 读取灰度传感器的灰度值。灰度值范围从0，表示纯白色，到1，表示纯黑色。
    /// </summary>
    /// <returns>灰度值，范围0-1</returns>
    public float GetGrayscale()
    {
        return grayscale;
    }

    /// <summary>
    /// 设置灰度传感器的LED灯的状态。
    /// 高电平时（不低于4.5V）LED灯灭
    /// 低电平时（不高于0.1V）LED灯亮
    /// </summary>
    /// <param name="state">设置状态为0或者1</param>
    public void SetLightSensorLed(int state)
    {
        lightState = state;
    }

    public override float GetData()
    {
        // Scales to an integer 0-4095 by truncation, e.g. grayscale 0.5 gives 2047.
        return (int)(grayscale * 4095);
    }

    /// <summary>
    /// 读取光电开关传感器的状态
    /// </summary>
    /// <returns></returns>
    public float GetData2()
    {
        // Binary reading: above 0.36 gives 0, otherwise 1, so 0.2 gives 1.
        return grayscale > 0.36f ? 0 : 1;
    }

    public override string GetSensorName()
    {
        return sensorName;
    }

    public override void ResetData()
    {
        // currentLightState is left as it was, so Update may write the off state to the Light
        // again on its next pass.
        lightState = 0;
        if (sLight)
        {
            sLight.enabled = false;
        }
    }

    public void SetPythonControl(PythonControl pythonControl)
    {
        this.pythonControl = pythonControl;
    }
}
