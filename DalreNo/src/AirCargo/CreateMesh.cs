#if !EXCLUDE_ISHOTFIXABLE
using System.Linq;
using System.Runtime;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Playables;
using UnityEngine.Networking;

namespace AirCargo
{
    public class CreateMesh : MonoBehaviour
    {

        [XLua.Hotfix]
        private void Start()
        {
            CreateMeshMethod();
        }
        [XLua.Hotfix]
        private void Update()
        {

        }
        [XLua.Hotfix]
        public Mesh CreateMeshMethod(int edg_x = 6, int edg_y = 6, float rad = 0.5f, float len = 1f)
        {
            edg_x = Mathf.Max(2, edg_x);
            edg_y = Mathf.Max(2, edg_y);
            int Vcount = edg_x * edg_y + edg_y;

            Vector3[] v_N = new Vector3[Vcount];
            Vector3[] tmp_Vertices = new Vector3[Vcount];
            Vector2[] tex_UV = new Vector2[Vcount];
            //三角形顶点索引为整数（画两个三角形组成一个正方形）
            int[] T_indexs = new int[edg_x * (edg_y - 1) * 6];

            //1个单位弧度
            float rad_Unit = 2 * 3.14159f / edg_x, height_Unit = len / (edg_y - 1);
            Vector2 uv_Unit_size = new Vector2(1.0f / edg_x, 1.0f / (edg_y - 1));


            for (int row_n = 0; row_n < edg_y; ++row_n)
            {

                for (int col_n = 0; col_n < edg_x + 1; ++col_n)
                {
                    int Vindex = col_n + row_n * (edg_x + 1);
                    //顶点坐标
                    tmp_Vertices[Vindex] = new Vector3(Mathf.Sin((rad_Unit * (col_n % edg_x))% (2 * 3.14159f)) * rad, Mathf.Cos((rad_Unit * (col_n % edg_x)) % (2 * 3.14159f)) * rad, row_n * height_Unit);

                    v_N[Vindex] = new Vector3(tmp_Vertices[Vindex].x, tmp_Vertices[Vindex].y, 0f);

                    //每次取相邻上下两个顶点构成两个三角形
                    int T_index = (col_n % (edg_x + 1)) * 6 + row_n * (edg_x) * 6;


                    if (col_n < edg_x + 1 && row_n < edg_y - 1 && T_index + 5 < T_indexs.Length)
                    {
                        T_indexs[T_index] = Vindex;
                        T_indexs[T_index + 4] = T_indexs[T_index + 1] = Vindex + (edg_x + 1);
                        T_indexs[T_index + 3] = T_indexs[T_index + 2] = Vindex + 1;
                        T_indexs[T_index + 5] = Vindex + (edg_x + 1) + 1;
                    }
                    if (edg_x != 2)
                    {
                        tex_UV[Vindex] = new Vector2((col_n == edg_x) ? (1.0f) : (uv_Unit_size.x * col_n),
                                                                (row_n == edg_y - 1) ? (1.0f) : (uv_Unit_size.y * row_n));
                    }
                    else
                    {
                        tex_UV[Vindex] = new Vector2( (col_n % edg_x),
                                                                (row_n == edg_y - 1) ? (1.0f) : (uv_Unit_size.y * row_n));
                    }
                }
            }

            Mesh tmp_mesh = new Mesh();
            tmp_mesh.vertices = tmp_Vertices;
            tmp_mesh.triangles = T_indexs;
            tmp_mesh.uv = tex_UV;
            tmp_mesh.normals = v_N;//顶点法线

            return tmp_mesh;
        }
    }
}
#endif
