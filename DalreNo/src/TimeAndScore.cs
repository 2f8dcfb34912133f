/*
 * Shows elapsed time and score as rows of digit sprites. The first Time assignment switches the
 * colons and backgrounds to their active sprites, once only.
 */
using System;
using UnityEngine;

public class TimeAndScore : MonoBehaviour
{
    [SerializeField]
    private UISprite[] times;
    [SerializeField]
    private UISprite[] scores;
    [SerializeField]
    private UISprite[] colon;

    [SerializeField]
    private UISprite timeBg;
    [SerializeField]
    private UISprite scorebg;

    private float time;
    private float score;
    private bool run;
    
    public float Time
    {
        get { return time; }
        set {
            if (!run) {
                foreach (UISprite item in colon) {
                    item.spriteName = "point-active";
                }
                timeBg.spriteName = "time-active";
                scorebg.spriteName = "score-active";
                run = true;
            }
            time = (float)System.Math.Round(value, 2);
            string t;
            string p;
            // Time becomes six characters, four padded whole seconds then two hundredths; e.g.
            // 12.3 gives "0012" + "30" = "001230". Each character names the sprite for times[i].
            t = ((int)time).ToString().PadLeft(4,'0');
            p = ((int)Mathf.Round(time * 100) % 100).ToString().PadLeft(2, '0');
            string pre = t + p;
            for (int i = 0; i < times.Length; i++) {
                times[i].spriteName = pre[i].ToString();
            }
        }
    }
    public float Score
    {
        set {
            score = value;
            // The absolute value is padded to four characters and negatives turn red; e.g. -7
            // shows "0007" in red.
            string s = Mathf.Abs(score).ToString().PadLeft(4, '0');

            for (int i = 0; i < scores.Length; i++) {
                scores[i].spriteName = s[i].ToString();
                if (score < 0) {
                    scores[i].color = Color.red;
                }
                else {
                    scores[i].color = Color.white;
                }
            }
        }
    }
}
