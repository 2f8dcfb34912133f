/*
 * Drives an ordered run of up to eleven numbered simulation tasks. Each task is tied to one scene
 * station component. The code keeps a status code per task, sends matching button actions to the
 * stations and sends status codes to a TaskList. Start builds a table whose first entries follow
 * the GroundInfo sequence and whose remaining entries hold the ids left out of it, and CurrentTask
 * indexes that table. Update starts a run when the ZhiNengGuanLi start flag turns on and rolls
 * back when it turns off. Other code moves the run along through MoveToNextTask,
 * TaskFaildorSuccess and ButtonSetActiveTask, while tasks 4 and 5 share two stations as a pair.
 */
using System.Collections.Generic;
using UnityEngine;


/**
 * 负责管理模拟过程中的任务码，实现任务按顺序进行
 * 输入：从taskList获取任务列表
 * 输出：任务码0 或 1 或 2或 3 或 4
 * 禁止0；允许1；进行中2 ；成功3；错误4
 * 在进行过程中1会变2
 */
namespace DalreNo
{
    /// <summary>
    /// Expects a GroundInfo on this object or a parent, plus a PythonControl and a TaskList in the
    /// scene; all of them are looked up in Start.
    /// </summary>
    public class XCZXTaskControler : MonoBehaviour
    {

        /// <summary>
        /// Keyed by table position from 0, and each value is a two-element array: task id, then
        /// status code. Positions below UsefullCount follow the sequence, and the rest hold the
        /// unused ids.
        /// </summary>
        private Dictionary<int, int[]> TaskControler; //需要完成的任务对应的状态码 
        /// <summary>
        /// This is a table position, not a task id; it can reach UsefullCount or beyond once
        /// MoveToNextTask runs past the last active entry.
        /// </summary>
        public int CurrentTask;//记录执行的任务序号

        private int[] sequence;//顺序任务列表
        /// <summary>
        /// Ids 1 to 11 that do not appear in sequence, filled once in Start.
        /// </summary>
        private List<int> antisequence; //非任务列表    
        /// <summary>
        /// Number of table entries taken from sequence; only positions below it are searched, reset
        /// or reported.
        /// </summary>
        private int UsefullCount;//有效任务数目

        private PythonControl pythonControl;
        /// <summary>
        /// Last seen value of ZhiNengGuanLi.start, so Update reacts once per change instead of
        /// every frame.
        /// </summary>
        private bool run = false;

        private TaskList tasklist;//task和orders两个列表，用于记录任务和指令信息

        /// <summary>
        /// Any reference left empty in the inspector is looked up in the scene by FindTasks.
        /// </summary>
        [SerializeField] private XZhiNengGuanLilua ZhiNengGuanLi;//引用控制对象
        [SerializeField] private XJianSheShuCaiDaPenglua JianSheShuCaiDaPeng;
        [SerializeField] private XFangMuGuanLilua FangMuGuanLi;
        [SerializeField] private XHuoQuYuMiaolua HuoQuYuMiao;
        [SerializeField] private XTouFangYuMiaolua TouFangYuMiao;
        [SerializeField] private XHuoQuQiXiangShuJulua HuoQuQiXiangShuJu;
        [SerializeField] private XHuoQuShuiWenShuJulua HuoQuShuiWenShuJu;
        [SerializeField] private XShuiGuoCaiShoulua ShuiGuoCaiShou;
        [SerializeField] private XGuoZhiJiaGonglua GuoZhiJiaGong;
        [SerializeField] private XHuoQuNongYaolua HuoQuNongYao;
        [SerializeField] private XNongYaoPenSalua NongYaoPenSa;
        /// <summary>
        /// The order matters: station references must exist before any refresh, sequence must be
        /// read before InitAntiSequence, and antisequence must be filled before BuildControler
        /// appends the unused entries.
        /// </summary>
        void Start()
        {
            pythonControl = FindObjectOfType<PythonControl>();

            TaskControler = new Dictionary<int, int[]>();
            antisequence = new List<int>();

            run = false;
            FindTasks();
            tasklist = FindObjectOfType<TaskList>();

            sequence = GetComponentInParent<GroundInfo>().taskSequence;
            // The TaskList gets its own List built from the array, so the two do not share
            // storage.
            tasklist.InitData(new List<int>(sequence));//sequence 会在BuildControler那里改变
            InitAntiSequence(); //生成无效任务列表
            BuildControler(sequence);//输入任务队列，生成控制程序
        }

