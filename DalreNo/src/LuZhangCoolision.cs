/*
 * Watches one trigger volume. A collider named Obj only toggles isObjIn, and any other collider
 * entering is passed to eb.Collider while eb.start is set. FixedUpdate keeps a three-step history
 * of contact and calls eb.RoboLeave once that contact has ended.
 */
using UnityEngine;

public class LuZhangCoolision : MonoBehaviour
{
    internal SignBase eb;

    private bool isCollision = false;

    private bool isCollisionLast = false;

    private bool isCollisionLastLast = false;

    public bool isObjIn = false; //小车是否在立方体里面

    public void SetParent(SignBase eb)
    {
        this.eb = eb;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("Obj"))
        {
            isObjIn = true;
            return;
        }

        if (eb != null && eb.start)
        {
            eb.Collider(other);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name.Equals("Obj"))
        {
            isObjIn = false;
            return;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.name.Equals("Obj"))
        {
            isObjIn = true;
            return;
        }
        isCollision = true;
    }

    private void FixedUpdate()
    {
        if (eb && eb.start)
        {
            // RoboLeave fires only for the pattern of contact followed by two steps without it;
            // e.g. the history true, false, false calls it once, while a single contact-free step
            // between contacts does not.
            if (!this.isCollision && !this.isCollisionLast)
            {
                if (this.isCollisionLastLast)
                {
                    Debug.Log(this.name);
                    eb.RoboLeave();
                }
            }

            this.isCollisionLastLast = this.isCollisionLast;
            this.isCollisionLast = this.isCollision;
            this.isCollision = false;
        }
    }

    public void ResetData()
    {
        isCollisionLast = false;
        isCollision = false;
        isCollisionLastLast = false;
        isObjIn = false;
    }
}
