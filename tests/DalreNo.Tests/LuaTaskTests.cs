// Tests of issue 7: Lua-scripted tasks, the WLJJ/XCZX task controllers and the map rules (GroundInfo,
// LoadMap/PreLoadMap), each in a simulation scene the test builds as the scene asset would give it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DalreNo;
using UnityEngine;
using XLua;
using Xunit;
using static DalreNo.Tests.TestEnvironment;

namespace DalreNo.Tests
{
    public class LuaTaskTests : IDisposable
    {
        PythonControl python;
        CarHJ car;
        UISprite startBtn;

        public LuaTaskTests()
        {
            // Every test runs with a Lua environment already started.
            TestEnvironment.StartLua();
        }

        public void Dispose()
        {
            // A run that a test left going is stopped here, so its program does not outlive the
            // test.
            if (python != null && python.running)
            {
                python.OnStartClicked(false);
            }
            Host.Reset();
        }

        static GameObject Go(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            // Setting the state before parenting lets a caller build an object inactive, fill in
            // its components' fields, and only then wake them with SetActive(true).
            go.SetActive(active);
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            return go;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Go(name, parent).AddComponent<T>();
        }

        // The simulation scene's HUD, program and car (no robot bricks): what a run's start and stop use.
        void BuildSimulation()
        {
            Transform ui = Go("3DUI").transform;
            Add<Camera>("Camera", ui).tag = "MainCamera";
            UILabel fps = Add<UILabel>("FPSLabel");
            Add<UILabel>("Value", fps.transform);
            MsgBox msgBox = Add<MsgBox>("MsgBox");
            // Set and Get reach private fields by name. The fields a component reads on waking are
            // filled here, before it wakes.
            Set(msgBox, "lab", msgBox.gameObject.AddComponent<UILabel>());
            Add<SoundTool>("SoundTool");
            TimeAndScore timeAndScore = Add<TimeAndScore>("TimeAndScore");
            timeAndScore.gameObject.AddComponent<UISprite>();
            foreach (string f in new[] { "times", "scores", "colon" })
            {
                Set(timeAndScore, f, new UISprite[0]);
            }
            Set(timeAndScore, "timeBg", timeAndScore.GetComponent<UISprite>());
            Set(timeAndScore, "scorebg", timeAndScore.GetComponent<UISprite>());

            // The panel stays inactive until PythonControl is added and every DataControl field is
            // set.
            GameObject panel = Go("DataPanel", null, false);
            DataControl data = panel.AddComponent<DataControl>();
            UISprite sensorData = Add<UISprite>("SensorData", panel.transform);
            Add<UISprite>("Title", sensorData.transform);
            Add<UISprite>("Content", sensorData.transform);
            Set(data, "sensorData", sensorData);
            Set(data, "miniMap", Add<UITexture>("MiniMap", panel.transform));
            Set(data, "sensorTitle", Add<UILabel>("SensorTitle", panel.transform));
            Set(data, "timeAndScore", timeAndScore);
            data.tvFpsInfo = fps;
            foreach (string f in new[] { "sensorClose", "startBtn", "dataBtn", "programBtn", "buildBtn", "debugBtn", "backBtn", "mapBtn" })
            {
                UISprite btn = Add<UISprite>(f, panel.transform);
                btn.gameObject.AddComponent<UIButton>();
                btn.gameObject.AddComponent<BoxCollider>();
                Set(data, f, btn);
            }
            startBtn = (UISprite)Get(data, "startBtn");
            python = panel.AddComponent<PythonControl>();
            panel.SetActive(true);

            // The car wakes only after all its components are on it.
            GameObject carGo = Go("Car1", ui, false);
            carGo.AddComponent<Rigidbody>().isKinematic = true;
            carGo.AddComponent<BoxCollider>();
            Go("BE-5148", carGo.transform);
            carGo.AddComponent<MoveCarUseMouse>();
            car = carGo.AddComponent<CarHJ>();
            carGo.SetActive(true);
            // This is the program a run executes; its main does nothing.
            SingletonObject<LuaManager>.instance.Global.Get<LuaTable>("Program").Set("python", "def main():\n    pass\nmain()");
        }

