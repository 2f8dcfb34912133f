/*
 * Orbits the camera around a look-at point using the mouse. Holding the right button changes yaw
 * and pitch, holding the middle button pans the look-at point, and the scroll wheel changes the
 * distance when neither button is held. Every change goes through UpdateRotaAndPos, which rebuilds
 * the rotation and position from yaw, pitch, distance and lookAt. In the scene named "simulation"
 * it rejects positions below y = 0, and the drag handlers then restore their values and retry.
 * Mouse input is ignored while the pointer is over UI.
 */
using UnityEngine;
using System;

using XLua;
[Hotfix]
public class OrbitCamera : MonoBehaviour
{
    public float yaw;                 //偏移角度，围绕着y轴旋转
    public float pitch = 30;              //倾斜角度，围x绕着z轴旋转,倾斜角
    Vector3 lookAt = Vector3.zero;        //目标看向的位置
    public float distance = 10.0f;        //目标看向的距离
    public float xSpeed = 5.0f;           //拖动x轴的速度，围绕偏转的距离
    public float ySpeed = 5.0f;           //围绕y轴倾斜的距离 在pitchMin和pitchMax范围内
    public float pitchMin = -90f;        //y轴倾斜的最小距离
    public float pitchMax = 90f;         //y轴倾斜的最大距离
    public float zoomSpeed = 5.0f;       //缩放距离
    public float distanceMin;            //最小缩进距离
    public float distanceMax = 1000f;     //最大缩进距离

    public static bool pointUI;
    [SerializeField] Texture2D textureDrag = null;
    [SerializeField] Texture2D textureRot = null;
    float scrollWheelScale = 0.5f;
    float moveScale = 0.08f;
    float rotScale = 1f;
    Vector3 lastPosition;
    bool simulation = false;
    // Use this for initialization
    void Start()
    {
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        // In the "simulation" scene, zoom and pan are slowed and the below-ground check is
        // switched on.
        if (scene.name.Equals("simulation"))
        {
            scrollWheelScale /= 5;
            moveScale /= 2;
            simulation = true;
        }
        UpdateRotaAndPos();
    }

    void OnDestroy()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    void LateUpdate()
    {
        if (Input.GetMouseButtonUp(2) || Input.GetMouseButtonUp(1))
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }

     
            // Because pointUI is static, other code can read it; while it is true, lastPosition is
            // not refreshed.
            pointUI = UICamera.Raycast(Input.mousePosition);
      
        if (pointUI)
        {
            return;
        }
        
        var newPosition = Input.mousePosition;
        
        //正常按下鼠标
        if (Input.GetMouseButtonDown(1))
        {
            lastPosition = newPosition;
            Cursor.SetCursor(textureRot, Vector2.zero, CursorMode.Auto);
        }
        else if (Input.GetMouseButtonDown(2))
        {
            lastPosition = newPosition;
            Cursor.SetCursor(textureDrag, Vector2.one * 32, CursorMode.Auto);
        }

        //记录相对偏移值
        var temper = (newPosition - lastPosition) / 30;

        if (Input.GetMouseButton(1))
        {
            MouseButton1(temper);
        }
        else if (Input.GetMouseButton(2))
        {
            MouseButton2(temper);
        }
        else
        {
            if (Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                // The zoom step grows with distance. At distance 10, zoomSpeed 5 and scale 0.5, a
                // wheel value of 0.1 subtracts 0.1 * (4 + 5) = 0.9.
                distance -= Input.GetAxis("Mouse ScrollWheel") * (zoomSpeed - 1 + distance * scrollWheelScale);
                distance = Mathf.Clamp(distance, distanceMin, distanceMax);
                UpdateRotaAndPos();
            }
        }
        // Storing the position every frame makes each delta cover one frame rather than the whole
        // drag since the press.
        lastPosition = newPosition;
    }


    void MouseButton1(Vector3 v3, int num = 0)
    {
        var x = v3.x;
        var y = v3.y;
        var lastYaw = yaw;
        var lastPitch = pitch;
        yaw += (x * xSpeed * rotScale );
        pitch -= (y * ySpeed * rotScale );

        pitch = Mathf.Clamp(pitch, pitchMin, pitchMax);
        // If the position is rejected, the values are restored and the move is retried with
        // vertical motion zeroed; num limits this to three retries.
        if (!UpdateRotaAndPos()&&num<3)
        {
            yaw = lastYaw;
            pitch = lastPitch;
            v3.Set(v3.x, 0, 0);
            MouseButton1(v3, num+1);
        }
    }

    void MouseButton2(Vector3 v3, int num=0)
    {
        float x = v3.x;
        float y = v3.y;
        var lastLookAt = lookAt;
        // The pan follows the camera's local axes and scales with distance, with a floor of 2, so
        // panning speeds up when zoomed out.
        lookAt -= (transform.localRotation * new Vector3(x, y, 0)) * (distance < 2 ? 2 : distance ) * moveScale;
        if (!UpdateRotaAndPos() && num < 3)
        {
            lookAt = lastLookAt;
            v3.Set(v3.x, 0, 0);
            MouseButton2(v3,num+1);
        }
    }
    #region other
    bool UpdateRotaAndPos()
    {
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);
        Vector3 dir = Vector3.back * distance;
        // The camera sits distance units behind lookAt. With pitch 30, yaw 0 and distance 10, it
        // lands at lookAt + (0, 5, -8.66).
        Vector3 position = rotation * dir + lookAt;
        if (position.y < 0&& simulation)
        {
            return false;
        }
        transform.rotation = rotation;
        transform.position = position;
        return true;
    }

    /// <summary>
    /// pitch and dis are applied without clamping.
    /// </summary>
    public void SetCamInfo(float pitch, float dis)
    {
        this.pitch = pitch;
        distance = dis;
        UpdateRotaAndPos();
    }

    #endregion
}
