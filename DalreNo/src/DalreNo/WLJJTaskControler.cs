/*
 * Drives thirteen scene task objects, addressed by ids 1 to 13, through a run whose order comes
 * from the parent GroundInfo's taskSequence. Start fills any unassigned object references from the
 * scene and works out which ids the sequence leaves out. It then builds TaskControler, a table
 * from position to an {id, status} pair, with the sequence first and the left-out ids after.
 * Update watches the start flag on the id-1 object and starts a debug or simulation run, or resets
 * the table, on each change. ControlerRefresh marks the current position, sends each entry's
 * status to its object and mirrors the used entries to the TaskList.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using XLua;
using DalreNo;

namespace DalreNo 
{
    public class WLJJTaskControler : MonoBehaviour
    {
        /// <summary>
        /// Maps a 0-based position to a two-element array {task id, RunningStatus as int}.
        /// Positions below UsefullCount hold the sequence in order, and positions from UsefullCount
        /// up hold the left-out ids. Keys run contiguously from 0, so TaskControler.Count is never
        /// a key, and idFindorder and orderFindid return it as their "not found" result.
        /// </summary>
        private Dictionary<int, int[]> TaskControler;

        /// <summary>
        /// Position of the active entry in TaskControler, not a task id. It can reach UsefullCount
        /// after MoveToNextTask runs past the last entry, and ControlerRefresh treats that as the
        /// end of the run.
        /// </summary>
        public int CurrentTask;
        /// <summary>
        /// Task ids in run order, read from the parent GroundInfo in Start; InitAntiSequence and
        /// BuildControler both depend on it.
        /// </summary>
        private int[] sequence;
        /// <summary>
        /// Ids from 1 to 13 that do not appear in sequence, filled by InitAntiSequence; for
        /// sequence {3, 1} it holds 2 and 4 through 13.
        /// </summary>
        List<int> antisequence;


        /// <summary>
        /// Number of entries that came from sequence. Every scan over used entries stops here, so
        /// left-out ids are never reported to the task list or picked as current.
        /// </summary>
        int UsefullCount;

        private PythonControl pythonControl;
        /// <summary>
        /// Last value of ZhiNengGuanLi.start that Update acted on. Comparing against it makes each
        /// change of the flag trigger one start or reset instead of one per frame.
        /// </summary>
        private bool run;

        /// <summary>
        /// Each reference below may be set in the Inspector; FindTasks searches the scene only for
        /// the ones still unset.
        /// </summary>
        [SerializeField]
        private global::WZhiNengGuanLilua ZhiNengGuanLi;

        [SerializeField]
        private global::WJianShe5GTongXunlua JianShe5GTongXun;

        [SerializeField]
        private global::WHuoQuAnXinShiPinlua HuoQuAnXinShiPin;

        [SerializeField]
        private WShiPinPeiSonglua ShiPinPeiSong;

        [SerializeField]
        private global::WZhiNengHuanWeilua ZhiNengHuanWei;

        [SerializeField]
        private global::WJiSuJiuYuanlua JiSuJiuYuan;

        [SerializeField]
        private WJiSuPeiSonglua JiSuPeiSong;

        [SerializeField]
        private WTeGaoYaShuDianlua TeGaoYaShuDian;

        [SerializeField]
        private global::WZhiNengZhiZaolua ZhiNengZhiZao;

        [SerializeField]
        private global::WJianSheKuaHaiDaQiaolua JianSheKuaHaiDaQiao;

        [SerializeField]
        private global::WYouGuiDianChelua YouGuiDianChe;

        [SerializeField]
        private global::WJianSheChaoXiFaDianZhanlua JianSheChaoXiFaDianZhan;

        [SerializeField]
        private WXinNengYuanChongDianZhuanglua XinNengYuanChongDianZhuang;

        TaskList tasklist;

        /// <summary>
        /// Order matters here. The references must be found before anything dispatches to them, and
        /// antisequence must be created and filled before BuildControler appends its ids after the
        /// sequence. Start needs a GroundInfo on this object or a parent and a TaskList in the
        /// scene, because both results are dereferenced without a check.
        /// </summary>
        private void Start()
        {
            pythonControl = FindObjectOfType<PythonControl>();

            TaskControler = new Dictionary<int, int[]>();
            antisequence = new List<int>();

            run = false;


            FindTasks();

            tasklist = FindObjectOfType<TaskList>();

            sequence = GetComponentInParent<GroundInfo>().taskSequence;


            // The task list gets its own copy of the ids, so changes made through that list do not
            // alter sequence.
            tasklist.InitData(new List<int>(sequence));

            InitAntiSequence();

            BuildControler(sequence);
        }


        /// <summary>
        /// Position that ResetControler returns to. OnDebug sets it to the current position and
        /// OnSimulation sets it to 0; it starts at 0.
        /// </summary>
        int DebugTask_order = 0;

        /// <summary>
        /// Adds 1 through 13, then removes each sequence id. List.Remove drops one match and
        /// ignores misses, so a repeated id or an id outside 1 to 13 in sequence changes nothing on
        /// that pass.
        /// </summary>
        void InitAntiSequence()
        {
            for(int i = 1; i < 14; i++)
            {
                antisequence.Add(i);
            }
          
            foreach(int n in sequence)
            {
                antisequence.Remove(n);
            }

        }

        /// <summary>
        /// Hides the sign of every object whose id is not in the sequence; the null check covers a
        /// call before Start has created antisequence.
        /// </summary>
        void SetoffUselessTask()
        {
            if (antisequence != null)
            {
                foreach (int n in antisequence)
                {
                    switch (n)
                    {
                        case 1:
                            ZhiNengGuanLi.SetSignActive(false);
                            break;
                        case 2:
                            JianShe5GTongXun.SetSignActive(false);
                            break;
                        case 3:
                            HuoQuAnXinShiPin.SetSignActive(false);
                            break;
                        case 4:
                            ShiPinPeiSong.SetSignActive(false);
                            break;
                        case 5:
                            ZhiNengHuanWei.SetSignActive(false);
                            break;
                        case 6:
                            JiSuJiuYuan.SetSignActive(false);
                            break;
                        case 7:
                            JiSuPeiSong.SetSignActive(false);
                            break;
                        case 8:
                            TeGaoYaShuDian.SetSignActive(false);
                            break;
                        case 9:
                            ZhiNengZhiZao.SetSignActive(false);
                            break;
                        case 10:
                            JianSheKuaHaiDaQiao.SetSignActive(false);
                            break;
                        case 11:
                            YouGuiDianChe.SetSignActive(false);
                            break;
                        case 12:
                            JianSheChaoXiFaDianZhan.SetSignActive(false);
                            break;
                        case 13:
                            XinNengYuanChongDianZhuang.SetSignActive(false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to edges of ZhiNengGuanLi.start. On a rise, a debug run keeps the current
        /// position, while a simulation run restarts from position 0. On a fall, the table is reset
        /// to DebugTask_order and then pushed to the objects.
        /// </summary>
        void Update()
        {
            if (ZhiNengGuanLi.start==true&&!run)
            {
                run = !run;
                // pythonControl is looked up once in Start, so a PythonControl must be in the
                // scene by then.
                if (pythonControl.debug)
                {
                    OnDebug();
                }
                else
                {
                    OnSimulation();
                }
            }
            if (ZhiNengGuanLi.start==false && run)
            {
                run = !run;
                // ResetControler only updates the list, so ControlerRefresh follows to send the
                // reset statuses to the objects themselves.
                ResetControler();
                ControlerRefresh();
            }
        }

        /// <summary>
        /// Unity's overloaded bool test treats an unassigned or destroyed reference as false, so
        /// only empty fields are filled. If the scene holds no object of a type, its field stays
        /// empty, and any later dispatch to that id dereferences null.
        /// </summary>
        private void FindTasks()
        {
            if(!ZhiNengGuanLi&&FindObjectOfType<WZhiNengGuanLilua>())
                ZhiNengGuanLi = FindObjectOfType<WZhiNengGuanLilua>();

            if (!JianShe5GTongXun&&FindObjectOfType<WJianShe5GTongXunlua>())
                JianShe5GTongXun = FindObjectOfType<WJianShe5GTongXunlua>();
            
            if (!HuoQuAnXinShiPin&&FindObjectOfType<WHuoQuAnXinShiPinlua>())
                HuoQuAnXinShiPin = FindObjectOfType<WHuoQuAnXinShiPinlua>();
            
            if (!ShiPinPeiSong&&FindObjectOfType<WShiPinPeiSonglua>())
                ShiPinPeiSong = FindObjectOfType<WShiPinPeiSonglua>();
            
            if (!ZhiNengHuanWei&&FindObjectOfType<WZhiNengHuanWeilua>())
                ZhiNengHuanWei = FindObjectOfType<WZhiNengHuanWeilua>();
            
            if (!JiSuJiuYuan&&FindObjectOfType<WJiSuJiuYuanlua>())
                JiSuJiuYuan = FindObjectOfType<WJiSuJiuYuanlua>();
            
            if (!JiSuPeiSong&&FindObjectOfType<WJiSuPeiSonglua>())
                JiSuPeiSong = FindObjectOfType<WJiSuPeiSonglua>();
            
            if (!TeGaoYaShuDian&&FindObjectOfType<WTeGaoYaShuDianlua>())
                TeGaoYaShuDian = FindObjectOfType<WTeGaoYaShuDianlua>();
           
            if (!ZhiNengZhiZao&&FindObjectOfType<WZhiNengZhiZaolua>())
                ZhiNengZhiZao = FindObjectOfType<WZhiNengZhiZaolua>();
           
            if (!JianSheKuaHaiDaQiao&&FindObjectOfType<WJianSheKuaHaiDaQiaolua>())
                JianSheKuaHaiDaQiao = FindObjectOfType<WJianSheKuaHaiDaQiaolua>();
          
            if (!YouGuiDianChe&&FindObjectOfType<WYouGuiDianChelua>())
                YouGuiDianChe = FindObjectOfType<WYouGuiDianChelua>();
          
            if (!JianSheChaoXiFaDianZhan&&FindObjectOfType<WJianSheChaoXiFaDianZhanlua>())
                JianSheChaoXiFaDianZhan = FindObjectOfType<WJianSheChaoXiFaDianZhanlua>();
           
            if (!XinNengYuanChongDianZhuang&&FindObjectOfType<WXinNengYuanChongDianZhuanglua>())
                XinNengYuanChongDianZhuang = FindObjectOfType<WXinNengYuanChongDianZhuanglua>();
        }

       

        /// <summary>
        /// Rebuilds the table from scratch. Positions 0 to n−1 get the sequence ids as ToBeStarted,
        /// positions from n get antisequence ids as NotFinished, and CurrentTask returns to 0. For
        /// sequence {3, 1}: 0→{3, ToBeStarted}, 1→{1, ToBeStarted}, UsefullCount 2, then 2→{2,
        /// NotFinished} through 12→{13, NotFinished}. antisequence must already be filled.
        /// </summary>
        public void BuildControler(int[] sequence)
        {
            TaskControler.Clear();

            int cur = 0;
            foreach (int n in sequence)
            {
                // The cast stores the RunningStatus as an int so one array can hold both the id
                // and the status.
                TaskControler.Add(cur, new int[] { n, (int)RunningStatus.ToBeStarted });
                cur++;
            }
            UsefullCount = cur;

            foreach (int n in antisequence)
            {
                // NotFinished keeps these ids out of the run, yet refreshes still send Start to
                // their objects.
                TaskControler.Add(cur, new int[] { n, (int)RunningStatus.NotFinished });
                cur++;
            }
            CurrentTask = 0;
        }


        /// <summary>
        /// Keeps CurrentTask and records it as the reset point, then refreshes without resetting
        /// statuses, so a debug run resumes from where the table stands.
        /// </summary>
        public void OnDebug()
        {
            DebugTask_order = CurrentTask;
            ControlerRefresh();
        }

        /// <summary>
        /// Starts a run from the first entry. Every used entry goes back to ToBeStarted, entry 0
        /// becomes ToBeStoped, and then the objects and list are updated.
        /// </summary>
        public void OnSimulation()
        {
            CurrentTask = 0;
            DebugTask_order = CurrentTask;
            ResetControler();
            ControlerRefresh();
        }

        /// <summary>
        /// The central step after any change of position. While CurrentTask is a used position it
        /// is marked ToBeStoped; once it is past the end, the run is stopped through PythonControl
        /// instead. Then every entry, used or not, is sent to its object, and the used ones are
        /// sent to the task list.
        /// </summary>
        public void ControlerRefresh()
        {
            // Example: with UsefullCount 3, a CurrentTask of 3, left by MoveToNextTask running
            // past the end, takes the else branch.
            if (CurrentTask < UsefullCount)
            {
                SetControler(CurrentTask, (int)RunningStatus.ToBeStoped);
            }
            else
            {
                FindObjectOfType<PythonControl>().OnStartClicked(false);
            }

            foreach (KeyValuePair<int, int[]> pair in TaskControler)
            {
                TasksClassify(pair.Value[0], pair.Value[1]);
            }

            CallBackToTaskList();
        }

        /// <summary>
        /// Ids outside 1 to 13 fall through and do nothing.
        /// </summary>
        private void TasksClassify(int id,int status)
        {
            switch (id)
            {
                case 1:
                    SetTask1(status);
                    break;
                case 2:
                    SetTask2(status);
                    break;
                case 3:
                    SetTask3(status);
                    break;
                case 4:
                    SetTask4(status);
                    break;
                case 5:
                    SetTask5(status);
                    break;
                case 6:
                    SetTask6(status);
                    break;
                case 7:
                    SetTask7(status);
                    break;
                case 8:
                    SetTask8(status);
                    break;
                case 9:
                    SetTask9(status);
                    break;
                case 10:
                    SetTask10(status);
                    break;
                case 11:
                    SetTask11(status);
                    break;
                case 12:
                    SetTask12(status);
                    break;
                case 13:
                    SetTask13(status);
                    break;
            }
        }

        /// <summary>
        /// Each SetTaskN maps a status to a button action on its object. ToBeStarted and
        /// NotFinished give Start, ToBeStoped gives Restart and ToBePaused gives Pause, while any
        /// other status is ignored. Left-out tasks, stored as NotFinished, therefore get the same
        /// Start action as pending ones.
        /// </summary>
        private void SetTask1(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    ZhiNengGuanLi.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    ZhiNengGuanLi.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    ZhiNengGuanLi.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    ZhiNengGuanLi.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask2(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    JianShe5GTongXun.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    JianShe5GTongXun.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    JianShe5GTongXun.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    JianShe5GTongXun.SetTaskActive((int)ButtonAction.Start);
                    break;
                // Task 2 alone also handles ToBeClosed, which it maps to Close.
                case (int)RunningStatus.ToBeClosed:
                    JianShe5GTongXun.SetTaskActive((int)ButtonAction.Close);
                    break;
            }
        }

        private void SetTask3(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    HuoQuAnXinShiPin.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    HuoQuAnXinShiPin.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    HuoQuAnXinShiPin.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    HuoQuAnXinShiPin.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask4(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    ShiPinPeiSong.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    ShiPinPeiSong.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    ShiPinPeiSong.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    ShiPinPeiSong.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask5(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    ZhiNengHuanWei.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    ZhiNengHuanWei.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    ZhiNengHuanWei.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    ZhiNengHuanWei.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        /// <summary>
        /// Ids 6 and 7 both drive the same two objects, JiSuJiuYuan and JiSuPeiSong, so whichever
        /// entry is processed acts on both.
        /// </summary>
        private void SetTask6(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    JiSuJiuYuan.SetTaskActive((int)ButtonAction.Start);
                    JiSuPeiSong.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    JiSuJiuYuan.SetTaskActive((int)ButtonAction.Restart);
                    JiSuPeiSong.SetTaskActive((int)ButtonAction.Restart);

                    // Marks task 7's own entry as current too, so both halves show as running.
                    // This runs inside ControlerRefresh's loop over TaskControler. It only writes
                    // into an existing int[] and never adds or removes keys, so the enumeration
                    // stays valid. If 7 is not in the sequence, there is no entry to mark.
                    TaskFaildorSuccess(7, (int)RunningStatus.ToBeStoped);
                    break;
                // Pausing reaches only JiSuJiuYuan, unlike the other cases here.
                case (int)RunningStatus.ToBePaused:
                    JiSuJiuYuan.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    // Unused beside a task 7 in the sequence, the objects follow task 7's entry.
                    if (idFindorder(6) == TaskControler.Count && idFindorder(7) < UsefullCount) break;
                    JiSuJiuYuan.SetTaskActive((int)ButtonAction.Start);
                    JiSuPeiSong.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        /// <summary>
        /// Mirrors SetTask6 with the two objects addressed in the other order; a pause reaches only
        /// JiSuPeiSong.
        /// </summary>
        private void SetTask7(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    JiSuPeiSong.SetTaskActive((int)ButtonAction.Start);
                    JiSuJiuYuan.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    JiSuPeiSong.SetTaskActive((int)ButtonAction.Restart);
                    JiSuJiuYuan.SetTaskActive((int)ButtonAction.Restart);

                    // Afterwards task 6's entry also reads ToBeStoped, so MoveToNextTask will not
                    // stop on it later.
                    TaskFaildorSuccess(6, (int)RunningStatus.ToBeStoped);
                    break;
                case (int)RunningStatus.ToBePaused:
                    JiSuPeiSong.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    // Same guard as in SetTask6, with the roles of 6 and 7 swapped.
                    if (idFindorder(7) == TaskControler.Count && idFindorder(6) < UsefullCount) break;
                    JiSuPeiSong.SetTaskActive((int)ButtonAction.Start);
                    JiSuJiuYuan.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask8(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    TeGaoYaShuDian.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    TeGaoYaShuDian.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    TeGaoYaShuDian.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    TeGaoYaShuDian.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask9(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    ZhiNengZhiZao.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    ZhiNengZhiZao.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    ZhiNengZhiZao.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    ZhiNengZhiZao.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask10(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    JianSheKuaHaiDaQiao.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    JianSheKuaHaiDaQiao.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    JianSheKuaHaiDaQiao.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    JianSheKuaHaiDaQiao.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask11(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    YouGuiDianChe.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    YouGuiDianChe.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    YouGuiDianChe.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    YouGuiDianChe.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask12(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    JianSheChaoXiFaDianZhan.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    JianSheChaoXiFaDianZhan.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    JianSheChaoXiFaDianZhan.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    JianSheChaoXiFaDianZhan.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        private void SetTask13(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                    XinNengYuanChongDianZhuang.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    XinNengYuanChongDianZhuang.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    XinNengYuanChongDianZhuang.SetTaskActive((int)ButtonAction.Pause);
                    break;
                case (int)RunningStatus.NotFinished:
                    XinNengYuanChongDianZhuang.SetTaskActive((int)ButtonAction.Start);
                    break;
            }
        }

        /// <summary>
        /// Updates the entry for the given task id and reports to the list without refreshing the
        /// task objects. An id that is not in the sequence has no entry to update.
        /// </summary>
        public void TaskFaildorSuccess(int id,int status)
        {
            int order = idFindorder(id);
            if (order < UsefullCount)
            {
                SetControler(order, status);
            }

            CallBackToTaskList();
        }

        /// <summary>
        /// Advances to the next used entry still ToBeStarted, skipping entries already marked, such
        /// as the 6 or 7 partner marked with the current task. Example: sequence {6, 7, 2} with 6
        /// current and 7 marked ToBeStoped; the call skips position 1, lands on 2 and returns true.
        /// If nothing remains, CurrentTask ends at UsefullCount, the refresh stops the run and
        /// false is returned. The entry left behind keeps its status.
        /// </summary>
        public bool MoveToNextTask()
        {
            CurrentTask++;
            while (CurrentTask < UsefullCount)
            {
                if (TaskControler[CurrentTask][1] == (int)RunningStatus.ToBeStarted)
                {
                    ControlerRefresh();
                    return true;
                }
                CurrentTask++;
            }
            ControlerRefresh();
            return false;
        }

        /// <summary>
        /// Writes the status of the entry at a position. The position must be an existing key, so
        /// callers compare looked-up positions against UsefullCount first.
        /// </summary>
        public void SetControler(int order, int status)
        {
            TaskControler[order][1] = status;
        }

        /// <summary>
        /// Linear search of the used positions for the first entry holding id. Returns
        /// TaskControler.Count when the id is not used; callers compare the result against
        /// UsefullCount or Count before indexing with it.
        /// </summary>
        public int idFindorder(int id)
        {
            for (int i = 0; i < UsefullCount; i++)
            {
                if (TaskControler[i][0] == id) return i;
            }

            return TaskControler.Count;
        }

        /// <summary>
        /// Finds by status: returns the id of the first used entry marked ToBeStoped, so with 6 and
        /// 7 both marked it gives whichever sits earlier. With no marked entry it returns
        /// TaskControler.Count.
        /// </summary>
        public int orderFindid(int order)
        {
            for (int i = 0; i < UsefullCount; i++)
            {
                if (TaskControler[i][1] == (int)RunningStatus.ToBeStoped)
                {
                    return TaskControler[i][0];
                }
            }

            return TaskControler.Count;
        }

        /// <summary>
        /// Resets every used entry to ToBeStarted; left-out entries keep NotFinished.
        /// </summary>
        public void SetTasksOFF()
        {
            for (int i = 0; i < UsefullCount; i++)
            {
                TaskControler[i][1] = (int)RunningStatus.ToBeStarted;
            }
        }

        /// <summary>
        /// Makes the entry holding id the current one. All used entries return to ToBeStarted, the
        /// chosen one becomes ToBeStoped, and objects and list are refreshed. If id is not among
        /// the used entries, CurrentTask stays where it was and that entry is re-marked instead.
        /// CurrentTask must be a key of the table on entry.
        /// </summary>
        public void ButtonSetActiveTask(int id)
        {
            TaskControler[CurrentTask][1] = (int)RunningStatus.ToBeStarted;
            for (int i = 0; i < UsefullCount; i++)
            {
                if (TaskControler[i][0] == id)
                {
                    CurrentTask = i;
                    break;
                }
            }

            SetTasksOFF();

            SetControler(CurrentTask, (int)RunningStatus.ToBeStoped);

           
            ControlerRefresh();
        }

        /// <summary>
        /// Restores the table to its state at DebugTask_order and informs the task list only.
        /// Callers that also need the objects updated call ControlerRefresh afterwards, as Update
        /// does.
        /// </summary>
        public void ResetControler()
        {
            SetTasksOFF();
            CurrentTask = DebugTask_order;
            SetControler(CurrentTask, (int)RunningStatus.ToBeStoped);

            CallBackToTaskList();
        }

        /// <summary>
        /// Sends every used entry's status to the task list. Ids 6 and 7 get special handling when
        /// both are used and one of them is current: if both entries still read ToBeStarted, both
        /// are reported as ToBeStoped. Example: sequence {6, 7, 2}, CurrentTask 0, nothing marked
        /// yet, so the list receives 6 and 7 as ToBeStoped and 2 as ToBeStarted.
        /// </summary>
        public void CallBackToTaskList()
        {
            for (int i = 0; i < UsefullCount; i++)
            {
                if ((TaskControler[i][0] == 6|| TaskControler[i][0]== 7) && idFindorder(6) < UsefullCount && idFindorder(7) < UsefullCount)
                {
                    if (idFindorder(6) == CurrentTask || idFindorder(7) == CurrentTask)
                    {
                        if(TaskControler[idFindorder(6)][1] == (int)RunningStatus.ToBeStarted && TaskControler[idFindorder(7)][1] == (int)RunningStatus.ToBeStarted)
                        {
                            tasklist.SetStatus(TaskControler[idFindorder(6)][0], (int)RunningStatus.ToBeStoped);
                            tasklist.SetStatus(TaskControler[idFindorder(7)][0], (int)RunningStatus.ToBeStoped);
                            // The pair is reported once per matching entry, so when both are used
                            // the list receives the same two calls twice.
                            continue;
                        }
                    }
                }
                tasklist.SetStatus(TaskControler[i][0], TaskControler[i][1]);
            }
        }

        /// <summary>
        /// Reads the object of the first entry marked ToBeStoped, found through orderFindid, and
        /// reports whether its eState is Ongoing. For 6 it reads JiSuJiuYuan and for 7 JiSuPeiSong.
        /// An id outside 1 to 13 leaves NotStarted and gives false.
        /// </summary>
        public bool IsCurrentTaskOnGoing()
        {
            int id = orderFindid(CurrentTask);
            SignBase.EvenState curstatus = SignBase.EvenState.NotStarted;
            switch (id)
            {
                case 1:
                    curstatus = ZhiNengGuanLi.eState;
                    break;
                case 2:
                    curstatus = JianShe5GTongXun.eState;
                    break;
                case 3:
                    curstatus = HuoQuAnXinShiPin.eState;
                    break;
                case 4:
                    curstatus = ShiPinPeiSong.eState;
                    break;
                case 5:
                    curstatus = ZhiNengHuanWei.eState;
                    break;
                case 6:
                    curstatus = JiSuJiuYuan.eState;
                    break;
                case 7:
                    curstatus = JiSuPeiSong.eState;
                    break;
                case 8:
                    curstatus = TeGaoYaShuDian.eState;
                    break;
                case 9:
                    curstatus = ZhiNengZhiZao.eState;
                    break;
                case 10:
                    curstatus = JianSheKuaHaiDaQiao.eState;
                    break;
                case 11:
                    curstatus = YouGuiDianChe.eState;
                    break;
                case 12:
                    curstatus = JianSheChaoXiFaDianZhan.eState;
                    break;
                case 13:
                    curstatus = XinNengYuanChongDianZhuang.eState;
                    break;
            }
            if (curstatus.Equals(SignBase.EvenState.Ongoing))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Passes Msg to TaskFiled on the object for id, and ids outside 1 to 13 are ignored. Here
        /// 6 and 7 reach different objects, although elsewhere both drive the same pair.
        /// </summary>
        public void RemoteTaskFiled(int id, string Msg)
        {
            switch (id)
            {
                case 1:
                    ZhiNengGuanLi.TaskFiled(Msg);
                    break;
                case 2:
                    JianShe5GTongXun.TaskFiled(Msg);
                    break;
                case 3:
                    HuoQuAnXinShiPin.TaskFiled(Msg);
                    break;
                case 4:
                    ShiPinPeiSong.TaskFiled(Msg);
                    break;
                case 5:
                    ZhiNengHuanWei.TaskFiled(Msg);
                    break;
                case 6:
                    JiSuJiuYuan.TaskFiled(Msg);
                    break;
                case 7:
                    JiSuPeiSong.TaskFiled(Msg);
                    break;
                case 8:
                    TeGaoYaShuDian.TaskFiled(Msg);
                    break;
                case 9:
                    ZhiNengZhiZao.TaskFiled(Msg);
                    break;
                case 10:
                    JianSheKuaHaiDaQiao.TaskFiled(Msg);
                    break;
                case 11:
                    YouGuiDianChe.TaskFiled(Msg);
                    break;
                case 12:
                    JianSheChaoXiFaDianZhan.TaskFiled(Msg);
                    break;
                case 13:
                    XinNengYuanChongDianZhuang.TaskFiled(Msg);
                    break;
            }
        }
    }
}
