#if !EXCLUDE_ISHOTFIXABLE
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AirCargo;
using AirCargo.Events;

namespace AirCargo.Events
{
    public class NShuJuShouJi : EventBase2
    {
        public GameObject nonghudata;
        public GameObject yunyingdata;
        private CarHJ Car;
        public int defaultScore = 100;
        [XLua.Hotfix]
        private void Start()
        {
            Car = CarHJ.GetInstance();
            nonghudata.SetActive(false);
            yunyingdata.SetActive(false);
            MyStart(defaultScore);
        }

        [XLua.Hotfix]
        private void Update()
        {
            if (start && Car && eState.Equals(EvenState.NotStarted) && !Car.carPackage.Contains(yunyingdata))
            {
                TaskStartRun();
                Car.carPackage.Add(yunyingdata);
            }
        }

        [XLua.Hotfix]
        public override void Collide(CollisionEvent collisionEvent)
        {
            if (eState.Equals(EvenState.Ongoing) && collisionEvent.GetType().Equals(typeof(TouchCollision)))
            {
                CheckPackage();
            }
        }

        [XLua.Hotfix]
        public override void ResetEvent()
        {
            Car.carPackage.Clear();
            nonghudata.SetActive(false);
            yunyingdata.SetActive(false);
            base.ResetEvent();
        }

        [XLua.Hotfix]
        public void CheckPackage()
        {
            if (Car.carPackage.Contains(yunyingdata))
            {
                YunyingDataArrive();
            }
            else if (Checknonghudata(Car.carPackage))
            {
                NonghuDataArrive();
            }
        }
        [XLua.Hotfix]
        public bool Checknonghudata(List<GameObject> package)
        {
            foreach (GameObject gobject in package)
            {
                if (gobject.name == "nonghudata")
                {
                    return true;
                }
            }
            return false;
        }
        [XLua.Hotfix]
        public void YunyingDataArrive()
        {
            Car.carPackage.Remove(yunyingdata);
            yunyingdata.SetActive(true);
            Car.score += 100;
            MsgBox.ShowMsg(T(""), 2.0f);
        }
        [XLua.Hotfix]
        public void NonghuDataArrive()
        {
            for (int i = 0; i < Car.carPackage.Count; i++)
            {
                if (Car.carPackage[i].name == "nonghudata")
                {
                    Car.carPackage.RemoveAt(i);
                }
            }
            nonghudata.SetActive(true);
            Car.score += 150;
            MsgBox.ShowMsg(T(""), 2.0f);
            eState = EvenState.Done;
        }
    }
}
#endif