        /// <summary>
        /// Example: sequence {2,3,7} leaves antisequence {1,4,5,6,8,9,10,11}. An id repeated in
        /// sequence is removed once, and the later Remove calls just return false.
        /// </summary>
        private void InitAntiSequence()
        {
            for (int i = 1; i < 12; i++) antisequence.Add(i);//一共11个，编号从1-11
            foreach (int i in sequence) antisequence.Remove(i);
        }

        /// <summary>
        /// Hides the sign of every station whose id is in antisequence; ids outside 1 to 11 match
        /// no case and are ignored.
        /// </summary>
        private void SetoffUselessTask()
        {
            if (antisequence != null)
            {
                foreach (int i in antisequence)
                {
                    switch (i)
                    {
                        case 1:
                            ZhiNengGuanLi.SetSignActive(false);
                            break;
                        case 2:
                            HuoQuYuMiao.SetSignActive(false);
                            break;
                        case 3:
                            TouFangYuMiao.SetSignActive(false);
                            break;
                        case 4:
                            HuoQuShuiWenShuJu.SetSignActive(false);
                            break;
                        case 5:
                            HuoQuQiXiangShuJu.SetSignActive(false);
                            break;
                        case 6:
                            JianSheShuCaiDaPeng.SetSignActive(false);
                            break;
                        case 7:
                            ShuiGuoCaiShou.SetSignActive(false);
                            break;
                        case 8:
                            GuoZhiJiaGong.SetSignActive(false);
                            break;
                        case 9:
                            HuoQuNongYao.SetSignActive(false);
                            break;
                        case 10:
                            NongYaoPenSa.SetSignActive(false);
                            break;
                        case 11:
                            FangMuGuanLi.SetSignActive(false);
                            break;
                    }
                }
            }
        }

        void Update()
        {
            // When the start flag turns on, debug mode keeps CurrentTask as the starting point;
            // otherwise the run restarts from position 0.
            if (ZhiNengGuanLi.start == true && run == false)
            {
                run = !run;
                if (pythonControl.debug)
                {
                    OnDebug();
                }
                else
                {
                    OnSimulation();
                }
            }
            else if (ZhiNengGuanLi.start == false && run == true)//点击stop
            {
                // When the flag turns off, ResetControler only rewrites the table and the task
                // list, so ControlerRefresh is needed afterwards to push the matching actions to
                // the stations.
                run = !run;
                ResetControler();
                ControlerRefresh();
            }
        }

        // 查找场景中的任务对象，以进行后续写任务操作
        private void FindTasks()
        {
            // Each lookup only fills a reference that is still null, so inspector assignments take
            // precedence; if no such object exists in the scene the field stays null.
            if (ZhiNengGuanLi == null)
            {
                if (FindObjectOfType<XZhiNengGuanLilua>())
                    ZhiNengGuanLi = FindObjectOfType<XZhiNengGuanLilua>();
            }
            if (JianSheShuCaiDaPeng == null)
            {
                if (FindObjectOfType<XJianSheShuCaiDaPenglua>())
                    JianSheShuCaiDaPeng = FindObjectOfType<XJianSheShuCaiDaPenglua>();
            }
            if (FangMuGuanLi == null)
            {
                if (FindObjectOfType<XFangMuGuanLilua>())
                    FangMuGuanLi = FindObjectOfType<XFangMuGuanLilua>();
            }
            if (HuoQuYuMiao == null)
            {
                if (FindObjectOfType<XHuoQuYuMiaolua>())
                    HuoQuYuMiao = FindObjectOfType<XHuoQuYuMiaolua>();
            }
            if (TouFangYuMiao == null)
            {
                if (FindObjectOfType<XTouFangYuMiaolua>())
                    TouFangYuMiao = FindObjectOfType<XTouFangYuMiaolua>();
            }
            if (HuoQuQiXiangShuJu == null)
            {
                if (FindObjectOfType<XHuoQuQiXiangShuJulua>())
                    HuoQuQiXiangShuJu = FindObjectOfType<XHuoQuQiXiangShuJulua>();
            }
            if (HuoQuShuiWenShuJu == null)
            {
                if (FindObjectOfType<XHuoQuShuiWenShuJulua>())
                    HuoQuShuiWenShuJu = FindObjectOfType<XHuoQuShuiWenShuJulua>();
            }
            if (ShuiGuoCaiShou == null)
            {
                if (FindObjectOfType<XShuiGuoCaiShoulua>())
                    ShuiGuoCaiShou = FindObjectOfType<XShuiGuoCaiShoulua>();
            }
            if (GuoZhiJiaGong == null)
            {
                if (FindObjectOfType<XGuoZhiJiaGonglua>())
                    GuoZhiJiaGong = FindObjectOfType<XGuoZhiJiaGonglua>();
            }
            if (HuoQuNongYao == null)
            {
                if (FindObjectOfType<XHuoQuNongYaolua>())
                    HuoQuNongYao = FindObjectOfType<XHuoQuNongYaolua>();
            }
            if (NongYaoPenSa == null)
            {
                if (FindObjectOfType<XNongYaoPenSalua>())
                    NongYaoPenSa = FindObjectOfType<XNongYaoPenSalua>();
            }
        }
        //虽然有无效，但是查询，还是要查询全部的，方便设置
        public void BuildControler(int[] sequence)
        {
            // Example: sequence {2,3,7} gives positions 0, 1 and 2 with ids 2, 3 and 7 and status
            // ToBeStarted, and UsefullCount 3. Positions 3 to 10 then hold the eight unused ids
            // with status NotFinished. Keys are positions, so a repeated id in sequence gets two
            // entries.
            TaskControler.Clear();//每次构建先清空之前的

            int ordercount = 0;//有效任务数目
            foreach (int order in sequence) //有效添加
            {
                TaskControler.Add(ordercount, new int[] { order, (int)RunningStatus.ToBeStarted });
                ordercount++;
            }
            UsefullCount = ordercount;
            foreach (int order in antisequence) //无效添加
            {
                TaskControler.Add(ordercount, new int[] { order, (int)RunningStatus.NotFinished });
                ordercount++;
            }

            // Building always points back at the first active entry.
            CurrentTask = 0;
        }

