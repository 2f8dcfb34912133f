/*
 * Runs a stop-and-show-color check. After the task starts and the bottom collider first fires, the
 * event goes Ongoing and shows its highlight. The car must then stop every motor and report the
 * color chosen by the color field; that starts a hold, and keeping both for more than 2.8 real
 * seconds scores 10 points. Touching the obj collider, or moving or changing color during the
 * hold, fails the event and counts a failure. Both outcomes deactivate the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class LaoYing : SignBase
{
    [SerializeField] CollisionEvent bottom;
    [SerializeField] CollisionEvent obj; 
    Renderer bottomRender;
    /// <summary>
    /// Time.realtimeSinceStartup at the moment the hold began; read only while holding is true.
    /// </summary>
    float startTime = 0;
    /// <summary>
    /// Once true, movement or a color change fails the event instead of just delaying it.
    /// </summary>
    bool holding=false;
    /// <summary>
    /// Values 1 to 8 map to colors in SetColor; any other value, 0 included, leaves changeColor at
    /// its default.
    /// </summary>
    public int color = 0;//CaiDeng.Color black=8

    Color changeColor;
    
    // Start is called before the first frame update
    void Start()
    {
        score = 10;
        bottomRender = bottom.GetComponent<Renderer>();
        bottomRender.enabled = false;
        obj.Triggered = false;

        SetColor(color);
    }

    void Update()
    {
        if (start)
        {
            if (bottom.Triggered)
            {
                if (eState.Equals(EvenState.NotStarted))
                {
                    bottomRender.enabled = true;
                    eState = EvenState.Ongoing;
                }
                else if (eState == EvenState.Ongoing)
                {
                    if (obj.Triggered)
                    {
                        isEventStart_AICam = false;
                        eState = EvenState.Undone;
                        MsgBox.ShowMsg(T("Eagle failed"), 2.0f);
                        CarHJ.GetInstance().failedNum++;

                        gameObject.SetActive(false);
                        return;
                    }

                    List<Motor> list = CarHJ.GetInstance().motors.Values.ToList();
                    int Num = 0;
                    // Num counts motors reading 0. Before the hold, the first moving motor ends
                    // the scan early, so nothing else happens this frame; during the hold, it
                    // fails the event.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].GetData() != 0) {
                          if(!holding) break;
                          else {
                                eState = EvenState.Undone;
                                CarHJ.GetInstance().failedNum++;
                                MsgBox.ShowMsg(T("Eagle failed"), 2.0f);
                                gameObject.SetActive(false);

                                    return;
                                }

                        }
                        else Num++;
                    }
                    // True when every motor is stopped, and also when the car has no motors.
                    if (Num == list.Count)
                    {
                        
                        if (!holding)
                        {                            
                            Color c = CarHJ.GetInstance().GetColor();
                            if (c.Equals(changeColor))
                            {
                                holding = true;
                                startTime = Time.realtimeSinceStartup;
                            }
                        }
                        else
                        {
                            Color c = CarHJ.GetInstance().GetColor();
                            if (c.Equals(changeColor))
                            {
                                // Example: the hold began at 10.0 s. At 12.5 s nothing happens; at
                                // 12.9 s the 2.9 s gap passes 2.8 and the event is Done.
                                if (Time.realtimeSinceStartup - startTime >2.8f)
                                {
                                    eState = EvenState.Done;
                                    CarHJ.GetInstance().score += score;
                                    gameObject.SetActive(false);
                                    MsgBox.ShowMsg(T("Eagle success") +score, 2.0f);
                                }
                            }
                            else
                            {
                                eState = EvenState.Undone;

                                gameObject.SetActive(false);
                                CarHJ.GetInstance().failedNum++;
                                MsgBox.ShowMsg(T("Eagle failed2"), 2.0f);
                            }
                        }
                    }
                }
            }
        }
    }

    public override void ResetEvent()
    {
        base.ResetEvent();
        holding = false;
        bottom.Triggered = false;
        bottomRender.enabled = false;
        bottom.Triggered = false;
        obj.Triggered = false;
    }

    /// <summary>
    /// Called only from Start, so changing color afterwards does not change changeColor.
    /// </summary>
    private void SetColor(int color)
    {
        switch (color)
        {
            case 1:
                changeColor = Color.red;
                break;
            case 2:
                changeColor = Color.green;
                break;
            case 3:
                changeColor = Color.blue;
                break;
            case 4:
                changeColor = Color.yellow;
                break;
            case 5:
                changeColor = CaiDeng.purple;
                break;
            case 6:
                changeColor = Color.cyan;
                break;
            case 7:
                changeColor = Color.white;
                break;
            case 8:
                changeColor = Color.black;
                break;
        }
    }
}
