// Tests of the WLJJ task controller and the path tasks (Track, Turn, SEPoint), each in a simulation scene the
// test builds as the map would hold it: a linked robot (two motors, a colour lamp) under the car, and the
// stations with their trigger relays, armed by CarHJ.Run (ResetPR(true)).
using System;
using System.Linq;
using System.Reflection;
using DalreNo;
using UnityEngine;
using XLua;
using Xunit;
using static DalreNo.Tests.TestEnvironment;

namespace DalreNo.Tests
{
    public class PathTaskTests : IDisposable
    {
        CarHJ car;
        UILabel msg;
        PythonControl python;

        /// <summary>
        /// Builds the scene objects the WLJJ map reaches for: the message box, sound, data panel
        /// with its buttons, clock and score, a camera, and a robot with motors on ports 1 and 2
        /// that is linked as RoboObj.robot.
        /// </summary>
        public PathTaskTests()
        {
            TestEnvironment.StartLua();
            SingletonObject<LocalizationManager>.instance.LoadLocalesFile("en");
            SingletonObject<LuaManager>.instance.DoString("require('Scripts/Lua/Simulation/ScorePanel') ScorePanel:Init() Program = Program or {} Program.python = 'pass'");
            GameObject box = new GameObject("MsgBox");
            msg = box.AddComponent<UILabel>();
            Set(box.AddComponent<MsgBox>(), "lab", msg);
            new GameObject("SoundTool").AddComponent<SoundTool>();
            GameObject panel = new GameObject("DataPanel");
            python = panel.AddComponent<PythonControl>();
            // PythonControl and DataControl stay disabled because Arm calls Init and sets running
            // itself, so a run starts only when a test arms it.
            python.enabled = false;
            DataControl data = panel.AddComponent<DataControl>();
            data.enabled = false;
            foreach (string f in new[] { "startBtn", "debugBtn", "programBtn", "buildBtn", "backBtn" })
            {
                GameObject btn = Child(panel, f, Vector3.zero);
                btn.AddComponent<UIButton>();
                btn.AddComponent<BoxCollider>();
                Set(data, f, btn.AddComponent<UISprite>());
            }
            Set(data, "pythonControl", python);
            Child(new GameObject("3DUI"), "Camera", Vector3.zero).AddComponent<Camera>();
            TimeAndScore timeAndScore = new GameObject("TimeAndScore").AddComponent<TimeAndScore>();
            foreach (string f in new[] { "times", "scores", "colon" })
            {
                Set(timeAndScore, f, new UISprite[0]);
            }
            Set(timeAndScore, "timeBg", timeAndScore.gameObject.AddComponent<UISprite>());
            // One UISprite serves both timeBg and scorebg, since GetComponent returns the sprite
            // added just above.
            Set(timeAndScore, "scorebg", timeAndScore.GetComponent<UISprite>());
            Set(data, "timeAndScore", timeAndScore);
            panel.AddComponent<MoveCarUseMouse>().enabled = false;
            GameObject robot = new GameObject("robot");
            robot.AddComponent<BoxCollider>();
            for (int port = 1; port <= 2; port++)
            {
                Brick motor = Child(robot, "BE-3570", Vector3.zero).AddComponent<Brick>();
                motor.port = port;
                Child(motor.gameObject, "axle", Vector3.zero).AddComponent<HingeJoint>();
            }
            RoboObj.robot = robot;
            RoboObj.switchMap = true;
            GameObject c = new GameObject("Car1");
            c.AddComponent<Rigidbody>();
            car = c.AddComponent<CarHJ>();
        }

        public void Dispose()
        {
            Host.Reset();
            // RoboObj.robot is static and would otherwise carry this robot into the next test.
            RoboObj.robot = null;
        }

        // The map is loaded and the run starts: the robot links, the panel gathers the signs, Run arms them.
        void Arm()
        {
            Run(0.1f);
            UnityEngine.Object.FindObjectOfType<DataControl>().Init();
            car.Run();
            // Set by hand, since the disabled PythonControl never starts a run of its own.
            python.running = true;
        }

        void Run(float seconds)
        {
            // The check comes before each frame, so whole frames run and the last one may end past
            // the span. At a 0.02 s step, 0.1 s is about five frames.
            for (float t = 0; t < seconds; t += Host.FrameStep)
            {
                Host.RunFrame();
            }
        }

        // A station of the WLJJ map: it records the code the controller gives it and, while it is the running
        // task, reports on the robot's arrival (task 2 fails, the others succeed; the 6/7 pair reports both).
        const string Station = @"
            function start() self:MyStart(10) end
            function settaskactive(c) Codes[self.id] = c end
            function collide(ce)
                if Codes[self.id] ~= '1' then return end
                local controler = CS.UnityEngine.Object.FindObjectOfType(typeof(CS.DalreNo.WLJJTaskControler))
                local result = self.id == 2 and 4 or 3
                self:BaseTaskStartRun()
                if result == 4 then self:BaseTaskFiled('missed') else self:BaseTaskSuccess('done') end
                controler:TaskFaildorSuccess(self.id, result)
                local mate = ({[6] = 7, [7] = 6})[self.id]
                if mate then controler:TaskFaildorSuccess(mate, result) end
                controler:MoveToNextTask()
            end
            function resetevent() self:BaseResetEvent() end";

