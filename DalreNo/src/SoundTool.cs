/*
 * Plays sounds through one AudioSource by deferring requests to Update. PlaySound, PlayBeep and
 * PlayLingDang only record a clip name in readyName. On the next frame Update stops any other
 * clip, loads the named clip from the "ab12" asset bundle and plays it. Stop requests set
 * stopBeep, which Update handles after any pending start, so a play and a stop in the same frame
 * end silent. GetInstance returns the instance set in Start, so the static helpers need Start to
 * have run, and playingMp3 names the clip while it is audible.
 */
using UnityEngine;

/// <summary>
/// 发声工具
/// </summary>
public class SoundTool : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;

    private static AudioSource ling;
    private static AudioSource scores;
    /// <summary>
    /// Set by PlayLingDang, cleared only by ResetState, and read through GetLieQiangPlayed.
    /// </summary>
    private static bool isLingPlayed = false;

    private string currentName;
    
    public static string playingMp3;
    /// <summary>
    /// 准备播放的音频名称
    /// </summary>
    private string readyName = null;

    private static SoundTool soundTool;
    public AudioSource AudioSource_Beep
    {
        get { return audioSource; }
    }

    public static SoundTool GetInstance()
    {
        return soundTool;
    }


    void Start()
    {
        soundTool = this;
    }
    private bool stopBeep = false;

    void Update()
    {

        if (readyName != null)
        {
            if (audioSource != null)
            {

                //如果已经是播放的状态，则退出
                if (readyName.Equals(currentName) && audioSource.isPlaying)
                {
                    readyName = null;
                    return;
                }

                // Reached when a different clip is requested or the same one has finished, so a
                // finished clip can be replayed.
                if (audioSource.isPlaying)
                    audioSource.Stop();
            }

            // The beep loops at half pitch until a stop request arrives; numbered clips play once
            // at normal pitch.
            if (readyName.Equals("beep"))
            {
                audioSource.loop = true;
                audioSource.pitch = .5f;
            }
            else
            {
                audioSource.loop = false;
                audioSource.pitch = 1;
            }


            // The request string is the clip name, e.g. PlaySound(1) loads "1".
            AudioClip clip = DalreNo.AssetBundleManager.instance.LoadRes<AudioClip>("ab12", readyName);
            audioSource.clip = clip;
            audioSource.Play();
            playingMp3 = readyName;
            currentName = readyName;
            readyName = null;
        }
        if (audioSource && stopBeep)
        {
            stopBeep = false;
            if (audioSource.isPlaying)
                audioSource.Stop();

        }
        // Once a non-looping clip ends, playingMp3 is cleared, so it reports only what is audible
        // now.
        if (audioSource && !audioSource.isPlaying)
            playingMp3 = null;
    }

    /// <summary>
    /// 播放寻线音效
    /// </summary>
    public static void PlayLingDang()
    {
        GetInstance().PlaySound(1);
        // The flag is set right away, although clip "1" only starts on the next Update.
        isLingPlayed = true;
    }

    /// <summary>
    /// 获取寻线音效是否播放过
    /// </summary>
    /// <returns></returns>
    public static bool GetLieQiangPlayed()
    { return isLingPlayed; }

    /// <summary>
    /// 停止播放
    /// </summary>
    public static void StopPlaying()
    {
        GetInstance().stopBeep = true;
    }


    /// <summary>
    /// 播放提示声音
    /// </summary>
    /// <param name="state">1，播放，0 停止</param>
    public void PlayBeep(int state)
    {
        if (1 == state)
        {
            readyName = "beep";
        }
        else
        {
            stopBeep = true;
        }
    }

    /// <summary>
    /// 根据文件名字播放声音
    /// </summary>
    /// <param name="num"></param>
    public void PlaySound(int num)
    {
        readyName = num.ToString();
    }

    /// <summary>
    /// 将状态重置，失败之后或完成之后调用
    /// </summary>
    public void ResetState()
    {
        // Stops at once and drops any queued request; stopBeep is still set, so the next Update
        // also stops anything started in between.
        if (GetInstance().audioSource != null && GetInstance().audioSource.isPlaying)
        {
            GetInstance().audioSource.Stop();
        }
        isLingPlayed = false;
        readyName = null;
        stopBeep = true;
    }
}
