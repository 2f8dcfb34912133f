// Issue 6, second half: the path, story, farm and city task stations scoring as the car drives through them.
using System;
using System.Collections.Generic;
using System.Reflection;
using AirCargo.Events;
using DalreNo;
using HighlightingSystem;
using UnityEngine;
using Xunit;
using static DalreNo.Tests.TestEnvironment;

namespace DalreNo.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets a freshly built scene.
    /// Dispose clears the statics that would otherwise carry over.
    /// </summary>
    public class TaskTests : IDisposable
    {
        CarHJ car;
        UILabel msg;
        PythonControl python;

        /// <summary>
        /// The simulation scene as the tasks see it: the message box, the sound tool, the data and
        /// program panels (their run state only), and a car carrying the linked robot: a brick collider
        /// and a colour lamp (BE-1530, port 1).
        /// </summary>
        public TaskTests()
        {
            // Checked first, so a test environment without streaming assets fails here and not
            // inside Build.
            Assert.NotNull(TestEnvironment.StreamingAssets);
            Build();
        }

        void Build()
        {
            Host.Reset();
            SingletonObject<LocalizationManager>.instance.LoadLocalesFile("en");
            ZhjnTaskControler.ResetTaskControl();
            GameObject box = new GameObject("MsgBox");
            msg = box.AddComponent<UILabel>();
            // The private label field is set by reflection, so every message box text can be read
            // back from msg.text.
            typeof(MsgBox).GetField("lab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(box.AddComponent<MsgBox>(), msg);
            new GameObject("SoundTool").AddComponent<SoundTool>();
            GameObject panel = new GameObject("DataPanel");
            python = panel.AddComponent<PythonControl>();
            // Disabled so Unity runs none of their Update calls; the tests use only their fields.
            python.enabled = false;
            panel.AddComponent<DataControl>().enabled = false;
            panel.AddComponent<MoveCarUseMouse>().enabled = false;
            GameObject robot = new GameObject("robot");
            robot.AddComponent<BoxCollider>();
            // The lamp is on port 1, the same port Lamp() sets and pSensors[1] reads.
            GameObject led = Child(robot, "BE-1530", Vector3.zero);
            Child(led, "base", Vector3.zero);
            Child(led, "shell", Vector3.zero);
            Child(led, "light", Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            led.AddComponent<CaiDeng>().port = 1;
            // Set only after the robot's children exist. Dispose clears it again.
            RoboObj.robot = robot;
            GameObject c = new GameObject("Car1");
            c.AddComponent<Rigidbody>();
            car = c.AddComponent<CarHJ>();
        }

        public void Dispose()
        {
            // These are static, so they are cleared here before the next test builds.
            Host.Reset();
            RoboObj.robot = null;
            ZhjnTaskControler.ResetTaskControl();
        }

        // A trigger volume with its relay, as a station's prefab holds them.
        static T Relay<T>(GameObject station, Vector3 local) where T : CollisionEvent
        {
            GameObject go = Child(station, typeof(T).Name, local);
            // It is a trigger, so it reports the car without blocking it.
            go.AddComponent<BoxCollider>().isTrigger = true;
            return go.AddComponent<T>();
        }

        static T Station<T>(string name, Vector3 position) where T : EventBase2
        {
            T task = Child(null, name, position).AddComponent<T>();
            // A station starts with no in or out zones; a test that needs one sets inCE itself.
            task.inCE = task.outCE = new CollisionEvent[0];
            return task;
        }

        // The map is loaded and the run starts: the robot links (two frames), the panel gathers the signs, ResetPR(true) arms them.
        void Arm()
        {
            Run(0.1f);
            // Init gathers the signs present at this moment, so every station must be built before
            // Arm.
            UnityEngine.Object.FindObjectOfType<DataControl>().Init();
            car.Run();
        }

        void Run(float seconds, Action<int> eachFrame = null)
        {
            // The frame count is rounded, so any duration under half a frame step runs no frames.
            // eachFrame sees index i before frame i runs.
            for (int i = 0; i < Mathf.RoundToInt(seconds / Host.FrameStep); i++)
            {
                eachFrame?.Invoke(i);
                Host.RunFrame();
            }
        }

        void Drive(Vector3 to, float seconds, Action<int> eachFrame = null)
        {
            // The car jumps straight to the point. Nothing between the old and the new place is
            // crossed, so leaving one zone and entering the next happen in the same frames.
            car.transform.position = to;
            Run(seconds, eachFrame);
        }

        void Lamp(int colour)
        {
            car.Set3CLed(1, colour);
        }

        [Fact]
        public void ZunYiMeetingRaisesTheFlagOnlyAfterTheCarHoldsAtThePole()
        {
            HZunYiHuiYi task = Station<HZunYiHuiYi>("HZunYiHuiYi", new Vector3(10, 0, 0));
            task.IsTouchQiGan = Relay<CarCollision>(task.gameObject, Vector3.zero);
            task.QiZhiMove = Child(task.gameObject, "flag", Vector3.zero).AddComponent<TweenPosition>();
            Arm();

            // 2.5 s at the pole is not enough to start the task; another 5.5 s completes it.
            Drive(new Vector3(10, 0, 0), 2.5f);
            Assert.Equal(SignBase.EvenState.NotStarted, task.eState);
            Run(5.5f);

            Assert.Equal(SignBase.EvenState.Done, task.eState);
            Assert.Equal(100, car.score);
            Assert.Equal("Zunyi Meeting: the flag is raised, score: 100", msg.text);
        }

        // The traceability station with its trigger and its two doors.
        static NAnQuanSuYuan Traceability(Vector3 at)
        {
            NAnQuanSuYuan task = Station<NAnQuanSuYuan>("NAnQuanSuYuan", at);
            task.TaskTrigger = Relay<CarCollision>(task.gameObject, Vector3.zero);
            task.tp1 = Child(task.gameObject, "door1", Vector3.zero).AddComponent<TweenPosition>();
            task.tp2 = Child(task.gameObject, "door2", Vector3.zero).AddComponent<TweenPosition>();
            return task;
        }

        [Fact]
        public void TraceabilityDoorsOpenByTheLampsColour()
        {
            NAnQuanSuYuan task = Traceability(new Vector3(10, 0, 0));
            Arm();

            Lamp(1);
            Drive(new Vector3(10, 0, 0), 1.5f);
            Assert.Equal(60, car.score);
            Assert.Equal("A traceability door opened, score: 60", msg.text);
            Assert.Equal(SignBase.EvenState.Ongoing, task.eState);
            // Lamp colour 1 opens one door and pays 60. The second door's tween stays at timeScale
            // 0 until colour 2.
            Assert.Equal(0f, task.tp2.timeScale);

            Lamp(2);
            Run(1.5f);
            Assert.Equal(0f, task.tp1.timeScale);
            Assert.Equal(SignBase.EvenState.Done, task.eState);
            Assert.Equal(120, car.score);
        }

        // A lamp task's station: the zone that starts it and, beside it, the zone (lever or turntable) the car holds in.
        static T LampStation<T>(Vector3 at, string holdField) where T : EventBase2
        {
            T task = Station<T>(typeof(T).Name, at);
            // The start zone is a plain relay at the station's centre. The hold zone sits 3 units
            // along x, which is why the tests drive to x and then x + 3.
            Relay<CollisionEvent>(task.gameObject, Vector3.zero);
            Set(task, holdField, Relay<CarCollision>(task.gameObject, new Vector3(3, 0, 0)));
            return task;
        }

        [Fact]
        public void LampTasksPassWhenTheLampBlinksBetweenTheirTwoColoursAndNotWhenItStaysSteady()
        {
            JTongXunZhan steady = LampStation<JTongXunZhan>(new Vector3(10, 0, 0), "CaozuoganCollision");
            // An empty array gives the station nothing to animate.
            Set(steady, "trs", new TweenRotation[0]);
            JTongXunZhan antenna = LampStation<JTongXunZhan>(new Vector3(20, 0, 0), "CaozuoganCollision");
            Set(antenna, "trs", new TweenRotation[0]);
            JYouHaiWuZhi hazard = LampStation<JYouHaiWuZhi>(new Vector3(30, 0, 0), "ZhuanZhouCollision");
            Transform[] loads = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                loads[i] = Child(hazard.gameObject, "load" + i, Vector3.up * 5).transform;
                loads[i].gameObject.AddComponent<TweenPosition>();
                loads[i].gameObject.AddComponent<Rigidbody>();
            }
            Set(hazard, "YouHaiWuZhi", loads);
            Set(hazard, "trs", Child(hazard.gameObject, "turntable", Vector3.up * 5).AddComponent<TweenRotation>());
            Arm();

            // Red held steady at the communication station.
            Lamp(1);
            Drive(new Vector3(10, 0, 0), 0.5f);
            Drive(new Vector3(13, 0, 0), 3f);
            Assert.Equal(SignBase.EvenState.Undone, steady.eState);
            Assert.Equal("The lamp blinked at the wrong rhythm", msg.text);

            // Red and white in turn every 0.3 s.
            Drive(new Vector3(20, 0, 0), 0.5f);
            // 8 − current colour swaps the lamp between 1 and 7 (8 − 1 = 7, 8 − 7 = 1), once every
            // 15 frames, starting at frame 7.
            Drive(new Vector3(23, 0, 0), 6f, i => { if (i % 15 == 7) Lamp(8 - (int)car.pSensors[1].GetData()); });
            Assert.Equal(SignBase.EvenState.Done, antenna.eState);
            Assert.Equal(80, car.score);

            // White and yellow in turn every 0.5 s: both loads are released.
            Lamp(7);
            Drive(new Vector3(30, 0, 0), 0.5f);
            // 11 − current colour swaps the lamp between 7 and 4 (11 − 7 = 4, 11 − 4 = 7), once
            // every 25 frames.
            Drive(new Vector3(33, 0, 0), 6f, i => { if (i % 25 == 12) Lamp(11 - (int)car.pSensors[1].GetData()); });
            Assert.Equal(SignBase.EvenState.Done, hazard.eState);
            Assert.Equal("Second hazardous load released, score: 40", msg.text);
            Assert.Equal(160, car.score);
        }

        [Fact]
        public void DoorStaysShutWhenTheLampsLastStepIsWrong()
        {
            JGanYingMen door = Station<JGanYingMen>("JGanYingMen", new Vector3(10, 0, 0));
            Relay<CollisionEvent>(door.gameObject, Vector3.zero);
            GameObject light = Child(door.gameObject, "light", Vector3.zero);
            light.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            Set(door, "highlighter", light.AddComponent<Highlighter>());
            Set(door, "tr", Child(door.gameObject, "door", Vector3.zero).AddComponent<TweenRotation>());
            Arm();
            Run(0.1f);

            Lamp(8);
            Drive(new Vector3(10, 0, 0), 0.1f);
            // After Arm the station's name holds a colour number, which is the colour the lamp
            // must show at this door.
            int colour = int.Parse(door.name);
            // Off and the door's colour in turn at each check (0.3 s, 16 frames), but the ninth check finds the colour.
            Lamp(colour);
            // The lamp alternates between 8 (off) and the door's colour: 8 + colour − colour gives
            // 8, and 8 + colour − 8 gives the colour. It changes at frames 8, 24, …, 120; i < 130
            // stops it after the eighth change, which leaves the colour on for the rest of the
            // run.
            Run(3.5f, i => { if (i % 16 == 8 && i < 130) Lamp(8 + colour - (int)car.pSensors[1].GetData()); });
            Assert.Equal(SignBase.EvenState.Undone, door.eState);
            Assert.Equal("The door did not open: wrong lamp signal", msg.text);
            Assert.Equal(0, car.score);
        }

        [Fact]
        public void CommunicationStationReportsNothingAfterTheRunStops()
        {
            JTongXunZhan antenna = LampStation<JTongXunZhan>(new Vector3(10, 0, 0), "CaozuoganCollision");
            Set(antenna, "trs", new TweenRotation[0]);
            JYouHaiWuZhi hazard = LampStation<JYouHaiWuZhi>(new Vector3(30, 0, 0), "ZhuanZhouCollision");
            // An empty array gives the station no loads to release.
            Set(hazard, "YouHaiWuZhi", new Transform[0]);
            Set(hazard, "trs", Child(hazard.gameObject, "turntable", Vector3.up * 5).AddComponent<TweenRotation>());
            Arm();

            // Red and white in turn every 0.3 s; the run stops while the antennas rise.
            Lamp(1);
            Drive(new Vector3(10, 0, 0), 0.5f);
            bool stopped = false;
            Drive(new Vector3(13, 0, 0), 6f, i =>
            {
                // The run is stopped from inside the frame loop as soon as the antennas message
                // appears. The station goes back to NotStarted, nothing is paid, and the message
                // stays the last one shown.
                if (!stopped && msg.text == "The antennas are raised")
                {
                    car.ResetPR(false);
                    stopped = true;
                }
                else if (i % 15 == 7) Lamp(8 - (int)car.pSensors[1].GetData());
            });
            Assert.True(stopped);
            Assert.Equal(SignBase.EvenState.NotStarted, antenna.eState);
            Assert.Equal("The antennas are raised", msg.text);
            Assert.Equal(0, car.score);

            // The hazard station's check waits on a steady white lamp when the run stops: it fails nothing afterwards.
            car.Run();
            Lamp(7);
            Drive(new Vector3(30, 0, 0), 0.5f);
            Drive(new Vector3(33, 0, 0), 1.7f);
            // After 1.7 s of steady white the run stops. The extra 0.5 s gives a pending check
            // time to fail if it were still live.
            car.ResetPR(false);
            Run(0.5f);
            Assert.Equal(SignBase.EvenState.NotStarted, hazard.eState);
        }

        [Fact]
        public void WorkerIsSetDownAfterAnEarlyPadTouchAndPaysNothingOnceTheTaskIsDone()
        {
            ZHuanWeiGongRen worker = Station<ZHuanWeiGongRen>("ZHuanWeiGongRen", new Vector3(10, 0, 0));
            ZHuanWeiGongRen_B workerB = Station<ZHuanWeiGongRen_B>("ZHuanWeiGongRen_B", new Vector3(30, 0, 0));
            foreach (EventBase2 task in new EventBase2[] { worker, workerB })
            {
                Set(task, "yellowbottomInBrick", Child(task.gameObject, "Bottom", Vector3.zero));
                Set(task, "yellowbottom", Child(task.gameObject, "yellow", Vector3.right * 1.2f).transform);
                Set(task, "YellowbottomCollision", Relay<CarCollision>(task.gameObject, Vector3.right * 1.2f));
                Set(task, "GongRen", Child(task.gameObject, "worker", Vector3.left * 1.2f));
                Set(task, "ChuPengCollision", Relay<CarCollision>(task.gameObject, Vector3.left * 1.2f));
            }
            Arm();

            // The car grazes the pad before the task starts, then picks the worker up and sets it down there.
            Drive(new Vector3(11.8f, 0, 0), 0.1f);
            Drive(new Vector3(20, 0, 0), 0.1f);
            Drive(new Vector3(8.8f, 0, 0), 0.1f);
            Assert.Equal("Worker picked up", msg.text);
            Drive(new Vector3(11.2f, 0, 0), 0.1f);
            Assert.Equal("Worker set down", msg.text);
            Drive(new Vector3(20, 0, 0), 0.1f);
            Assert.Equal("Worker back at the shed, score: +40", msg.text);
            // The total of 60 is 20 more than the +40 in the last message, so an earlier step of
            // this task also pays.
            Assert.Equal(60, car.score);

            // The second task fails for want of a touch; its pad then picks nothing up.
            Drive(new Vector3(30, 0, 0), 0.1f);
            Drive(new Vector3(40, 0, 0), 0.1f);
            Assert.Equal("The worker was not brought back", msg.text);
            Drive(new Vector3(31.2f, 0, 0), 0.1f);
            Assert.Equal("The worker was not brought back", msg.text);
            Assert.Equal(60, car.score);
            // A failed task is no longer held by the controller, which is why its pad picks
            // nothing up afterwards.
            Assert.False(ZhjnTaskControler.IsExistTask(workerB));

            // In a new run the first task fails for want of a touch; touching the worker then pays nothing.
            car.Run();
            Drive(new Vector3(10, 0, 0), 0.1f);
            Drive(new Vector3(20, 0, 0), 0.1f);
            Drive(new Vector3(8.8f, 0, 0), 0.1f);
            Assert.Equal("The worker was not brought back", msg.text);
            Assert.Equal(0, car.score);
        }

        [Fact]
        public void TouchZoneKeepsTheCarWhileAnotherBodyLeaves()
        {
            // The ball leaving the zone must not clear Triggered while the car is still inside.
            TouchCollision touch = Relay<TouchCollision>(Child(null, "zone", new Vector3(10, 0, 0)), Vector3.zero);
            GameObject ball = Child(null, "ball", new Vector3(10, 0, 0));
            ball.AddComponent<BoxCollider>();
            ball.AddComponent<Rigidbody>();
            Arm();

            Drive(new Vector3(10, 0, 0), 0.1f);
            ball.transform.position = new Vector3(50, 0, 0);
            Run(0.1f);
            Assert.True(touch.Triggered);
        }

        NShouHuoNongChanPin Pickup(Vector3 at, out GameObject produce)
        {
            NShouHuoNongChanPin pick = Station<NShouHuoNongChanPin>("NShouHuoNongChanPin", at);
            pick.Trigger = Relay<CarCollision>(pick.gameObject, Vector3.zero);
            produce = pick.Nongchanpin = Child(pick.gameObject, "Nongchanpin", Vector3.zero);
            pick.Jiazi = Child(pick.gameObject, "Jiazi", Vector3.zero);
            ShowCarPackage show = Child(pick.gameObject, "show", Vector3.zero).AddComponent<ShowCarPackage>();
            show.PackageObj = produce;
            // The name has to match the "Produce" that the pickup test looks for under the car.
            show.objName = "Produce";
            return pick;
        }

        NCunChuNongChanPin Store(Vector3 at)
        {
            NCunChuNongChanPin store = Station<NCunChuNongChanPin>("NCunChuNongChanPin", at);
            store.Trigger = Relay<CarCollision>(store.gameObject, Vector3.zero);
            store.Nongchanpin = Child(store.gameObject, "Nongchanpin", Vector3.zero);
            return store;
        }

        [Fact]
        public void ProducePickedUpUnderARedLampIsCarriedAndStoredUnderAGreenOne()
        {
            GameObject produce;
            NShouHuoNongChanPin pick = Pickup(new Vector3(10, 0, 0), out produce);
            NCunChuNongChanPin store = Store(new Vector3(20, 0, 0));
            Arm();

            Lamp(1);
            Drive(new Vector3(10, 0, 0), 4.5f);
            Assert.Equal(SignBase.EvenState.Done, pick.eState);
            // The produce is carried in the package and hidden at the station. A copy named by
            // ShowCarPackage.objName hangs under the car.
            Assert.Equal(new List<GameObject> { produce }, car.carPackage);
            Assert.False(produce.activeSelf);
            Assert.NotNull(car.transform.Find("Produce"));
            Assert.Equal(100, car.score);

            Lamp(2);
            Drive(new Vector3(20, 0, 0), 4.5f);
            Assert.Equal(SignBase.EvenState.Done, store.eState);
            Assert.Empty(car.carPackage);
            Assert.True(store.Nongchanpin.activeSelf);
            Assert.Null(car.transform.Find("Produce"));
            // 100 from the pickup plus 150 from the store.
            Assert.Equal(250, car.score);
            Assert.Equal("Produce stored, score: 150", msg.text);

            // A second run: a lamp that turns red before the 3 s are up fails the store.
            car.Run();
            Lamp(1);
            Drive(new Vector3(10, 0, 0), 4.5f);
            Lamp(2);
            // The lamp turns red after 1 s, before the 3 s the store needs.
            Drive(new Vector3(20, 0, 0), 1f);
            Lamp(1);
            Run(1f);
            Assert.Equal(SignBase.EvenState.Undone, store.eState);
            Assert.Equal("The lamp did not stay green", msg.text);
        }

        [Fact]
        public void EndPointScoresOnceAndStopsTheRun()
        {
            TestEnvironment.StartLua();
            // Build runs a second time here, after Lua starts. It opens with the same resets that
            // Dispose performs.
            Build();
            // This keeps any existing Program table and sets only its python field.
            SingletonObject<LuaManager>.instance.DoString("Program = Program or {} Program.python = 'pass'");
            GameObject end = Child(null, "EndPoint", new Vector3(10, 0, 0));
            end.AddComponent<BoxCollider>().isTrigger = true;
            EndPoint point = end.AddComponent<EndPoint>();
            Arm();
            // Set after Arm, so the end point has a running program to stop.
            python.running = true;

            Drive(new Vector3(10, 0, 0), 0.1f);
            Assert.False(python.running);
            Assert.Equal(SignBase.EvenState.Done, point.eState);
            Assert.Equal(10, car.score);

            // On the second pass the end point neither stops the program nor pays again.
            python.running = true;
            Drive(Vector3.zero, 0.1f);
            Drive(new Vector3(10, 0, 0), 0.1f);
            Assert.True(python.running);
            Assert.Equal(10, car.score);
        }

        [Fact]
        public void RescueStartScoresOnlyTheFirstTimeTheCarLeavesIt()
        {
            JStart start = Child(null, "JStart", new Vector3(10, 0, 0)).AddComponent<JStart>();
            Relay<BottomCollision>(start.gameObject, Vector3.zero);
            Arm();

            Drive(new Vector3(10, 0, 0), 0.5f);
            Drive(Vector3.zero, 0.5f);
            Assert.Equal(SignBase.EvenState.Done, start.eState);
            Assert.Equal("Rescue team set off, score: 40", msg.text);
            // Entering and leaving the start a second time pays nothing more; the score stays at
            // the first 40.
            Drive(new Vector3(10, 0, 0), 0.5f);
            Drive(Vector3.zero, 0.5f);
            Assert.Equal(40, car.score);
        }

        /// <summary>
        /// Four materials, one per colour slot in colorList.
        /// </summary>
        static List<Material> Colours()
        {
            List<Material> list = new List<Material>();
            for (int i = 0; i < 4; i++)
            {
                list.Add(new Material(Shader.Find("Standard")));
            }
            return list;
        }

        // A rubbish pile (hazardous model: colours 3 and 4, eight pieces) with its rubbish, pickup trigger and label.
        ZLaJiFenJian2_B Pile(Vector3 at)
        {
            ZLaJiFenJian_B pile = Station<ZLaJiFenJian_B>("pile", at);
            pile.model = 2;
            pile.LocalBlock = pile.gameObject;
            pile.Rubbish = Child(pile.gameObject, "rubbish", Vector3.zero);
            pile.Rubbish.AddComponent<MeshRenderer>();
            ZLaJiFenJian2_B rubbish = pile.Rubbish.AddComponent<ZLaJiFenJian2_B>();
            // The rubbish is a task in its own right, with no in or out zones.
            rubbish.inCE = rubbish.outCE = new CollisionEvent[0];
            rubbish.colorList = Colours();
            rubbish.ChuPengCollision = Relay<CarCollision>(pile.Rubbish, Vector3.zero);
            rubbish.showBox = Child(pile.Rubbish, "box", Vector3.zero);
            rubbish.textMesh = Child(pile.Rubbish, "label", Vector3.zero).AddComponent<TextMesh>();
            return rubbish;
        }

        [Fact]
        public void RubbishPickedUpAndBlinkedIntoItsBinScoresAndTheSortingGoesOn()
        {
            ZLaJiFenJian2_B rubbish = Pile(new Vector3(10, 0, 0));
            ZLaJiTong_B bin = Station<ZLaJiTong_B>("bin", new Vector3(20, 0, 0));
            bin.gameObject.AddComponent<MeshRenderer>();
            bin.colorList = Colours();
            bin.ChuPengCollision = Relay<CarCollision>(bin.gameObject, Vector3.zero);
            Arm();

            Drive(new Vector3(10, 0, 0), 2.5f);
            Assert.Equal("Rubbish picked up", msg.text);
            Assert.Equal(new List<GameObject> { rubbish.showBox }, car.carPackage);
            Assert.Equal("7", rubbish.textMesh.text);
            // The box's name is read as the rubbish colour, so the bin expects the lamp to blink
            // that colour.
            bin.SetColor = int.Parse(rubbish.showBox.name);

            Lamp(1);
            // 4 − current colour swaps the lamp between 1 and 3, starting from the 1 set just
            // above.
            Drive(new Vector3(20, 0, 0), 4.5f, i => { if (i % 25 == 12) Lamp(4 - (int)car.pSensors[1].GetData()); });
            Assert.Equal(SignBase.EvenState.Done, bin.eState);
            Assert.Equal("Rubbish put in the right bin, score: +20", msg.text);
            Assert.Equal(20, car.score);
            Assert.Empty(car.carPackage);
            // After a correct bin the rubbish task is still held, so sorting can continue with it.
            Assert.True(ZhjnTaskControler.IsExistTask(rubbish));
        }

        [Fact]
        public void SecondPileTakenWhileTheFirstIsBeingSortedFailsTheFirst()
        {
            ZLaJiFenJian2_B first = Pile(new Vector3(10, 0, 0));
            ZLaJiFenJian2_B second = Pile(new Vector3(20, 0, 0));
            Arm();

            Drive(new Vector3(10, 0, 0), 2.5f);
            Drive(new Vector3(20, 0, 0), 0.1f);
            Assert.Equal("Sorting of hazardous rubbish failed: another task was started", msg.text);
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(SignBase.EvenState.Done, first.eState);
            Assert.Empty(car.carPackage);

            Run(2.5f);
            Assert.Equal(new List<GameObject> { second.showBox }, car.carPackage);
            // The second pile becomes the current script once the first has failed.
            Assert.True(ZhjnTaskControler.IsSameScript(second));
        }

        [Fact]
        public void FarmStationsFailWithoutProduceAWrongLampOrLeavingEarly()
        {
            GameObject produce;
            NShouHuoNongChanPin pick = Pickup(new Vector3(10, 0, 0), out produce);
            NCunChuNongChanPin store = Store(new Vector3(20, 0, 0));
            NAnQuanSuYuan trace = Traceability(new Vector3(30, 0, 0));
            Arm();

            // The car passes the pickup with the lamp off, and the program is stopped and run again.
            Drive(new Vector3(10, 0, 0), 0.5f);
            car.Run();
            Lamp(2);
            Drive(new Vector3(20, 0, 0), 0.5f);
            Assert.Equal(SignBase.EvenState.Undone, store.eState);
            Assert.Equal("The car is carrying nothing to store", msg.text);

            Lamp(1);
            Drive(new Vector3(10, 0, 0), 1f);
            Lamp(2);
            Run(1f);
            Assert.Equal(SignBase.EvenState.Undone, pick.eState);
            Assert.Equal("The lamp did not stay red", msg.text);
            Assert.Empty(car.carPackage);

            Drive(new Vector3(30, 0, 0), 0.5f);
            Drive(Vector3.zero, 0.5f);
            Assert.Equal(SignBase.EvenState.Undone, trace.eState);
            Assert.Equal("Left the traceability station too early", msg.text);
            Assert.Equal(0, car.score);
        }

        NDingDianXunLuo Patrol(Vector3 at, Vector3 size)
        {
            NDingDianXunLuo point = Station<NDingDianXunLuo>("NDingDianXunLuo", at);
            point.color = 1;
            point.RotationAction = Child(point.gameObject, "radar", Vector3.zero).AddComponent<TweenRotation>();
            Zone<BottomCollision>(point, Vector3.zero, size);
            return point;
        }

        [Fact]
        public void PatrolCompletesAfterTheCarLeavesTheUnstartedPointItStartedOn()
        {
            // The home zone spans x −3..3 around the origin and contains the inner point (x
            // 1.5..2.5). The car starts inside both.
            NDingDianXunLuo home = Patrol(Vector3.zero, new Vector3(6, 2, 6));
            NDingDianXunLuo inner = Patrol(new Vector3(2, 0, 0), Vector3.one);
            Arm();

            Lamp(1);
            Drive(new Vector3(2, 0, 0), 3.5f);
            Assert.Equal(SignBase.EvenState.Done, inner.eState);
            Assert.Equal(SignBase.EvenState.NotStarted, home.eState);
            // Finishing the inner point leaves home NotStarted. Only after the car leaves (x 10)
            // and comes back does home complete.
            Drive(new Vector3(10, 0, 0), 0.2f);
            Drive(Vector3.zero, 3.5f);
            Assert.Equal(SignBase.EvenState.Done, home.eState);
            Assert.Equal("Patrol complete, score: 100", msg.text);
        }

        [Fact]
        public void LampStationsStoppedHalfwayFailOnTheirLampInTheNextRun()
        {
            AirCargo.Events.NWenShiDaPeng greenhouse = Station<AirCargo.Events.NWenShiDaPeng>("NWenShiDaPeng", new Vector3(10, 0, 0));
            greenhouse.TaskTrigger = Relay<AirCargo.Events.TouchCollision>(greenhouse.gameObject, Vector3.zero);
            greenhouse.tr1 = Child(greenhouse.gameObject, "vent", Vector3.zero).AddComponent<TweenPosition>();
            greenhouse.tr2 = Child(greenhouse.gameObject, "fan1", Vector3.zero).AddComponent<TweenRotation>();
            greenhouse.tr3 = Child(greenhouse.gameObject, "fan2", Vector3.zero).AddComponent<TweenRotation>();
            greenhouse.tr4 = Child(greenhouse.gameObject, "fan3", Vector3.zero).AddComponent<TweenRotation>();
            NShuiChanZengYang pond = Station<NShuiChanZengYang>("NShuiChanZengYang", new Vector3(20, 0, 0));
            pond.TaskTrigger = Relay<CarCollision>(pond.gameObject, Vector3.zero);
            pond.tr1 = Child(pond.gameObject, "pump", Vector3.zero).AddComponent<TweenRotation>();
            pond.tr2 = Child(pond.gameObject, "water", Vector3.zero).AddComponent<TweenPosition>();
            NNongHuData farm = Station<NNongHuData>("NNongHuData", new Vector3(30, 0, 0));
            farm.inCE = new CollisionEvent[] { Relay<CollisionEvent>(farm.gameObject, Vector3.zero) };
            farm.nonghudata = Child(farm.gameObject, "data", Vector3.zero);
            farm.jiazi = Child(farm.gameObject, "clip", Vector3.zero);
            NAnQuanSuYuan trace = Traceability(new Vector3(40, 0, 0));
            Arm();

            // The program runs again while the pond's and the farm's checks wait on a steady lamp: those checks end with the reset.
            foreach (int x in new[] { 20, 30 })
            {
                Lamp(3);
                Drive(new Vector3(x, 0, 0), 0.7f);
                car.Run();
                Run(0.5f);
                // Each station was entered under a steady lamp 3, and the run restarted 0.7 s
                // later. The check ends with the reset instead of failing.
                Assert.Equal(SignBase.EvenState.NotStarted, (x == 20 ? (SignBase)pond : farm).eState);
            }
            Lamp(8);

            // The car passes each station with the lamp off and back to the start, and the program is stopped and run again.
            for (int x = 10; x <= 40; x += 10)
            {
                // This is the first pass in this run, made with the lamp off. The next run below
                // sees the lamp fail at these stations.
                Drive(new Vector3(x, 0, 0), 0.2f);
            }
            Drive(Vector3.zero, 0.2f);
            car.Run();

            Drive(new Vector3(10, 0, 0), 0.2f);
            Lamp(3);
            Drive(new Vector3(20, 0, 0), 1.5f);
            Assert.Equal(SignBase.EvenState.Undone, pond.eState);
            Drive(new Vector3(30, 0, 0), 1.5f);
            Assert.Equal(SignBase.EvenState.Undone, farm.eState);
            Assert.Equal("The lamp blinked at the wrong rhythm", msg.text);
            Lamp(8);
            // With the lamp at 8, holding 101 s at the traceability station runs out its time.
            Drive(new Vector3(40, 0, 0), 101f);
            Assert.Equal(SignBase.EvenState.Undone, trace.eState);
            Assert.Equal("Time is up at the traceability station", msg.text);
            // The greenhouse, passed at x 10 in this run, reports its time-up only after this
            // further 100 s.
            Run(100f);
            Assert.Equal(SignBase.EvenState.Undone, greenhouse.eState);
            Assert.Equal("Time is up at the greenhouse", msg.text);
        }
    }
}
