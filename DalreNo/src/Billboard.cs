/*
 * Each frame copies the main camera's rotation so the object always faces the view, and skips
 * frames with no main camera; Rot aims it along a target's facing plane instead.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Camera.main != null)
        {
            transform.rotation = Camera.main.transform.rotation;
        }
    }

    void Rot(Transform target)
    {
        Plane plane = new Plane(target.forward, target.position);
        float distance;
        Vector3 pos = target.position;
        // Casts backward along the target's forward axis onto the target's plane; on a miss, pos
        // stays at the target's position.
        if (plane.Raycast(new Ray(transform.position, -target.forward), out distance))
        {
            pos = transform.position + -target.forward * distance;
        }
        transform.LookAt(pos, Vector3.up);
    }
}