        /// <summary>
        /// Station ids follow this order: id n goes to the type at index n - 1 and stands at x 20n,
        /// so id 13 is the last type.
        /// </summary>
        static readonly Type[] WStations =
        {
            typeof(WZhiNengGuanLilua), typeof(WJianShe5GTongXunlua), typeof(WHuoQuAnXinShiPinlua), typeof(WShiPinPeiSonglua),
            typeof(WZhiNengHuanWeilua), typeof(WJiSuJiuYuanlua), typeof(WJiSuPeiSonglua), typeof(WTeGaoYaShuDianlua),
            typeof(WZhiNengZhiZaolua), typeof(WJianSheKuaHaiDaQiaolua), typeof(WYouGuiDianChelua), typeof(WJianSheChaoXiFaDianZhanlua),
            typeof(WXinNengYuanChongDianZhuanglua)
        };

        // The WLJJ map with the given task sequence: its stations, the controller and the task list.
        TaskList WljjMap(params int[] sequence)
        {
            TaskList list = BuildTaskList();
            GameObject ground = new GameObject("Ground");
            // Kept inactive while the stations are filled, so no component wakes before its
            // fields, id and zones are set; activation below wakes them all at once.
            ground.SetActive(false);
            GroundInfo info = ground.AddComponent<GroundInfo>();
            info.taskSequence = sequence;
            info.SensorInfo = new SensorCoefficients[0];
            info.mapVersion = "3.0";
            // Cleared for each map so that codes from an earlier test do not show up in TaskCode.
            SingletonObject<LuaManager>.instance.DoString("Codes = {}");
            for (int i = 0; i < WStations.Length; i++)
            {
                GameObject go = Child(ground, WStations[i].Name, new Vector3(20 * (i + 1), 0, 0));
                EventBase2Lua station = (EventBase2Lua)go.AddComponent(WStations[i]);
                Set(station, "luaScript", new TextAsset(Station));
                Set(station, "injections", new Injection[0]);
                station.Sign = new System.Collections.Generic.List<GameObject>();
                station.ScoreSign = new System.Collections.Generic.List<GameObject>();
                station.outCE = new System.Collections.Generic.List<CollisionEvent>();
                // Each station's only entry zone is a 2-unit cube at its centre.
                station.inCE = new System.Collections.Generic.List<CollisionEvent> { Zone<CollisionEvent>(station, Vector3.zero, Vector3.one * 2) };
                station.id = i + 1;
            }
            Child(ground, "Controler", Vector3.zero).AddComponent<WLJJTaskControler>();
            // The list was dragged to a fractional place, saved as its drag end saves it.
            PlayerPrefs.SetString("tasklist_pos", 12.5f + "," + -40.5f);
            ground.SetActive(true);
            return list;
        }

        void Arrive(int id)
        {
            // Stations stand 20 apart, so at x 20·id the car is inside that station's zone alone.
            // Back at the origin it is at least 20 from every station, which takes it out of the
            // zone.
            car.transform.position = new Vector3(20 * id, 0, 0);
            Run(0.1f);
            car.transform.position = Vector3.zero;
            Run(0.1f);
        }

        [Fact]
        public void WljjControlerRunsTheLinkedPairAsOneStepAndARowChoosesTheTask()
        {
            TaskList list = WljjMap(1, 6, 7, 2);
            Arm();
            Run(0.1f);

            Assert.Equal("ta,tuna,tuna,tuna", TaskRows(list));
            Assert.Equal(new Vector3(12.5f, -40.5f, 0), list.transform.localPosition);
            // Removed at once so the saved place does not carry into later tests.
            PlayerPrefs.DeleteKey("tasklist_pos");
            Assert.Equal("1", TaskCode(1));
            Assert.Equal("3", TaskCode(6));
            Assert.Equal("3", TaskCode(13));
            Arrive(1);
            Assert.Equal("ts,ta,ta,tuna", TaskRows(list));
            Assert.Equal("1", TaskCode(6));
            Assert.Equal("1", TaskCode(7));
            // Only 7 is visited, but its script reports 6 as well, so both rows close from one
            // arrival.
            Arrive(7);
            Assert.Equal("ts,ts,ts,ta", TaskRows(list));
            Assert.Equal("1", TaskCode(2));
            Arrive(2);

            Assert.False(python.running);
            Assert.Equal(20, car.score);
            Assert.Equal("ta,tuna,tuna,tuna", TaskRows(list));
            // The fourth row is task 2. Clicking it makes 2 the running task and takes 1 out of
            // that state.
            list.GetComponentsInChildren<TaskListItem>()[3].GetComponent<UIEventListener>().onClick(null);
            Assert.Equal("tuna,tuna,tuna,ta", TaskRows(list));
            Assert.Equal("1", TaskCode(2));
            Assert.Equal("3", TaskCode(1));

            // A destroyed station lets go of its script: the controller's next refresh no longer reaches it.
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<WXinNengYuanChongDianZhuanglua>().gameObject);
            // Destroy takes effect at the end of a frame, so a frame runs before the refresh.
            Run(0.1f);
            // The old code is cleared by hand, so the null after the refresh shows that no code
            // was written for 13.
            SingletonObject<LuaManager>.instance.DoString("Codes[13] = nil");
            list.GetComponentsInChildren<TaskListItem>()[0].GetComponent<UIEventListener>().onClick(null);
            Assert.Equal("ta,tuna,tuna,tuna", TaskRows(list));
            Assert.Null(TaskCode(13));
        }

