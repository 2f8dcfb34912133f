/*
 * Scores a traffic-accident stop. After the bottom trigger moves the state from Undo to Ongoing,
 * the car must stop all motors, show both red and blue on its CaiDeng sensors while stopped, and
 * only then drive off at least 2.9 seconds after stopping. Reaching outCollider at any point while
 * Ongoing fails the task and hides this object. Each frame walks the motors once: zero readings
 * feed the light check, and the first non-zero reading decides between success and failure once a
 * stop was recorded. ResetEvent clears the flags, the sensor lists and stopTime together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class JiaoTongShiGu : SignBase
{
    /// <summary>
    /// This is set once, when every motor first reads zero, and is cleared only by ResetEvent.
    /// </summary>
    bool canNotMove = false;
    bool redLight = false;
    /// <summary>
    /// redLight and blueLight are always set together, once a single sensor has been seen showing
    /// both colors.
    /// </summary>
    bool blueLight = false;

    [SerializeField]
    private CollisionEvent bottom;
    [SerializeField]
    private CollisionEvent outCollider;
    /// <summary>
    /// Holds the sensors seen red and seen blue; a sensor that ends up in both lists shows the
    /// lights were switched.
    /// </summary>
    List<SensorBase> red = new List<SensorBase>();
    List<SensorBase> blue = new List<SensorBase>();
    /// <summary>
    /// Caches the CaiDeng sensors, filled on the first scan and reused afterwards.
    /// </summary>
    List<SensorBase> caidengs = new List<SensorBase>();

    Renderer bottomRender;
    float stopTime;

    // Start is called before the first frame update
    void Start()
    {
        score = 10;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        bottom.Triggered = false;
        bottomRender.enabled = false;
        canNotMove = false;
        redLight = false;
        blueLight = false;
        outCollider.Triggered = false;
        red.Clear();
        blue.Clear();
        caidengs.Clear();
        // float.MaxValue keeps the current time minus stopTime negative until a stop is recorded.
        stopTime = float.MaxValue;
    }

    // Update is called once per frame
    void Update()
    {
        if (start && bottom.Triggered)
        {
            if (eState == EvenState.Undo)
            {
                eState = EvenState.Ongoing;
                bottomRender.enabled = true;
                return;
            }
            else if (eState == EvenState.Ongoing)
            {
                if (outCollider.Triggered)
                {

                    bottom.Triggered = false;
                    eState = EvenState.Undone;
                    MsgBox.ShowMsg(T("Traffic failed1"), 2);
                    bottomRender.enabled = false;
                    gameObject.SetActive(false);
                    return;
                }
                List<Motor> wheels = CarHJ.GetInstance().motors.Values.ToList();
                int count = 0;
                for (int i = 0; i < wheels.Count; i++)
                {
                    if (wheels[i].GetData() != 0)
                    {
                        // Before any stop, moving just ends the loop.
                        if (canNotMove == true)
                        {
                            // Example: stopped at 10 s with both lights seen, moving at 13 s gives
                            // 3, which is at least 2.9 and succeeds; moving at 12.5 s fails.
                            if ((Time.realtimeSinceStartup - stopTime) >= 2.9 && redLight == true && blueLight == true)
                            {
                                gameObject.SetActive(false);
                                eState = EvenState.Done;
                                MsgBox.ShowMsg(T("Traffic success") + score, 2);
                                bottomRender.enabled = false;
                                CarHJ.GetInstance().score += score;
                                break;
                            }
                            bottom.Triggered = false;
                            eState = EvenState.Undone;
                            bottomRender.enabled = false;
                            // Without both lights the message is failed2. With both lights, the
                            // failure came from leaving too early and shows failed1.
                            if (redLight == false || blueLight == false)
                            {
                                MsgBox.ShowMsg(T("Traffic failed2"), 2);
                            }else if (redLight == true || blueLight == true)
                            {
                                MsgBox.ShowMsg(T("Traffic failed1"), 2);
                            }
                        }
                        break;
                    }
                    else
                    {
                        count++;
                        // Light checks run only after a stop and only until both lights are seen.
                        // They repeat for every zero-reading motor, but the Contains checks keep
                        // the lists free of duplicates.
                        if (canNotMove == true)
                        {
                            if (redLight == false || blueLight == false)
                            {
                                // If there are no CaiDeng sensors, the cache stays empty and the
                                // full scan repeats on every pass.
                                if (caidengs.Count == 0)
                                {
                                    foreach (var v in CarHJ.GetInstance().pSensors.Values)
                                    {
                                        // This is an exact type match, so subclasses of CaiDeng
                                        // are not picked up.
                                        if (v.GetType() == typeof(CaiDeng))
                                        {
                                            caidengs.Add(v);
                                            if (v.GetData() == (float)CaiDeng.Color.red)
                                            {
                                                if (!red.Contains(v))
                                                {
                                                    red.Add(v);
                                                }
                                                // The same sensor must read red on one pass and blue
                                                // on another, in either order. Red on one sensor and
                                                // blue on a different one does not count.
                                                if (blue.Contains(v))
                                                {
                                                    redLight = true;
                                                    blueLight = true;
                                                }
                                            }
                                            else if (v.GetData() == (float)CaiDeng.Color.blue)
                                            {
                                                if (!blue.Contains(v))
                                                {
                                                    blue.Add(v);
                                                }
                                                if (red.Contains(v))
                                                {
                                                    redLight = true;
                                                    blueLight = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Runs the same color check as above, over the cached sensors.
                                    foreach (var v in caidengs)
                                    {
                                        if (v.GetData() == (float)CaiDeng.Color.red)
                                        {
                                            if (!red.Contains(v))
                                            {
                                                red.Add(v);
                                            }
                                            if (blue.Contains(v))
                                            {
                                                redLight = true;
                                                blueLight = true;
                                            }
                                        }
                                        else if (v.GetData() == (float)CaiDeng.Color.blue)
                                        {
                                            if (!blue.Contains(v))
                                            {
                                                blue.Add(v);
                                            }
                                            if (red.Contains(v))
                                            {
                                                redLight = true;
                                                blueLight = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // count covers only the zero readings before the first non-zero one, so it equals
                // wheels.Count only when every motor is stopped. An empty motor list also counts
                // as stopped.
                if (count == wheels.Count)
                {
                    if(canNotMove == false)
                    {
                        canNotMove = true;
                        stopTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }
    }
}