        public void OnDebug()
        {
            // Remembers the starting position so a later stop returns to it through
            // ResetControler; the table statuses are left as they are.
            DebugTask_order = CurrentTask;
            ControlerRefresh();
        }

        public void OnSimulation()
        {
            // Simulation always starts from position 0, with every active entry reset to
            // ToBeStarted before the current one is marked.
            CurrentTask = 0;
            DebugTask_order = CurrentTask;
            ResetControler();
            ControlerRefresh();
        }
        //根据下标去重置，非常重要
        public void ControlerRefresh()//根据任务数量刷新TaskControler
        {
            // The current entry is marked ToBeStoped before the station pass, so its station
            // receives Restart. Once CurrentTask has moved past the active entries, the run is
            // ended through PythonControl instead.
            if (CurrentTask < UsefullCount) SetControler(CurrentTask, (int)RunningStatus.ToBeStoped);
            else FindObjectOfType<PythonControl>().OnStartClicked(false);

            // Every entry, active or not, is dispatched. SetTask4 and SetTask5 can change another
            // entry's status during this loop; that is allowed because only the array inside the
            // value is written, not the dictionary itself.
            foreach (KeyValuePair<int, int[]> order in TaskControler) TasksClassify(order.Value[0], order.Value[1]);
            CallBackToTaskList();
        }

        //根据任务id分类设置任务码，当前任务   
        private void TasksClassify(int id, int status)
        {
            // Ids outside 1 to 11 fall through the switch and leave every station unchanged.
            switch (id)
            {
                case 11:
                    SetTask11(status);
                    break;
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
            }
        }