        // A map may score one half of the pair without the other.
        [Theory, InlineData(6), InlineData(7)]
        public void WljjControlerRunsOneHalfOfTheLinkedPairAlone(int half)
        {
            TaskList list = WljjMap(1, half, 2);
            Arm();
            Run(0.1f);

            Arrive(1);
            Assert.Equal("ts,ta,tuna", TaskRows(list));
            Assert.Equal("1", TaskCode(half));
            Arrive(half);
            Assert.Equal("ts,ts,ta", TaskRows(list));
            Assert.Equal("1", TaskCode(2));
            Arrive(2);
            Assert.False(python.running);
            Assert.Equal(20, car.score);
        }

        /// <summary>
        /// AlongX is thin in x and is crossed by driving along x. AlongZ is thin in z and is
        /// crossed by driving along z.
        /// </summary>
        static readonly Vector3 AlongX = new Vector3(0.4f, 2, 4), AlongZ = new Vector3(4, 2, 0.4f);

        // Start and finish pad at the origin (sides along x), a turn at z 10 (entered from the south, left
        // out to the west), a track at x -20 (entered from the east, left to the west, small floor).
        [Fact]
        public void PathTasksScoreARoundTripThatParksBackOnThePad()
        {
            SEPoint pad = Child(null, "SEPoint", Vector3.zero).AddComponent<SEPoint>();
            pad.taskCube = Zone<BottomCollision>(pad, Vector3.zero, new Vector3(3, 2, 3));
            pad.side = new CollisionEvent[] { Zone<CollisionEvent>(pad, Vector3.forward * 2.5f, AlongZ), Zone<CollisionEvent>(pad, Vector3.back * 2.5f, AlongZ) };
            Turn turn = Child(null, "Turn", new Vector3(0, 0, 10)).AddComponent<Turn>();
            turn.inCE = new CollisionEvent[] { Zone<CollisionEvent>(turn, Vector3.back * 2, AlongZ) };
            turn.outCE = new CollisionEvent[] { Zone<CollisionEvent>(turn, Vector3.left * 2, AlongX), Zone<CollisionEvent>(turn, Vector3.right * 2, AlongX) };
            turn.taskCube = Zone<BottomCollision>(turn, Vector3.zero, new Vector3(3, 2, 3));
            Track track = Child(null, "Track", new Vector3(-20, 0, 10)).AddComponent<Track>();
            track.inCE = new CollisionEvent[] { Zone<CollisionEvent>(track, Vector3.right * 1.2f, AlongX) };
            track.outCE = new CollisionEvent[] { Zone<CollisionEvent>(track, Vector3.left * 1.2f, AlongX) };
            track.taskCube = Zone<BottomCollision>(track, Vector3.zero, Vector3.one);
            Arm();

            // Route: north through the pad side at z 2.5 and the turn's entry at z 8, then west
            // out at x -2, then through the track's entry at x -18.8 and exit at x -21.2, then
            // south and east back onto the pad.
            Drive(car, 0, 10);
            Drive(car, -5, 10);
            Assert.Equal(SignBase.EvenState.Done, turn.eState);
            Assert.Equal("Turned correctly, score: 5", msg.text);
            Drive(car, -25, 10);
            Assert.Equal(SignBase.EvenState.Done, track.eState);
            Assert.Equal("Passed through the block, score: 8", msg.text);
            Drive(car, -25, 0);
            Drive(car, 0, 0);
            Assert.Equal(SignBase.EvenState.Ongoing, pad.eState);
            car.Stop();
            // The pad is still Ongoing when the car arrives; its score comes after the car stops
            // and 1.5 s pass.
            Run(1.5f);

            Assert.Equal("Parked back at the start, score: 50", msg.text);
            // 5 for the turn + 8 for the track + 50 for the pad = 63.
            Assert.Equal(63, car.score);
            Assert.False(python.running);
        }
    }
}
