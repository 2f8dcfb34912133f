/*
 * Turns trigger events into car-contact timing. Only transforms in the carArry list taken from the
 * CarHJ instance count. The first entry latches Triggered, stamps Firstime and, if eb has started,
 * passes this object to eb.Collide. Stay and exit keep Lastime current and set OutTrigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarCollision : CollisionEvent
{
    private CarHJ Car;
    private List<Transform> carArry;
    // Use this for initialization
    void Start()
    {
        if (CarHJ.GetInstance())
        {
            Car = CarHJ.GetInstance();
            if (Car.carArry != null)
            {
                carArry = Car.carArry;
            }
        }  
    }


    public override void OnTriggerEnter(Collider other)
    {
        // Until something clears Triggered, later entries by any car are ignored, so Firstime
        // keeps the time of the first contact.
        if(carArry!= null && carArry.Contains(other.transform))
        {
            if (Triggered == false)
            { 
                Triggered = true;
                Firstime = Time.realtimeSinceStartup;
                if (eb != null && eb.start)
                {
                    eb.Collide(this);
                }
            }
        }
    }
    public override void OnTriggerExit(Collider other)
    {
        if (carArry != null && carArry.Contains(other.transform))
        {
            OutTrigger = true;
            Lastime = Time.realtimeSinceStartup;
        }
    }
    public override void OnTriggerStay(Collider other)
    {
        if (carArry != null && carArry.Contains(other.transform))
        {
            // While a car stays, Lastime - Firstime is the hold time. For example, entry at 10.0
            // and staying until 12.0 gives 2.0.
            OutTrigger = false;
            Lastime = Time.realtimeSinceStartup;
        }
    }

}
