#if !EXCLUDE_ISHOTFIXABLE
using System;
using UnityEngine;
using AirCargo;
using AirCargo.Events;

namespace AirCargo.Events
{
    public class NStart : StartingPoint
    {
        [SerializeField]
        private GameObject startPic;
        public Renderer bottomRender;
        public BottomCollision taskCube;
        public int defaultScore = 100;

        [XLua.Hotfix]
        public void Start()
        {
            int score = defaultScore;
            if (bottomRender)
            {
                bottomRender.enabled = false;
            }

            CollisionEvent[] events = GetComponentsInChildren<CollisionEvent>();

            for (int i = 0; i < events.Length; i++)
            {
                events[i].SetParent(this);
            }

            this.score = score;
            TextMesh scoreText = GetComponentInChildren<TextMesh>();
            if (scoreText)
            {
                scoreText.anchor = TextAnchor.MiddleCenter;
                scoreText.text = (score > 0 ? "+" : "") + score.ToString();
                scoreText.color = score >= 0 ? Color.green : Color.red;
                scoreText.tabSize = 4.0f;
                scoreText.fontSize = 50;
                scoreText.characterSize = 0.1f;
            }
            if (startPic)
            {
                startPic.SetActive(true);
            }
        }

        [XLua.Hotfix]
        public override void RoboLeave()
        {
            if (start && eState.Equals(EvenState.NotStarted))
            {
                TaskSucess(T("NStart success") + score);
            }
        }

        [XLua.Hotfix]
        public override void ResetEvent()
        {
            gameObject.SetActive(true);
            eState = EvenState.NotStarted;
            if (taskCube)
            {
                taskCube.ResetBottom();
            }
            if (bottomRender)
            {
                bottomRender.enabled = false;
            }
        }
        [XLua.Hotfix]
        public virtual void TaskSucess(string sucessMsg)
        {
            eState = EvenState.Done;
            if (bottomRender)
            {
                bottomRender.enabled = false;
            }
            MsgBox.ShowMsg(sucessMsg, 2.0f);
            CarHJ.GetInstance().score += score;
        }
        [XLua.Hotfix]
        public virtual void TaskFiled(string filedMsg)
        {
            eState = EvenState.Undone;
            if (bottomRender)
            {
                bottomRender.enabled = false;
            }
            MsgBox.ShowMsg(filedMsg, 2.0f);
        }
        [XLua.Hotfix]
        public virtual void TaskStartRun()
        {
            eState = EvenState.Ongoing;
            if (bottomRender)
            {
                bottomRender.enabled = true;
            }
        }
    }
}
#endif