        // The map bundle the map screen downloaded (encrypted with the map's password) and the scene's
        // PreLoadMap and LoadMap: LoadMap wakes last, as the scene's loading ends.
        GameObject LoadMapScene(string mapName, params string[] deps)
        {
            // The bundle file goes beside StreamingAssets, not into it.
            string file = Path.Combine(TestEnvironment.StreamingAssets, "..", mapName + ".map");
            byte[] bundle = AssetBundle.Pack(new Dictionary<string, byte[]> { { mapName, new byte[0] } });
            // This password must be the one given to LoadGroundLua just below, or the bundle
            // cannot be read.
            File.WriteAllBytes(file, EncryptAndDecode.SetEncryptorBytes(bundle, "map-pwd".ToCharArray()));
            SingletonObject<LuaManager>.instance.DoString("LoadGroundLua.mapFile = [[" + file + "]] LoadGroundLua.mapPassword = 'map-pwd'");
            Transform root = Go("Map").transform;
            PreLoadMap pre = Add<PreLoadMap>("PreLoadMap", root);
            pre.mapName = mapName;
            pre.preLoadName = deps;
            Add<LoadMap>("LoadMap");
            Host.RunFrame();
            object scope = Get(python, "scope");
            // Loading counts as finished once the program's scope defines ZALDANOThread.
            Assert.True(Host.RunUntil(() => (bool)scope.GetType().GetMethod("ContainsVariable").Invoke(scope, new object[] { "ZALDANOThread" })));
            return root.gameObject;
        }

        // The start/stop button; a started program runs until its thread has registered with RCU.
        void ClickStart()
        {
            startBtn.GetComponent<UIEventListener>().onClick(startBtn.gameObject);
            if (python.running)
            {
                // Only a click that started a run waits here; a click that stops a run returns at
                // once.
                Assert.True(Host.RunUntil(() => RCU.threads.Count > 0));
            }
        }

        // A Lua sign as a map carries it: a trigger box that reports to it, and its script.
        static T LuaSign<T>(string script, int id, Vector3 at, Transform parent = null) where T : EventBase2Lua
        {
            // The sign is built inactive, so its script, lists and id are set before it wakes.
            GameObject go = Go(typeof(T).Name, parent, false);
            go.transform.position = at;
            T sign = go.AddComponent<T>();
            Set(sign, "luaScript", new TextAsset(script));
            Set(sign, "injections", new Injection[0]);
            sign.inCE = new List<CollisionEvent>();
            sign.outCE = new List<CollisionEvent>();
            sign.Sign = new List<GameObject>();
            sign.ScoreSign = new List<GameObject>();
            sign.id = id;
            sign.signName = "task" + id;
            GameObject box = Go("In", go.transform);
            box.transform.localPosition = Vector3.zero;
            box.AddComponent<BoxCollider>().isTrigger = true;
            // This box is the sign's only collision event and sits at the sign's centre, so
            // placing the car on the sign fires collide.
            sign.inCE.Add(box.AddComponent<CollisionEvent>());
            go.SetActive(true);
            return sign;
        }

        /// <summary>
        /// MyStart's argument is the points a success adds: one collide gives car.score 5.
        /// </summary>
        const string PointsSign = @"
            function start() self:MyStart(5) end
            function collide(ce)
                self:BaseTaskStartRun()
                self:BaseTaskSuccess('well done')
            end
            function resetevent()
                self:BaseResetEvent()
            end";

        // A sign that fails when the robot leaves its cut-off bottom.
        const string LeaveSign = @"
            function start() self:MyStart(0) end
            function roboleave() self:BaseTaskFiled('left') end
            function resetevent() self:BaseResetEvent() end";

