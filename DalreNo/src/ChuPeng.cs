/*
 * Simulates a touch sensor that reads 1 while pressed. It is pressed while a collider on layers 8
 * to 10 overlaps its trigger. It is also pressed when the user left-clicks its own collider while
 * the Python control runs or debugs, and a mouse release clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using DalreNo;

public class ChuPeng : SensorBase
{
    bool isTrigger;
    Collider cpCollider;

    PythonControl python;

    // Use this for initialization
    void Start()
    {
        cpCollider = GetComponent<Collider>();
        sensorName = DalreNo.SingletonObject<LocalizationManager>.instance.GetString("Touch sensor") + " P" + port;
    }

    public override float GetData()
    {
        return isTrigger ? 1 : 0;
    }

    public override string GetSensorName()
    {
        return sensorName;
    }
    // Update is called once per frame
    void Update()
    {
        if (python != null && (python.running || python.debug))
        {
            Vector3 pos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(pos);
            // On a press the ray is tested only against this sensor's collider, so a click
            // anywhere else clears the state.
            if (Input.GetMouseButtonDown(0))
            {
                if (cpCollider.Raycast(ray, out RaycastHit hit, float.PositiveInfinity))
                {
                    isTrigger = true;
                }
                else
                {
                    isTrigger = false;
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isTrigger = false;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isTrigger = false;
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        int layer = collider.gameObject.layer;

        if (layer >= 8 && layer <= 10)
        {
            isTrigger = true;
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        int layer = collider.gameObject.layer;
        if (layer >= 8 && layer <= 10)
        {
            isTrigger = false;
        }
    }

    /// <summary>
    /// Stay sets the state again on each physics step of contact, so a mouse release or ResetData
    /// during contact is overwritten while the overlap lasts.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        int layer = other.gameObject.layer;

        if (layer >= 8 && layer <= 10)
        {
            isTrigger = true;
        }
    }

    public void SetPythonControl(PythonControl pythonControl)
    {
        python = pythonControl;
    }

    public override void ResetData()
    {
        isTrigger = false;
    }
}
