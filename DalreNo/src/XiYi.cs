/*
 * Shows a selectable color on a mesh whose pose depends on its grandparent. Start caches the
 * material and sets a fixed pose chosen by whether the grandparent's name contains Car1. SetColor
 * only records a code, and the next Update applies it, using the same 1 to 8 numbering as LaoYing.
 */
using UnityEngine;
using System.Linq;

public class XiYi : MonoBehaviour
{
    // Start is called before the first frame update

    Material material;
    /// <summary>
    /// Both codes start at 0, so the original material color stays until a nonzero code is set.
    /// </summary>
    float color = 0;
    float setColor = 0;
    Color oriColor;
    void Start()
    {
        // Reading .material gives this renderer its own material instance, so changes affect only
        // this mesh.
        material = GetComponent<MeshRenderer>().material;
        oriColor = material.color;
        
        if (transform.parent.parent.name.Contains("Car1"))
        {
            transform.localScale = Vector3.one * 20;
            transform.localEulerAngles = new Vector3(-74.61f, -177.96f, 91.5354f);
            transform.localPosition = new Vector3(0.379f, 1.148f, -0.182f);
            
        }
        else
        {
            transform.localScale = Vector3.one * 15;
            transform.localEulerAngles = new Vector3(-89.24567f, 21.74241f, -134.0473f);
            transform.localPosition = new Vector3(0.401f, RoboObj.carheigh, 0.159f);


        }
    }

    // Update is called once per frame
    void Update()
    {
        if (setColor != color)
        {
            // Recorded before the switch, so an unmapped code such as 9 is not retried and the
            // material keeps its previous color.
            color = setColor;
            switch (color)
            {
                case 8f:
                    material.color = Color.black;
                    break;
                case 1f:
                    material.color = Color.red;
                    break;
                case 2f:
                    material.color = Color.green;
                    break;
                case 3f:
                    material.color = Color.blue;
                    break;
                case 4f:
                    material.color = Color.yellow;
                    break;
                case 5f:
                    material.color = CaiDeng.purple;
                    break;
                case 6f:
                    material.color = Color.cyan;
                    break;
                case 7f:
                    material.color = Color.white;
                    break;
            }
        }
    }

    public void SetColor(int color)
    {

        setColor = color;
    }
    public Color GetColor()
    {

        // Returns the applied color, so between SetColor and the next Update it still reports the
        // old one.
        return material.color;
    }

    public void ResetEvent()
    {
        // Takes effect only after Start has cached the material; code 2 turns the mesh green on
        // the next Update.
        if (material != null)
            setColor = 2;
    }
}