        //以下分类处理每个任务
        //智能管理 ZhiNengGuanLi
        private void SetTask1(int status)
        {
            // Unused and waiting entries both map to Start, the current entry to Restart and a
            // paused one to Pause; any other status code changes nothing. The other SetTask
            // methods follow the same mapping, with extra pairing in SetTask4 and SetTask5.
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted://允许
                case (int)RunningStatus.NotFinished://无效
                    ZhiNengGuanLi.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped://激活
                    ZhiNengGuanLi.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused://结束
                    ZhiNengGuanLi.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        //获取鱼苗  HuoQuYuMiao
        private void SetTask2(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    HuoQuYuMiao.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    HuoQuYuMiao.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    HuoQuYuMiao.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        //投放鱼苗  TouFangYuMiao
        private void SetTask3(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    TouFangYuMiao.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    TouFangYuMiao.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    TouFangYuMiao.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        //获取水温数据 HuoQuShuiWenShuJu
        private void SetTask4(int status)
        {
            // Tasks 4 and 5 drive the same two stations, HuoQuShuiWenShuJu and HuoQuQiXiangShuJu.
            // Both stations get the same action, except on pause, where only this task's own
            // station is paused.
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    // Unused beside a task 5 in the sequence, both stations follow task 5's entry.
                    if (idFindorder(4) == TaskControler.Count && idFindorder(5) < UsefullCount) break;
                    HuoQuShuiWenShuJu.SetTaskActive((int)ButtonAction.Start);
                    HuoQuQiXiangShuJu.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    HuoQuShuiWenShuJu.SetTaskActive((int)ButtonAction.Restart);
                    HuoQuQiXiangShuJu.SetTaskActive((int)ButtonAction.Restart);
                    // Also marks task 5's entry as current if 5 is in the sequence, and
                    // MoveToNextTask only stops on ToBeStarted entries. Example: with sequence
                    // {4,5,6} and task 4 current, position 1 becomes ToBeStoped, so the next move
                    // goes to position 2 while that status remains.
                    TaskFaildorSuccess(5, (int)RunningStatus.ToBeStoped);
                    break;
                case (int)RunningStatus.ToBePaused:
                    HuoQuShuiWenShuJu.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        // 获取气象数据  HuoQuQiXiangShuJu
        private void SetTask5(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    // Mirror of SetTask4 with the roles of 4 and 5 swapped: an unused 5 does
                    // nothing when 4 is active, and when current it marks task 4's entry too.
                    if (idFindorder(5) == TaskControler.Count && idFindorder(4) < UsefullCount) break;
                    HuoQuShuiWenShuJu.SetTaskActive((int)ButtonAction.Start);
                    HuoQuQiXiangShuJu.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    HuoQuShuiWenShuJu.SetTaskActive((int)ButtonAction.Restart);
                    HuoQuQiXiangShuJu.SetTaskActive((int)ButtonAction.Restart);
                    TaskFaildorSuccess(4, (int)RunningStatus.ToBeStoped);
                    break;
                case (int)RunningStatus.ToBePaused:
                    HuoQuQiXiangShuJu.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        //建设蔬菜大棚 JianSheShuCaiDaPeng
        private void SetTask6(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    JianSheShuCaiDaPeng.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    JianSheShuCaiDaPeng.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    JianSheShuCaiDaPeng.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        // 水果采收  ShuiGuoCaiShou
        private void SetTask7(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    ShuiGuoCaiShou.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    ShuiGuoCaiShou.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    ShuiGuoCaiShou.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        // 果汁加工  GuoZhiJiaGong
        private void SetTask8(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    GuoZhiJiaGong.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    GuoZhiJiaGong.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    GuoZhiJiaGong.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        // 获取农药  HuoQuNongYao
        private void SetTask9(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    HuoQuNongYao.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    HuoQuNongYao.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    HuoQuNongYao.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        // 农药喷洒  NongYaoPenSa
        private void SetTask10(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    NongYaoPenSa.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    NongYaoPenSa.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    NongYaoPenSa.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        // 放牧管理  FangMuGuanLi
        private void SetTask11(int status)
        {
            switch (status)
            {
                case (int)RunningStatus.ToBeStarted:
                case (int)RunningStatus.NotFinished:
                    FangMuGuanLi.SetTaskActive((int)ButtonAction.Start);
                    break;
                case (int)RunningStatus.ToBeStoped:
                    FangMuGuanLi.SetTaskActive((int)ButtonAction.Restart);
                    break;
                case (int)RunningStatus.ToBePaused:
                    FangMuGuanLi.SetTaskActive((int)ButtonAction.Pause);
                    break;
            }
        }
        //辅助1：检测错落成功
        public void TaskFaildorSuccess(int id, int status)
        {
            // For an id that is not among the active tasks, idFindorder returns
            // TaskControler.Count, and there is no entry to set.
            int order = idFindorder(id);
            // Only the stored status changes here; the stations are not updated until the next
            // ControlerRefresh.
            if (order < UsefullCount) SetControler(order, status);
            CallBackToTaskList();
        }

        public bool MoveToNextTask()
        {
            // Scans forward from the entry after the current one for the first active entry still
            // ToBeStarted, passing over entries with any other status. Example: positions 0 to 2
            // with statuses ToBeStoped, ToBeStoped, ToBeStarted and CurrentTask 0 end at
            // CurrentTask 2, which the refresh then marks current.
            CurrentTask++;//执行之前记录
            while (CurrentTask < UsefullCount)//while后面的不再考虑
            {
                if (TaskControler[CurrentTask][1] == (int)RunningStatus.ToBeStarted)
                {
                    ControlerRefresh();
                    return true;
                }
                CurrentTask++;
            }

            // No waiting entry is left, so CurrentTask is now at least UsefullCount. The refresh
            // therefore ends the run through PythonControl, and false is returned.
            ControlerRefresh();
            return false;
        }

        public void SetControler(int order, int status)
        {
            // order is a table position; a position that is not a key makes the dictionary indexer
            // throw KeyNotFoundException. Nothing is sent to the stations or the task list here.
            TaskControler[order][1] = status;
        }

        public int idFindorder(int id)
        {
            //编号为0开始
            for (int i = 0; i < UsefullCount; i++)
            {
                // Returns the first position holding id, searching the active entries only.
                // TaskControler.Count serves as the not-found value, which callers test with <
                // UsefullCount. Example: sequence {1,4,5} with 11 entries gives 2 for id 5 and 11
                // for id 6.
                if (TaskControler[i][0] == id) return i;
            }
            return TaskControler.Count;
        }

        public void SetTasksOFF()
        {
            // Inactive entries keep NotFinished; only the active ones go back to ToBeStarted.
            for (int i = 0; i < UsefullCount; i++)
            {
                TaskControler[i][1] = (int)RunningStatus.ToBeStarted;//1允许
            }
        }

        //根据点击的Task的名字，确定当前任务，并根据类型设置状态机  参数是很多个Task的ID 这里是结合sequence用到了  
        //buttonSetActive会影响当前任务，只会作用于可用的任务，很好的连着button可用不可用组成了任务调用
        public void ButtonSetActiveTask(int id)
        {
            TaskControler[CurrentTask][1] = (int)RunningStatus.ToBeStarted;
            // If id is not among the active entries, the loop finds nothing and CurrentTask keeps
            // its old position. Either way, every active entry is then reset, and the chosen one
            // is marked current and refreshed.
            for (int i = 0; i < UsefullCount; i++)
                if (TaskControler[i][0] == id)
                {
                    CurrentTask = i;
                    break;
                }

            SetTasksOFF();
            SetControler(CurrentTask, (int)RunningStatus.ToBeStoped);
            ControlerRefresh();
        }

        public void ResetControler()
        {
            SetTasksOFF();
            // Returns to the position saved by OnDebug or OnSimulation, which is 0 for a
            // simulation run. Stations are not touched here; callers that need them updated follow
            // with ControlerRefresh, as Update and OnSimulation do.
            CurrentTask = DebugTask_order;
            SetControler(CurrentTask, (int)RunningStatus.ToBeStoped);
            CallBackToTaskList();
        }

        public void CallBackToTaskList()
        {
            for (int i = 0; i < UsefullCount; i++)
            {
                // Special case for the 4 and 5 pair: when both are active, one of them is current
                // and both entries still read ToBeStarted, the list shows both as ToBeStoped. Each
                // of the two entries repeats both writes, and continue skips the plain write that
                // would report ToBeStarted.
                if ((TaskControler[i][0] == 4 || TaskControler[i][0] == 5) && idFindorder(4) < UsefullCount && idFindorder(5) < UsefullCount)
                {
                    if (idFindorder(4) == CurrentTask || idFindorder(5) == CurrentTask)
                    {
                        if (TaskControler[idFindorder(4)][1] == (int)RunningStatus.ToBeStarted && TaskControler[idFindorder(5)][1] == (int)RunningStatus.ToBeStarted)
                        {
                            tasklist.SetStatus(TaskControler[idFindorder(4)][0], (int)RunningStatus.ToBeStoped);
                            tasklist.SetStatus(TaskControler[idFindorder(5)][0], (int)RunningStatus.ToBeStoped);
                            continue;
                        }
                    }
                }
                // Every other active entry is reported with its stored status; inactive entries
                // are never sent to the task list.
                tasklist.SetStatus(TaskControler[i][0], TaskControler[i][1]);
            }
        }

        /// <summary>
        /// Position at which the current run began: OnDebug sets it to CurrentTask, OnSimulation
        /// sets it to 0, and ResetControler reads it. As an int field it is 0 before either runs.
        /// </summary>
        private int DebugTask_order;
    }



}
