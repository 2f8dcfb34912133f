/*
 * Draws axis gizmos over the scene on each GUI pass. One gizmo shows world orientation at a fixed
 * screen corner, and each transform registered through the static Show/Hide set, which every
 * instance shares, gets its own local axes. OnGUI puts all lines into one GL.LINES block in
 * normalized 0..1 coordinates. Meanwhile ShowWorld and ShowSelf record each gizmo's axis-end
 * pixels in a slot of xyzs and mark that slot in drawn. After the GL block is closed, ShowXYZ
 * reads the marked slots and places the X, Y and Z labels with GUI.Label.
 */
using System.Collections.Generic;
using UnityEngine;

public class Coordinate : MonoBehaviour
{
    /// <summary>
    /// 是否为相机需要绘制世界坐标系
    /// </summary>
    public bool isCamera;
    /// <summary>
    /// 默认为主相机
    /// </summary>
    Camera cam;
    //GL线材质
    private Material mat;
    /// <summary>
    /// Label rectangles, reused each pass with only their position changed.
    /// </summary>
    Rect x, y, z;
    float lastwidth;
    float lastheight;
    public bool show;
    /// <summary>
    /// 世界坐标系的屏幕坐标
    /// </summary>
    public Vector3 worldCoordinatePosition;
    /// <summary>
    /// Static, so every Coordinate instance draws the same targets; adding a transform twice has no
    /// effect.
    /// </summary>
    public static HashSet<Transform> transforms = new HashSet<Transform>();
    List<Vector2[]> xyzs = new List<Vector2[]>();
    /// <summary>
    /// Slots written this frame; the labels of the others are not drawn.
    /// </summary>
    HashSet<int> drawn = new HashSet<int>();
    /// <summary>
    /// Slot counter: 0 is the world gizmo, and targets take 1 onward in set enumeration order.
    /// </summary>
    int index;

    void Start()
    {
        show = true;
        cam = Camera.main;
        mat = new Material(Shader.Find("UI/Default"));
        x = new Rect(0, 0, 100, 100);
        y = new Rect(0, 0, 100, 100);
        z = new Rect(0, 0, 100, 100);
        if (isCamera) {
            // x is 50 px past the screen width not covered by the main camera; e.g. a 1920 px
            // screen and a 1440 px camera give (530, 50).
            worldCoordinatePosition = new Vector3(Screen.width - Camera.main.pixelWidth + 50, 50, 0);
        }
    }

    void OnGUI()
    {
        if (!show) {
            return;
        }
        GL.PushMatrix();
        mat.SetPass(0);
        // LoadOrtho maps 0..1 to the screen, which is why every pixel position goes through
        // GetGLPosition.
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        index = 0;
        drawn.Clear();
        // Recomputed on every pass so the corner follows changes in screen and camera size.
        worldCoordinatePosition.Set(Screen.width - Camera.main.pixelWidth + 50, 50, 0);
        ShowWorld();
        //绘制针对目标的线条
        foreach (Transform target in transforms) {
            // Incremented before the null check, so a destroyed transform still uses up its slot
            // number.
            index++;
            if (target) {
                ShowSelf(target);
            }
        }
        GL.End();
        GL.PopMatrix();
        // Labels are GUI calls, so they come after GL.End and PopMatrix.
        ShowXYZ();
    }


    /// <summary>
    /// 绘制坐标
    /// </summary>
    /// <param name="target"></param>
    void ShowSelf(Transform target)
    {
        Vector3 v = target.position;
        if (!IsInView(v)) {
            return;
        }

        //相机向目标方向的单位向量
        GetFixedV3(cam.transform.position, ref v);

        Vector3 x = cam.WorldToScreenPoint(v + target.right * 0.01f);
        Vector3 y = cam.WorldToScreenPoint(v + target.up * 0.01f);
        Vector3 z = cam.WorldToScreenPoint(v + target.forward * 0.01f);
        v = cam.WorldToScreenPoint(v);

        //绘制坐标系
        GL.Color(Color.red);
        Vector3 l = GetGLPosition(v);
        //只展示屏幕内的零件坐标
        if (l.x < 0 || l.x > 1 || l.y < 0 || l.y > 1) {
            return;
        }
        GL.Vertex(l);
        GL.Vertex(GetGLPosition(x));
        GL.Color(Color.blue);
        GL.Vertex(l);
        GL.Vertex(GetGLPosition(z));
        GL.Color(Color.green);
        GL.Vertex(l);
        GL.Vertex(GetGLPosition(y));

        // A zero offset places the labels at the projected axis ends.
        AddXYZ(index, x, y, z, Vector3.zero);
    }