        [Fact]
        public void LuaSignAwardsPointsOnCollideAndResetsWhenTheRunStops()
        {
            BuildSimulation();
            EventBase2ToLua sign = LuaSign<EventBase2ToLua>(PointsSign, 1, new Vector3(0, 0, 10));
            EventBase2ToLua leave = LuaSign<EventBase2ToLua>(LeaveSign, 2, new Vector3(10, 0, 10));
            // The cut-off bottom is a 2 by 2 by 2 zone at the sign's centre.
            leave.taskCubeCutOff = Zone<BottomCollisionCutOff>(leave, Vector3.zero, Vector3.one * 2);
            leave.taskCubeCutOff.CutOffObject = new List<Transform>();
            LoadMapScene("map-lua");

            ClickStart();
            Host.RunFrame();
            Assert.True(python.running);
            Assert.True(sign.start);
            car.transform.position = sign.transform.position;
            // One frame on the sign is enough to run its collide.
            Host.RunFrame();

            Assert.Equal(SignBase.EvenState.Done, sign.eState);
            Assert.Equal(5, car.score);
            Assert.Equal("well done", UnityEngine.Object.FindObjectOfType<MsgBox>().GetComponent<UILabel>().text);
            car.transform.position = leave.transform.position;
            Host.RunFrame();
            Host.RunFrame();

            // The run stops while the car still stands on the cut-off bottom of leave.
            ClickStart();
            Assert.False(python.running);
            Assert.False(sign.start);
            Assert.Equal(SignBase.EvenState.NotStarted, sign.eState);
            Assert.False(sign.inCE[0].Triggered);

            // The next run starts away from the cut-off bottom the robot stood on when the last one stopped.
            ClickStart();
            Host.RunFrame();
            Host.RunFrame();
            Host.RunFrame();
            // Three frames into the new run, leave has still not failed.
            Assert.Equal(SignBase.EvenState.NotStarted, leave.eState);
        }

        // A station of the controller's: it records the code the controller gives it and, while it is
        // the running task, reports its outcome on the robot's arrival and moves the controller on.
        const string Station = @"
            function start() self:MyStart(10) end
            function settaskactive(c) code = c Codes[self.id] = c end
            function collide(ce)
                if code ~= '1' then return end
                local controler = CS.UnityEngine.Object.FindObjectOfType(typeof(CS.DalreNo.XCZXTaskControler))
                self:BaseTaskStartRun()
                if self.id == 2 then
                    self:BaseTaskFiled('missed')
                    controler:TaskFaildorSuccess(self.id, 4)
                else
                    self:BaseTaskSuccess('done')
                    controler:TaskFaildorSuccess(self.id, 3)
                end
                controler:MoveToNextTask()
            end
            function resetevent() self:BaseResetEvent() end";

        /// <summary>
        /// Station ids follow this order from 1. Each station sits at x = 20 × id, which is where
        /// Arrive puts the car.
        /// </summary>
        static readonly Type[] XStations =
        {
            typeof(XZhiNengGuanLilua), typeof(XHuoQuYuMiaolua), typeof(XTouFangYuMiaolua), typeof(XHuoQuShuiWenShuJulua),
            typeof(XHuoQuQiXiangShuJulua), typeof(XJianSheShuCaiDaPenglua), typeof(XShuiGuoCaiShoulua), typeof(XGuoZhiJiaGonglua),
            typeof(XHuoQuNongYaolua), typeof(XNongYaoPenSalua), typeof(XFangMuGuanLilua)
        };

