/*
 * Follows a player from behind and above after each frame's movement, and switches between an
 * overview camera and a follow camera. Start also sets a 1600x900 windowed resolution.
 */
using UnityEngine;

public class TheThirdPersonCamera : MonoBehaviour
{
    public float distanceAway = 1.7f;

    public float distanceUp = 1.3f;

    public float smooth = 2f;

    public Transform player;

    public Camera camAll;

    public Camera camFollow;

    bool follow;
    

    void Start()
    {
        //设置候选分辨率
        Screen.SetResolution(1600, 900, false);

        follow = true;
    }

    void Update()
    {

    }

    void LateUpdate()
    {
        if (player != null)
        {
            // The target sits distanceUp above the player and distanceAway behind it along its
            // forward axis.
            Vector3 targetPostion = player.position + Vector3.up * distanceUp - player.forward * distanceAway;

            // smooth is the Lerp factor, which Lerp clamps to 0 to 1, so the default 2 snaps to
            // the target each frame.
            transform.position = Vector3.Lerp(transform.position, targetPostion, smooth);

            transform.LookAt(player);
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Quit()
    {
        Application.Quit();//退出游戏
    }


    /// <summary>
    /// 摄像机模式切换
    /// </summary>
    public void Switch()
    {
        // follow starts true, so the first call shows camAll.
        follow = !follow;
        if (follow)
        {
            camAll.enabled = false;
            camFollow.enabled = true;
        }
        else
        {
            camAll.enabled = true;
            camFollow.enabled = false;
        }
    }
}