    /// <summary>
    /// 世界坐标系
    /// </summary>
    void ShowWorld()
    {
        // Reference point 5 units ahead of this transform; only its projection and the axis scale
        // are taken from the scene.
        Vector3 v = transform.position + transform.forward * 5;

        Vector3 x2 = cam.WorldToScreenPoint(v + transform.right);
        Vector3 v2 = cam.WorldToScreenPoint(v);

        //定义一个比例，将屏幕上的1个像素转换为世界坐标系中的单位距离;
        //屏幕空间的右边距离屏幕中点的x坐标相比于屏幕中点的x坐标应保持一定的比例，否则坐标系会形变
        float ratio = 45 / Mathf.Abs(x2.x - v2.x);

        // E.g. if one unit of transform.right spans 90 px, ratio is 0.5 and each axis is half a
        // world unit long.
        Vector3 x = cam.WorldToScreenPoint(v + Vector3.right * ratio);
        Vector3 y = cam.WorldToScreenPoint(v + Vector3.up * ratio);
        Vector3 z = cam.WorldToScreenPoint(v + Vector3.forward * ratio);

        // Shift from the reference point's projection to the fixed corner. It is added to every
        // axis end, so the gizmo shows world orientation but sits at worldCoordinatePosition.
        Vector3 v3 = worldCoordinatePosition - v2;

        //绘制坐标系
        GL.Color(Color.red);
        Vector3 l = GetGLPosition(worldCoordinatePosition);
        GL.Vertex(l);
        GL.Vertex(GetGLPosition(x + v3));
        GL.Color(Color.blue);
        GL.Vertex(l);
        GL.Vertex(GetGLPosition(z + v3));
        GL.Color(Color.green);
        GL.Vertex(l);
        GL.Vertex(GetGLPosition(y + v3));

        AddXYZ(index, x, y, z, v3);
    }

    /// <summary>
    /// 添加坐标系的位置信息
    /// </summary>
    /// <param name="i">每一个的下标</param>
    /// <param name="position_x">x轴末端</param>
    /// <param name="position_y">y轴末端</param>
    /// <param name="position_z">z轴末端</param>
    /// <param name="dis">偏移量</param>
    void AddXYZ(int i, Vector3 position_x, Vector3 position_y, Vector3 position_z, Vector3 dis)
    {
        drawn.Add(i);
        // Past the end of the list a new array is appended; otherwise the existing one is
        // overwritten so nothing is allocated per pass. The Vector3 values lose their depth on
        // conversion.
        if (i >= xyzs.Count) {
            xyzs.Add(new Vector2[] { position_x, position_y, position_z, dis });
            return;
        }
        xyzs[i][0] = position_x;
        xyzs[i][1] = position_y;
        xyzs[i][2] = position_z;
        xyzs[i][3] = dis;
    }

    /// <summary>
    /// 绘制坐标的提示信息
    /// </summary>
    void ShowXYZ()
    {
        // i <= transforms.Count covers slot 0 plus one slot per target; slots left from earlier
        // passes are skipped unless they are marked in drawn.
        for (int i = 0; i <= transforms.Count && i < xyzs.Count; i++)
        {
            if (!drawn.Contains(i)) {
                continue;
            }
            GUI.color = Color.red;
            x.x = xyzs[i][0].x + xyzs[i][3].x;
            // GUI y grows downward, so the pixel y is flipped against Screen.height, and 20 more
            // px lift the label above the axis end.
            x.y = Screen.height - xyzs[i][0].y - xyzs[i][3].y - 20;
            GUI.Label(x, "X");

            GUI.color = Color.blue;
            z.x = xyzs[i][2].x + xyzs[i][3].x;
            z.y = Screen.height - xyzs[i][2].y - xyzs[i][3].y - 20;
            GUI.Label(z, "Z");

            GUI.color = Color.green;
            y.x = xyzs[i][1].x + xyzs[i][3].x;
            y.y = Screen.height - xyzs[i][1].y - xyzs[i][3].y - 20;
            GUI.Label(y, "Y");
        }
    }

    /// <summary>
    /// Replaces o2 with the point 0.1 units from o1 toward o2.
    /// </summary>
    void GetFixedV3(Vector3 o1, ref Vector3 o2)
    {
        Vector3 dir = o2 - o1;
        Vector3 e = dir.normalized * 0.1f;
        o2 = o1 + e;
    }

    //标准化屏幕坐标
    Vector3 GetGLPosition(Vector3 v3)
    {
        // E.g. (960, 540) on a 1920x1080 screen gives (0.5, 0.5).
        return new Vector3(v3.x / Screen.width, v3.y / Screen.height, 0);
    }

    /// <summary>
    /// 显示其他物体的坐标系
    /// </summary>
    /// <param name="transform"></param>
    public static void Show(Transform transform)
    {
        transforms.Add(transform);
    }

    /// <summary>
    /// 关闭其他物体的坐标系
    /// </summary>
    /// <param name="transform"></param>
    public static void Hide(Transform transform)
    {
        transforms.Remove(transform);
    }

    /// <summary>
    /// 对象是否在相机视野内
    /// </summary>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public bool IsInView(Vector3 worldPos)
    {
        Transform camTransform = cam.transform;
        // Viewport x and y can fall within 0..1 for points behind the camera, so the dot product
        // with the camera's forward must also be positive.
        Vector2 viewPos = cam.WorldToViewportPoint(worldPos);
        Vector3 dir = (worldPos - camTransform.position).normalized;
        float dot = Vector3.Dot(camTransform.forward, dir);//判断物体是否在相机前面
        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
            return true;
        else
            return false;
    }
}
