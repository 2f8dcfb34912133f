/*
 * Animates river waves in FixedUpdate. Each Wave transform moves left along local x at speed 0.1
 * per second. Past the Water's left edge it shrinks, then is shifted right by the Water's width.
 * It then regrows to the x scale saved in Oriwave by Awake. Oriwave indices match Wave, so Wave
 * must not change after Awake.
 */
using System.Collections.Generic;
using UnityEngine;
///<summary>
///河流的浪动动画
///</summary>
public class RiverwaveMove : MonoBehaviour
{

    public List<Transform> Wave;
    public Transform Water; 
    private List<float> Oriwave = new List<float>();//存储浪的原始缩放值
    private float speed;
    public bool isFlow;//动画是否正在进行
    // Use this for initialization
    void Awake()
    {
        isFlow = true;
        foreach (Transform child in Wave)
        {
            Oriwave.Add(child.localScale.x);//存储浪的原始缩放值
        }
        speed = 0.1f;
    }

    /// <summary>
    /// 执行浪动动画
    /// </summary>
    private void FixedUpdate()
    {
        if (isFlow)
        {
            for (int i = 0; i < Wave.Count; i++)
            {
                WaveMove(Wave[i], Oriwave[i]);
            }
        }
        
    }

    /// <summary>
    /// 浪动动画 从右到左 缩小后再放大
    /// 经过水右边界后，执行下一浪动画
    /// 根据缩放值得到浪的x坐标
    /// </summary>
    /// <param name="wave">wave tranfrom</param>
    public void WaveMove(Transform wave,float scalex)
    {
        if (wave.localScale.x > 0 && wave.localPosition.x <= Water.localPosition.x)//水右边界的坐标
        {
            // While the wave's left edge is right of the Water's left edge, it only slides left.
            if (wave.localPosition.x - wave.localScale.x/2 > Water.localPosition.x - Water.localScale.x/2)
            {
                wave.localPosition -= new Vector3(1, 0, 0) * speed * Time.deltaTime;
            }
            else
            {
                // Moving left by speed while shrinking by 2×speed keeps the left edge x - scale/2
                // still, so the wave appears to sink into the bank.
                wave.localPosition -= new Vector3(1, 0, 0) * speed * Time.deltaTime;
                wave.localScale -= new Vector3(1, 0, 0) * speed * Time.deltaTime * 2;
            }
           
        }
        else
        {
            // Reached once the scale is zero or below; the wave jumps one Water width to the
            // right.
            if(wave.localPosition.x <= Water.localPosition.x)//经过水左边界 执行下一浪动画
            {
                wave.localPosition += new Vector3(1, 0, 0) * Water.localScale.x;
            }
         
            if (wave.localScale.x < scalex)
            {
                // Moving left by speed/2 while growing by speed keeps the right edge x + scale/2
                // still until the original scale is back, after which it slides left at full
                // speed.
                wave.localPosition -= new Vector3(1, 0, 0) * speed * Time.deltaTime/2;
                wave.localScale += new Vector3(1, 0, 0) * speed * Time.deltaTime;
            }
            else
            {
                wave.localPosition -= new Vector3(1, 0, 0) * speed * Time.deltaTime;
            }
        }
    }

}