        // The XCZX map with the given task sequence, loaded: its stations, controller and task list.
        TaskList XczxMap(params int[] sequence)
        {
            BuildSimulation();
            TaskList list = BuildTaskList();
            GroundInfo ground = Go("Ground", null, false).AddComponent<GroundInfo>();
            ground.mapVersion = "3.0";
            ground.taskSequence = sequence;
            ground.SensorInfo = new SensorCoefficients[0];
            // Each station writes the code the controller gives it into Codes, keyed by its id.
            // The table is fresh for each map.
            SingletonObject<LuaManager>.instance.DoString("Codes = {}");
            for (int i = 0; i < XStations.Length; i++)
            {
                // LuaSign is generic and private, so each station type reaches it through
                // reflection.
                MethodInfo make = typeof(LuaTaskTests).GetMethod("LuaSign", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(XStations[i]);
                make.Invoke(null, new object[] { Station, i + 1, new Vector3(20 * (i + 1), 0, 0), ground.transform });
            }
            Add<XCZXTaskControler>("Controler", ground.transform);
            XCZXStart startPoint = Add<XCZXStart>("XCZXStart", ground.transform);
            startPoint.sign = Go("Sign", startPoint.transform);
            startPoint.bottomRender = startPoint.gameObject.AddComponent<MeshRenderer>();
            // The ground wakes only once its stations, controller and start point are in place.
            ground.gameObject.SetActive(true);
            LoadMapScene("map-xczx");
            return list;
        }

        /// <summary>
        /// One frame at the station, then one at the origin, clear of every station, so the next
        /// arrival enters its trigger anew.
        /// </summary>
        void Arrive(int id)
        {
            car.transform.position = new Vector3(20 * id, 0, 0);
            Host.RunFrame();
            car.transform.position = Vector3.zero;
            Host.RunFrame();
        }

        [Fact]
        public void ControlerRunsItsSequenceThroughSuccessAndFailureAndARowChoosesTheTask()
        {
            TaskList list = XczxMap(1, 2, 3);
            Assert.True(UnityEngine.Object.FindObjectOfType<XCZXStart>().bottomRender.enabled);
            Action<int> click = id => list.GetComponentsInChildren<TaskListItem>()[id - 1].GetComponent<UIEventListener>().onClick(null);

            Assert.Equal(new[] { "1", "2", "3" }, list.GetComponentsInChildren<TaskListItem>().Select(r => ((UILabel)Get(r, "idLab")).text));
            ClickStart();
            Host.RunFrame();
            Assert.Equal("ta,tuna,tuna", TaskRows(list));
            Assert.Equal("1", TaskCode(1));
            Assert.Equal("3", TaskCode(2));

            // A station acts only while its code is '1', so reaching station 3 now changes
            // nothing.
            Arrive(3);
            Assert.Equal("ta,tuna,tuna", TaskRows(list));
            // Station 1 succeeds for 10 points and the controller moves on; station 2 now holds
            // '1'.
            Arrive(1);
            Assert.Equal("ts,ta,tuna", TaskRows(list));
            Assert.Equal("2", TaskCode(1));
            Assert.Equal("1", TaskCode(2));
            Assert.Equal(10, car.score);
            // A row clicked during a run leaves the rows as they are.
            click(3);
            Assert.Equal("ts,ta,tuna", TaskRows(list));
            // Station 2's script always fails it: no points, and the controller moves on to 3.
            Arrive(2);
            Assert.Equal("ts,tf,ta", TaskRows(list));
            Arrive(3);

            Assert.False(python.running);
            // 20 is stations 1 and 3 at 10 each. The run ended with the last task of the sequence.
            Assert.Equal(20, car.score);
            Assert.Equal("ta,tuna,tuna", TaskRows(list));
            // Once the run has stopped, a row click makes its task the one holding code '1'.
            click(3);
            Assert.Equal("tuna,tuna,ta", TaskRows(list));
            Assert.Equal("1", TaskCode(3));
            Assert.Equal("3", TaskCode(1));
        }

        // A map may score one half of the pair 4/5 without the other.
        [Theory, InlineData(4), InlineData(5)]
        public void ControlerRunsOneHalfOfThePairAlone(int half)
        {
            TaskList list = XczxMap(1, half, 2);
            ClickStart();
            Host.RunFrame();

            Arrive(1);
            Assert.Equal("ts,ta,tuna", TaskRows(list));
            Assert.Equal("1", TaskCode(half));
            Arrive(half);
            Assert.Equal("ts,ts,ta", TaskRows(list));
            // Station 2 fails last and ends the run: 20 is station 1 and the chosen half at 10
            // each.
            Arrive(2);
            Assert.False(python.running);
            Assert.Equal(20, car.score);
        }

        GroundInfo Ground(string version, int seconds, int failures)
        {
            GroundInfo ground = Go("Ground", null, false).AddComponent<GroundInfo>();
            ground.mapVersion = version;
            ground.SimulationTime = seconds;
            ground.failNum = failures;
            ground.SensorInfo = new SensorCoefficients[0];
            ground.gameObject.SetActive(true);
            return ground;
        }

        static string Shown()
        {
            return UnityEngine.Object.FindObjectOfType<MsgBox>().GetComponent<UILabel>().text;
        }

        [Fact]
        public void TimeLimitStopsTheRunWithItsMessage()
        {
            BuildSimulation();
            Ground("", 5, -1);
            LoadMapScene("map-time");
            float started = Time.time;
            ClickStart();

            Assert.True(Host.RunUntil(() => !python.running));
            // The run ends within 0.1 s after the 5 s limit.
            Assert.InRange(Time.time - started, 5f, 5.1f);
            Assert.Equal("Time is up: the run has ended", Shown());
        }

        [Fact]
        public void FailureLimitStopsTheRunOnTheLastAllowedFailure()
        {
            BuildSimulation();
            // At most 2 failures are allowed; each collide of the sign below adds one.
            Ground("3.0", -1, 2);
            EventBase2ToLua sign = LuaSign<EventBase2ToLua>(@"
                function start() self:MyStart(-5) end
                function collide(ce)
                    local car = CS.CarHJ.GetInstance()
                    car.failedNum = car.failedNum + 1
                end", 1, new Vector3(0, 0, 10));
            LoadMapScene("map-fail");
            ClickStart();
            Host.RunFrame();

            car.transform.position = sign.transform.position;
            Host.RunFrame();
            // After one failure the run goes on.
            Assert.True(python.running);
            // Leaving the trigger lets the next placement fire collide again.
            car.transform.position = Vector3.zero;
            Host.RunFrame();
            car.transform.position = sign.transform.position;
            Host.RunFrame();

            Assert.False(python.running);
            Assert.Equal("Too many failures: the run has ended", Shown());
        }

        [Fact]
        public void FinalScoreFollowsEachMapVersion()
        {
            BuildSimulation();
            GroundInfo ground = Go("Ground", null, false).AddComponent<GroundInfo>();
            ground.mapVersion = "2.0";
            ground.SimulationTime = 100;
            // Used by "3.0": 2 × score + duration.
            ground.luaScript = new TextAsset("function luaGetFinalScore(duration, score) return score * 2 + duration end");
            ground.SensorInfo = new[]
            {
                new SensorCoefficients { sType = SensorCoefficients.SensorType.MD, minCoefficient = 0.5f, maxCoefficient = 3, coefficients = new[] { new SensorCoefficients.Coefficients { number = 2, coefficient = 1.5f } } },
                new SensorCoefficients { sType = SensorCoefficients.SensorType.CSB, minCoefficient = 0.5f, maxCoefficient = 3, coefficients = new[] { new SensorCoefficients.Coefficients { number = 0, coefficient = 0.8f }, new SensorCoefficients.Coefficients { number = 2, coefficient = 2 } } }
            };
            // Postfix formula: (score + durationScore) × MDX − MDS.
            ground.formula = "score,durationScore,+,MDX,*,MDS,-";
            ground.gameObject.SetActive(true);
            Score score = Add<Score>("Score");
            EndPoint end = Add<EndPoint>("EndPoint");
            EmptySignBase blank = Add<EmptySignBase>("Blank");
            blank.inCE = blank.outCE = new List<CollisionEvent>();
            UIPanel scorePanel = Add<UIPanel>("ScorePanel");
            UILabel shownScore = Add<UILabel>("Score", scorePanel.transform);
            Add<UILabel>("Time", scorePanel.transform);
            LoadMapScene("map-score");
            Public.instance.eventInfo = new EventInfo { roundInfo = new RoundInfo { map_url = "https://maps.example/map-js.ab" } };
            try
            {
                // "": the time left pays only once the end point is reached with every Score sign done.
                ground.mapVersion = "";
                end.eState = SignBase.EvenState.Done;
                // The end point is done but the Score sign is not: no time bonus, just the score
                // 7.
                Assert.Equal(7f, ground.GetFinalScore(40, 7));
                score.eState = SignBase.EvenState.Done;
                // 13 = 7 + a time bonus of 6, for 40 s of a 100 s limit.
                Assert.Equal(13f, ground.GetFinalScore(40, 7), 3);
                // 150 s is past the 100 s limit, so no bonus is paid.
                Assert.Equal(7f, ground.GetFinalScore(150, 7), 3);
                // With this map address the Score signs are not required: the bonus is paid while
                // score is undone.
                Public.instance.eventInfo.roundInfo.map_url = "https://maps.example/map-cz.ab";
                score.eState = SignBase.EvenState.Undone;
                Assert.Equal(13f, ground.GetFinalScore(40, 7), 3);

                // "1.1": the listed signs, counted from the last one (blank signs left out), must be done.
                ground.mapVersion = "1.1";
                ground.durationScoreTask = new[] { 0, 1 };
                // One of the two listed signs is still undone, so no bonus is paid.
                Assert.Equal(7f, ground.GetFinalScore(40, 7));
                ground.durationScoreTask = new[] { 0 };
                UnityEngine.Object.FindObjectOfType<DataControl>().signs.Last(s => s != blank).eState = SignBase.EvenState.Done;
                Assert.Equal(13f, ground.GetFinalScore(40, 7), 3);

                // "2.0": (score + time bonus) * the coefficient for no motors (below the table: its minimum) - motors.
                ground.mapVersion = "2.0";
                // (7 + 6) × 0.5 − 0 = 6.5.
                Assert.Equal(6.5f, ground.GetFinalScore(40, 7), 3);
                // One ultrasonic sensor, between the table's counts 0 and 2: the coefficient of 0.
                Add<ChaoShengBo>("Sonar");
                ground.formula = "score,CSBX,*";
                // 7 × 0.8 = 5.6.
                Assert.Equal(5.6f, ground.GetFinalScore(40, 7), 3);

                // "3.0": the map's own Lua, which the score panel applies when a run stops.
                ground.mapVersion = "3.0";
                // Points LoadGroundLua at the ground whose luaScript holds luaGetFinalScore.
                SingletonObject<LuaManager>.instance.DoString("LoadGroundLua.ground = CS.UnityEngine.GameObject.Find('Ground')");
                ClickStart();
                car.score = 7;
                ClickStart();
                Assert.False(python.running);
                Assert.Equal(1f, scorePanel.alpha);
                // The shown score follows the map's Lua: 2 × 7 + the run's time.
                Assert.Equal(7 * 2 + UnityEngine.Object.FindObjectOfType<TimeAndScore>().Time, float.Parse(shownScore.text), 3);
            }
            finally
            {
                // Public.instance is shared, so the event info is cleared for the other tests.
                Public.instance.eventInfo = null;
            }
        }

        [Fact]
        public void LoadMapLoadsTheMapBesideItsLoaderWithItsDependencies()
        {
            // A dependency bundle installed as a resource patch (listed, with its key, in the resource info).
            Launch.ResourceVersionJson info = Launch.GetLocalResInfo();
            // The bundle's key is the patch's res_id in the resource info.
            byte[] dep = EncryptAndDecode.SetEncryptorBytes(AssetBundle.Pack(new Dictionary<string, byte[]> { { "grass.png", new byte[0] } }), "dep-key".ToCharArray());
            File.WriteAllBytes(Path.Combine(TestEnvironment.StreamingAssets, "ab09"), dep);
            // The listed md5 is taken over the encrypted file as stored.
            info.patchs = info.patchs.Concat(new[] { new Launch.ResourceVersionJson.Patch { res_id = "dep-key", url = "/ab09", path = "/ab09", md5 = Utils.GetMD5HashFromByte(dep) } }).ToArray();
            // The resource info itself is stored encrypted in the file ab, and now lists the
            // dependency.
            File.WriteAllBytes(Path.Combine(TestEnvironment.StreamingAssets, "ab"), EncryptAndDecode.SetEncryptorBytes(Encoding.UTF8.GetBytes(JsonUtility.ToJson(info)), "RESOURCE_INFO_KEY_PLACEHOLDER".ToCharArray()));
            BuildSimulation();

            GameObject root = LoadMapScene("map-xx-1", "ab09");
            // One more frame lets the map appear.
            Host.RunFrame();

            GameObject ground;
            SingletonObject<LuaManager>.instance.Global.Get<LuaTable>("LoadGroundLua").Get("ground", out ground);
            // The ground is a clone of the bundle's asset, under the same root as PreLoadMap.
            Assert.Equal("map-xx-1(Clone)", ground.name);
            Assert.Same(root.transform, ground.transform.parent);
            // PreLoadMap is gone once the map has loaded.
            Assert.Null(UnityEngine.Object.FindObjectOfType<PreLoadMap>());
        }
    }
}
