// Tests of the simulation (issue 4): the built robot linked into the car, the learner's Python program
// run through DataControl's buttons and PythonControl, the robot API through UnityEngine.RCU, the HUD.
// SimulationScene builds the robot as the build scene saves it and the simulation scene's objects; other
// tests may reuse it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DalreNo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static DalreNo.Tests.TestEnvironment;

namespace DalreNo.Tests
{
    /// <summary>
    /// The robot as the build scene saves it (Toolbar.GoSimulation: RoboObj.SaveRobot, then the scene
    /// "simulation"), and the simulation scene's objects as the scene and the map would give them.
    /// </summary>
    public class SimulationScene
    {
        public GameObject Ground;
        public DataControl Data;
        public PythonControl Python;
        public UISprite SensorRows, StartBtn, DebugBtn, DataBtn;
        public TimeAndScore TimeAndScore;
        public UISprite[] TimeDigits;
        public UILabel Fps;
        public MessageBox MessageBox;
        public GameObject MessageBoxPanel, ScorePanel;
        public CarHJ Car;

        /// <summary>
        /// The robot of the tests: RCU BE-5148 with two large motors (M1, M2 inverse; a wheel on M1's
        /// axle), light P1, ultrasonic P2, touch P3, colour LED P4 and colour sensor P5, each joined to
        /// the RCU at a feature point, and one light sensor (P6) joined to nothing, and a test's more.
        /// Saved and taken into the scene "simulation" as the build scene's Simulation button does.
        /// </summary>
        public static void SaveRobot(bool withRcu = true, Action more = null)
        {
            Scene.rcu = "BE-5148";
            // "down" is a quarter turn about z and "ahead" a quarter turn about y.
            Vector3 down = new Vector3(0, 0, 90), ahead = new Vector3(0, 90, 0);
            if (withRcu)
            {
                // These seven pins are the places the other bricks give for their own pins: M1,
                // M2, BE-6306, BE-1139, the LED, BE-1141 and BE-1618. A brick whose pin matches
                // none of them is joined to nothing.
                Brick("BE-5148", new Vector3(0, 0.5f, 0), Vector3.zero, -1, false, 0,
                    Pin(-0.3f, 0.5f, 0), Pin(0.3f, 0.5f, 0), Pin(0, 0.5f, 0.3f), Pin(0, 0.5f, -0.3f), Pin(0, 0.8f, 0), Pin(0.3f, 0.5f, -0.3f), Pin(-0.3f, 0.5f, 0.3f));
            }
            Transform m1 = Brick("BE-3570", new Vector3(-0.5f, 0.5f, 0), Vector3.zero, 1, false, 0, Pin(-0.3f, 0.5f, 0), Axle(-0.7f, -1));
            // The motor's hinge and body sit on its first child; the linking test expects the
            // registered motor to be that child, with a HingeJoint.
            m1.GetChild(0).gameObject.AddComponent<Rigidbody>();
            m1.GetChild(0).gameObject.AddComponent<HingeJoint>();
            Transform m2 = Brick("BE-3570", new Vector3(0.5f, 0.5f, 0), Vector3.zero, 2, true, 0, Pin(0.3f, 0.5f, 0), Axle(0.7f, 1));
            m2.GetChild(0).gameObject.AddComponent<Rigidbody>();
            m2.GetChild(0).gameObject.AddComponent<HingeJoint>();
            // The axle holder at (-0.7, 0.5, 0) meets the end of M1's axle at x = -0.7. The
            // linking test expects this wheel to end up under motor 1's transform.
            Brick("AA-7001", new Vector3(-0.8f, 0.5f, 0), Vector3.zero, -1, false, 2,
                new FeaturePoint { feature = FeaturePoint.Feature.AxleHolder, position = new Vector3(-0.7f, 0.5f, 0) });
            Brick("BE-1139", new Vector3(0, 0.5f, -0.5f), down, 1, false, 0, Pin(0, 0.5f, -0.3f))
                .GetChild(0).gameObject.AddComponent<Light>();
            Brick("BE-6306", new Vector3(0, 0.5f, 0.5f), ahead, 2, false, 2, Pin(0, 0.5f, 0.3f));
            Brick("BE-1618", new Vector3(-0.3f, 0.5f, 0.5f), Vector3.zero, 3, false, 3, Pin(-0.3f, 0.5f, 0.3f))
                .GetChild(2).gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.1f;
            Transform led = Brick("BE-1530", new Vector3(0, 1.0f, 0), Vector3.zero, 4, false, 3, Pin(0, 0.8f, 0));
            // The LED's colour is read from this renderer on the third child.
            led.GetChild(2).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            Brick("BE-1141", new Vector3(0.3f, 0.5f, -0.5f), down, 5, false, 0, Pin(0.3f, 0.5f, -0.3f));
            // Its pin at (3, 0.5, 2.8) is far from every RCU pin, so this light sensor is the one
            // joined to nothing; the linking test expects only one GuangDian to remain.
            Brick("BE-1139", new Vector3(3, 0.5f, 3), down, 6, false, 1, Pin(3, 0.5f, 2.8f));

            // Extra bricks are added before GoSimulation, so they are saved with the rest.
            more?.Invoke();
            Toolbar toolbar = new GameObject("Toolbar").AddComponent<Toolbar>();
            toolbar.GoSimulation();
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "simulation"));
        }

        internal static FeaturePoint Pin(float x, float y, float z)
        {
            return new FeaturePoint { feature = FeaturePoint.Feature.PinHolder, position = new Vector3(x, y, z) };
        }

        static FeaturePoint Axle(float x, float direction)
        {
            // M1's axle points along -x and M2's along +x, each 0.2 long.
            return new FeaturePoint { feature = FeaturePoint.Feature.Axle, isAxis = true, length = 0.2f, position = new Vector3(x, 0.5f, 0), direction = Vector3.right * direction };
        }

        /// <summary>
        /// A brick as ModelItem.Create leaves it: the model (named as its clone, with children as the
        /// model has them), Brick with a bounding box and its feature points; the points are given
        /// in world space here and stored in the brick's space.
        /// </summary>
        internal static Transform Brick(string id, Vector3 position, Vector3 euler, int port, bool inverse, int children, params FeaturePoint[] points)
        {
            GameObject go = new GameObject(id + "(Clone)");
            go.transform.position = position;
            go.transform.eulerAngles = euler;
            // There is always at least one child, because callers take GetChild(0) even when they
            // ask for 0 children.
            for (int i = 0; i < Math.Max(children, 1); i++)
            {
                new GameObject("part" + i).transform.SetParent(go.transform, false);
            }
            Brick brick = go.AddComponent<Brick>();
            brick.boundingBox = new BoundingBox(brick) { vertexs = new Vector3[8] };
            for (int i = 0; i < 8; i++)
            {
                // Bit 0 of i picks the sign of x, bit 1 of y and bit 2 of z, so the eight corners
                // form a cube of side 0.2 around the brick's origin; for example, i = 5 (binary
                // 101) gives (-0.1, 0.1, -0.1).
                brick.boundingBox.vertexs[i] = new Vector3((i & 1) == 0 ? 0.1f : -0.1f, (i & 2) == 0 ? 0.1f : -0.1f, (i & 4) == 0 ? 0.1f : -0.1f);
            }
            Quaternion back = Quaternion.Inverse(go.transform.rotation);
            foreach (FeaturePoint point in points)
            {
                point.SetBrick(brick);
                // Offsets are turned back by the inverse rotation. For example, BE-6306 sits at
                // (0, 0.5, 0.5) with euler (0, 90, 0), so its pin at (0, 0.5, 0.3) has offset (0,
                // 0, -0.2), which is stored as about (0.2, 0, 0).
                point.position = back * (point.position - position);
                // Directions get only the rotation and not the offset, because they are vectors
                // and not places.
                point.direction = back * point.direction;
            }
            brick.featurePoints = points;
            brick.canChange = true;
            brick.port = port;
            brick.inverse = inverse;
            return go.transform;
        }

        /// <summary>
        /// The simulation scene's objects (HUD, program control, boxes, sound, the map's ground with
        /// its texture, the starting point at (3, 0, 0) facing the map's x axis, the car prefab "Car3")
        /// and the map loader's part: LoadGroundLua.ground, then DataControl.Init, which brings the car;
        /// runs until the car has linked the robot.
        /// </summary>
        public static SimulationScene Build(Texture2D groundTexture, string groundName = "map-xx01")
        {
            SimulationScene s = new SimulationScene();
            GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 10, -10);
            new GameObject("3DUI");

            s.Ground = new GameObject(groundName) { layer = LayerMask.NameToLayer("ground") };
            // With the box collider's unit size, the ground's top face is at y = -0.55 + 0.5 =
            // -0.05.
            s.Ground.transform.position = new Vector3(0, -0.55f, 0);
            s.Ground.transform.localScale = new Vector3(10, 1, 10);
            s.Ground.AddComponent<BoxCollider>();
            Material ground = new Material(Shader.Find("Standard")) { mainTexture = groundTexture };
            s.Ground.AddComponent<MeshRenderer>().sharedMaterial = ground;
            StartingPoint start = new GameObject("StartingPoint").AddComponent<StartingPoint>();
            start.transform.position = new Vector3(3, 0, 0);
            start.transform.eulerAngles = new Vector3(0, 90, 0);

            GameObject car = new GameObject("Car3");
            // The car is inactive while its components are added, so none of them wakes before all
            // of them are there.
            car.SetActive(false);
            car.AddComponent<Rigidbody>();
            car.AddComponent<CarHJ>();
            car.AddComponent<MoveCarUseMouse>();
            Host.SetResource("Prefab/Car/Car3", car);
            car.SetActive(true);
            LizardLightPrefab();

            SoundTool sound = new GameObject("SoundTool").AddComponent<SoundTool>();
            Set(sound, "audioSource", sound.gameObject.AddComponent<AudioSource>());
            s.MessageBox = Box<MessageBox>("MessageBox", false);
            Box<ConfirmBox>("ConfirmBox", true);
            s.MessageBoxPanel = Panel("MessageBoxPanel", "Title", "Message", "OK");
            s.ScorePanel = Panel("ScorePanel", "Score", "Time");

            GameObject panel = new GameObject("DataPanel");
            panel.SetActive(false);
            s.Data = panel.AddComponent<DataControl>();
            s.SensorRows = Widget<UISprite>("SensorData", panel.transform);
            // The sensor panel starts hidden, matching the cleared SensorData_state; the Data
            // button shows it.
            s.SensorRows.alpha = 0;
            Widget<UISprite>("Switch", Widget<UISprite>("Bar", s.SensorRows.transform).transform);
            UISprite content = Widget<UISprite>("Content", s.SensorRows.transform);
            for (int i = 0; i < 14; i++)
            {
                UISprite row = Widget<UISprite>("Row" + i, content.transform);
                Widget<UILabel>("Name", row.transform);
                Widget<UILabel>("Value", Widget<UISprite>("ValueBg", row.transform).transform);
            }
            Set(s.Data, "sensorData", s.SensorRows);
            Set(s.Data, "miniMap", Widget<UITexture>("MiniMap", panel.transform));
            Set(s.Data, "sensorClose", Widget<UISprite>("SensorClose", panel.transform));
            Set(s.Data, "sensorTitle", Widget<UILabel>("SensorTitle", panel.transform));
            Set(s.Data, "userName", Widget<UILabel>("UserName", panel.transform));
            Set(s.Data, "maps", Widget<UISprite>("Maps", panel.transform));
            Set(s.Data, "uiCamera", Widget<Camera>("UICamera", panel.transform));
            Set(s.Data, "confirmBox", UnityEngine.Object.FindObjectOfType<ConfirmBox>());
            GameObject ai = Widget<UISprite>("AICameraUI", panel.transform).gameObject;
            Set(s.Data, "aiCameraUI", ai);
            // Each sprite is named after its button minus "Btn", for example "start". The debug
            // test checks it turning to "stop" during a run.
            foreach (string button in new[] { "startBtn", "dataBtn", "programBtn", "buildBtn", "debugBtn", "backBtn", "mapBtn" })
            {
                UISprite sprite = Widget<UISprite>(button, panel.transform);
                sprite.spriteName = button.Replace("Btn", "");
                sprite.gameObject.AddComponent<UIButton>();
                sprite.gameObject.AddComponent<BoxCollider>();
                Set(s.Data, button, sprite);
            }
            s.StartBtn = (UISprite)Get(s.Data, "startBtn");
            s.DebugBtn = (UISprite)Get(s.Data, "debugBtn");
            s.DataBtn = (UISprite)Get(s.Data, "dataBtn");
            s.TimeAndScore = Widget<TimeAndScore>("TimeAndScore", panel.transform);
            // Six time digits are made; the tests compare only the first four with Time in the
            // format "0000".
            s.TimeDigits = Enumerable.Range(0, 6).Select(i => Widget<UISprite>("t" + i, s.TimeAndScore.transform)).ToArray();
            Set(s.TimeAndScore, "times", s.TimeDigits);
            Set(s.TimeAndScore, "scores", Enumerable.Range(0, 4).Select(i => Widget<UISprite>("s" + i, s.TimeAndScore.transform)).ToArray());
            Set(s.TimeAndScore, "colon", new[] { Widget<UISprite>("colon", s.TimeAndScore.transform) });
            Set(s.TimeAndScore, "timeBg", Widget<UISprite>("timeBg", s.TimeAndScore.transform));
            Set(s.TimeAndScore, "scorebg", Widget<UISprite>("scoreBg", s.TimeAndScore.transform));
            Set(s.Data, "timeAndScore", s.TimeAndScore);
            s.Data.tvFpsInfo = s.Fps = Widget<UILabel>("FPS", panel.transform);
            panel.SetActive(true);
            s.Python = new GameObject("PythonControl").AddComponent<PythonControl>();

            // The first frame starts the scene's components; after it, the Lua ground is set and
            // Init brings the car. The six frames that follow let the car link the robot.
            Host.RunFrame();
            // The ground name is placed inside single quotes in Lua source, so it must not contain
            // one.
            LuaManager.instance.DoString("LoadGroundLua.ground = CS.UnityEngine.GameObject.Find('" + groundName + "')");
            s.Data.Init();
            for (int i = 0; i < 6; i++)
            {
                Host.RunFrame();
            }
            s.Car = CarHJ.GetInstance();
            return s;
        }

        /// <summary>
        /// Sets the learner's program as the editor leaves it in Lua, clicks Start (or Debug), and
        /// waits for the engine's start-up import that PythonControl.Start began.
        /// </summary>
        public void Run(string python, bool debug = false)
        {
            // The program reaches Lua through a global and is not pasted into the Lua source, so
            // its quotes and newlines arrive unchanged.
            LuaManager.instance.LuaEnvInstance.Global.Set("pyText", python);
            LuaManager.instance.DoString("Program.python = pyText");
            Microsoft.Scripting.Hosting.ScriptScope scope = (Microsoft.Scripting.Hosting.ScriptScope)Get(Python, "scope");
            Assert.True(Host.RunUntil(() => scope.ContainsVariable("ZALDANOThread"), 30));
            (debug ? DebugBtn : StartBtn).gameObject.SendMessage("OnClick");
        }

        public UILabel Label(GameObject panel, string name)
        {
            return panel.transform.Find(name).GetComponent<UILabel>();
        }

        static T Box<T>(string name, bool cancel) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<UISprite>();
            T box = go.AddComponent<T>();
            Set(box, "titleLabel", Widget<UILabel>("Title", go.transform));
            Set(box, "messageLabel", Widget<UILabel>("Message", go.transform));
            UISprite ok = Widget<UISprite>("OK", go.transform);
            Widget<UILabel>("Label", ok.transform);
            Set(box, "okButton", ok);
            if (cancel)
            {
                UISprite no = Widget<UISprite>("Cancel", go.transform);
                Widget<UILabel>("Label", no.transform);
                Set(box, "cancelButton", no);
            }
            go.SetActive(true);
            return box;
        }

        static GameObject Panel(string name, params string[] labels)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<UIPanel>().alpha = 0;
            foreach (string label in labels)
            {
                Widget<UILabel>(label, go.transform);
            }
            return go;
        }

        internal static T Widget<T>(string name, Transform parent) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        public static T[] FindAll<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectsOfType<T>();
        }

    }

    public class SimulationTests : IDisposable
    {
        readonly List<string> log = new List<string>();

        public SimulationTests()
        {
            TestEnvironment.StartLua();
            RoboObj.robot = null;
            RoboObj.carName = null;
            // The sensor panel's shown state outlives a test (PlayerPrefs); each test starts hidden.
            PlayerPrefs.DeleteKey("SensorData_state");
            PlayerPrefs.DeleteKey("SensorData_pos");
            PlayerPrefs.DeleteKey("AICameraUI_pos");
            // The threaded log event can fire off the main thread, so the list is only touched
            // under its lock.
            Application.logMessageReceivedThreaded += Log;
        }

        public void Dispose()
        {
            PythonControl python = UnityEngine.Object.FindObjectOfType<PythonControl>();
            if (python != null && python.running)
            {
                python.StopPy();
            }
            // The handler is removed before Reset, so later logging does not land in this test's
            // list.
            Application.logMessageReceivedThreaded -= Log;
            Host.Reset();
            RoboObj.robot = null;
            RoboObj.DestroyOri();
        }

        void Log(string text, string stack, LogType type)
        {
            lock (log)
            {
                log.Add(text);
            }
        }

        string LastLog(string prefix)
        {
            lock (log)
            {
                // This returns null when no line matches, so callers test for null unless a line
                // is already known to exist.
                return log.LastOrDefault(l => l.StartsWith(prefix));
            }
        }

        /// <summary>
        /// A ground texture whose left half (x below 0 in the world) is dark and right half light.
        /// </summary>
        static Texture2D DarkAndLight()
        {
            // Pixel 0 is black and pixel 1 is white.
            Texture2D texture = new Texture2D(2, 1);
            texture.SetPixel(0, 0, Color.black);
            texture.SetPixel(1, 0, Color.white);
            texture.Apply();
            return texture;
        }

        [Fact]
        public void LinkingKeepsTheConnectedBricksAndRegistersEachPartOnItsPort()
        {
            SimulationScene.SaveRobot();
            SimulationScene s = SimulationScene.Build(DarkAndLight());
            CarHJ car = s.Car;

            Assert.Equal(new[] { 1, 2 }, car.motors.Keys.ToArray());
            Assert.Equal("BE-3570(Clone)", car.motors[1].transform.parent.name);
            Assert.NotNull(car.motors[1].GetComponent<HingeJoint>());
            Assert.True(car.motors[2].inverse);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, car.pSensors.Keys.ToArray());
            Assert.IsType<GuangDian>(car.pSensors[1]);
            // Sensor components sit on a given child of their brick: the sonar on the second child
            // and the touch sensor on the third.
            Assert.Equal("part1", car.pSensors[2].name);
            Assert.IsType<ChaoShengBo>(car.pSensors[2]);
            Assert.Equal("part2", car.pSensors[3].name);
            Assert.IsType<ChuPeng>(car.pSensors[3]);
            Assert.IsType<CaiDeng>(car.pSensors[4]);
            Assert.IsType<YanSe>(car.pSensors[5]);
            // The brick joined to nothing is dropped; the wheel follows the motor's hinge; no linking
            // helper is left.
            Assert.Equal(1, SimulationScene.FindAll<GuangDian>().Length);
            // Nine bricks: the RCU, two motors, the wheel and five sensors. P6 is not among them.
            Assert.Equal(9, car.GetComponentsInChildren<Brick>().Length);
            Assert.Equal(car.motors[1].transform, car.GetComponentsInChildren<Brick>().First(b => b.name.StartsWith("AA-7001")).transform.parent);
            // No LinkInfo or BuildTrigger may remain after linking.
            Assert.Empty(SimulationScene.FindAll<LinkInfo>());
            Assert.Empty(SimulationScene.FindAll<BuildTrigger>());
            // On a "map-xx" ground the lizard light sits beside the RCU; the car stands on the start.
            Assert.Single(RoboObj.robot.GetComponentsInChildren<XiYi>());
            Assert.Equal(new Vector3(3, 0, 0), car.transform.position);
            Assert.Same(car.transform, RoboObj.robot.transform.parent);
        }

        [Fact]
        public void ALinkTriggerForgetsAFeaturePointThatLeftIt()
        {
            // The two cubes of side 0.15 stand 0.1 apart, so their triggers overlap. The kinematic
            // rigidbody lets Unity send trigger events without the cubes falling.
            BuildTrigger[] triggers = new[] { Vector3.zero, new Vector3(0.1f, 0, 0) }.Select(at =>
            {
                GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
                go.transform.position = at;
                go.transform.localScale = Vector3.one * 0.15f;
                go.AddComponent<Rigidbody>().isKinematic = true;
                Collider co = go.GetComponent<BoxCollider>();
                co.isTrigger = true;
                // Each collider is mapped to its feature point in the static cbs; it is cleared at
                // the end so other tests start without these entries.
                BuildTrigger.cbs.Add(co, SimulationScene.Pin(at.x, at.y, at.z));
                return go.AddComponent<BuildTrigger>();
            }).ToArray();
            Collider other = triggers[1].GetComponent<Collider>();
            Host.RunFrame();
            Assert.Equal(new[] { other }, triggers[0].colliders);

            // Moved to x = 1, the cube no longer overlaps, and the other trigger must drop it.
            other.transform.position = new Vector3(1, 0, 0);
            Host.RunFrame();
            Assert.Empty(triggers[0].colliders);
            BuildTrigger.cbs.Clear();
        }

        [Fact]
        public void ThePythonProgramDrivesTheRobotThroughRcuAndTheHudShowsIt()
        {
            SimulationScene.SaveRobot();
            SimulationScene s = SimulationScene.Build(DarkAndLight());
            Transform sonar = s.Car.pSensors[2].transform;
            GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
            wall.layer = LayerMask.NameToLayer("ground");
            // The wall is 3 units ahead of the sonar on z, on the ground layer so that it can be
            // hit.
            wall.transform.position = sonar.position + new Vector3(0, 0, 3f);
            // The sensor panel is opened so that its rows fill during the run.
            s.DataBtn.gameObject.SendMessage("OnClick");

            s.Run(@"def main():
    jmdrcu.SetMotor(1, 50)
    jmdrcu.SetMotor(2, 50)
    jmdrcu.Set3CLed(4, 2)
    jmdrcu.SetLizard(3)
    jmdrcu.SetMp3Play(2)
    while True:
        print('sensors %d %d' % (jmdrcu.GetUltrasound(2), jmdrcu.GetLightSensor(1)))
        jmdrcu.SetWaitForTime(0.02)
main()");
            Assert.True(Host.RunUntil(() => LastLog("sensors 50 4095") != null, 30), string.Join("\n", log));
            HingeJoint[] joints = s.Car.motors.Values.Select(m => m.GetComponent<HingeJoint>()).ToArray();
            // M1 and M2 get the same speed from the program; the sign differs only because M2 is
            // inverse.
            Assert.Equal(350f, joints[0].motor.targetVelocity);
            Assert.Equal(-350f, joints[1].motor.targetVelocity);
            Assert.Equal(Color.green, s.Car.pSensors[4].transform.GetChild(2).GetComponent<MeshRenderer>().material.color);
            Assert.Equal(Color.blue, s.Car.GetColor());
            Assert.Equal("2", SoundTool.GetInstance().AudioSource_Beep.clip.name);

            // Over the dark half the light sensor reads 0.
            s.Car.transform.position = new Vector3(-3, 0, 0);
            Assert.True(Host.RunUntil(() => LastLog("sensors")?.EndsWith(" 0") == true, 10));
            Host.RunFrame();
            string[] rows = s.SensorRows.GetComponentsInChildren<UILabel>().Where(l => l.name == "Value").Select(l => l.text).ToArray();
            Assert.Equal(new[] { "50", "50", "0   1", "888", "0", "2", "8" }, rows.Take(7).ToArray());
            Assert.True(s.TimeAndScore.Time > 0);
            Assert.Equal(((int)s.TimeAndScore.Time).ToString("0000"), string.Concat(s.TimeDigits.Take(4).Select(d => d.spriteName)));
            Assert.True(Host.RunUntil(() => s.Fps.text == "50", 5));

            // One program runs on one RCU thread. A second Start click stops it, and the join
            // waits up to 5000 ms.
            Thread[] threads = RCU.threads.ToArray();
            Assert.Single(threads);
            s.StartBtn.gameObject.SendMessage("OnClick");
            Assert.True(threads[0].Join(5000));
            Assert.False(s.Python.running);
            Assert.Equal(0f, joints[0].motor.targetVelocity);
            Assert.Equal(1f, s.ScorePanel.GetComponent<UIPanel>().alpha);
            Assert.Equal("0", s.Label(s.ScorePanel, "Score").text);
            Assert.Equal(s.TimeAndScore.Time.ToString("0.00"), s.Label(s.ScorePanel, "Time").text);
            // Logging after the stop leaves the stop flag set; the next run clears it. Stopped again
            // before its program has started, nothing of it runs.
            RCU.DebugLog(1);
            Assert.True(new RCU().GetStop());
            s.StartBtn.gameObject.SendMessage("OnClick");
            Assert.False(new RCU().GetStop());
            s.StartBtn.gameObject.SendMessage("OnClick");
            // After a start and an immediate stop, no thread may appear within the limit.
            Assert.False(Host.RunUntil(() => RCU.threads.Count > 0, 2));
        }

        [Fact]
        public void AnEmptyProgramIsNotRunAndARaisingOneShowsItsError()
        {
            // It is loaded before the scene, so the engine starts with this broken assembly
            // present; both runs below must still behave.
            LoadPluginWithAMissingBase();
            SimulationScene.SaveRobot();
            SimulationScene s = SimulationScene.Build(DarkAndLight());

            // An empty program never starts and only shows the message box.
            s.Run("");
            Assert.False(s.Python.running);
            Assert.Equal("The robot has not been programmed", s.MessageBox.message);

            // The error is raised at module level, before main is called.
            s.Run("def main():\n    pass\nraise ValueError('boom')\nmain()");
            Assert.True(s.Python.running);
            Assert.True(Host.RunUntil(() => s.MessageBoxPanel.GetComponent<UIPanel>().alpha == 1, 30));
            Assert.Contains("ValueError: boom", s.Label(s.MessageBoxPanel, "Message").text);
            Assert.False(s.Python.running);
            Assert.Equal(0f, s.ScorePanel.GetComponent<UIPanel>().alpha);
        }

        [Fact]
        public void TheRecursionGuardStopsTheRunAndTellsWhy()
        {
            SimulationScene.SaveRobot();
            SimulationScene s = SimulationScene.Build(DarkAndLight());

            // Nothing printed yet: the box tells why without a last line.
            s.Run("def down(n):\n    return down(n + 1)\ndef main():\n    down(0)\nmain()");
            Assert.True(Host.RunUntil(() => s.MessageBoxPanel.GetComponent<UIPanel>().alpha == 1, 30));
            Assert.False(s.Python.running);
            Assert.Equal("Maximum recursion depth exceeded\n", s.Label(s.MessageBoxPanel, "Message").text);
            // The box is hidden again, so the next wait sees it open anew.
            s.MessageBoxPanel.GetComponent<UIPanel>().alpha = 0;

            s.Run("def down(n):\n    return down(n + 1)\ndef main():\n    print('going down')\n    down(0)\nmain()");

            Assert.True(Host.RunUntil(() => s.MessageBoxPanel.GetComponent<UIPanel>().alpha == 1, 30));
            Assert.False(s.Python.running);
            Assert.StartsWith("Maximum recursion depth exceeded\ngoing down", s.Label(s.MessageBoxPanel, "Message").text);

            // Overflowing before main is started stops the run once; it is not started again.
            s.Run("def down(n):\n    return down(n + 1)\ndown(0)\ndef main():\n    pass\nmain()");
            Assert.True(Host.RunUntil(() => LastLog("source.Execute") != null && !s.Python.running, 10));
            // This wait must fail: a run that restarts shows up as running again or as a second
            // "source.Execute" line.
            Assert.False(Host.RunUntil(() => { lock (log) { return s.Python.running || log.Count(l => l.StartsWith("source.Execute")) > 1; } }, 2));
        }

        // A plug-in assembly, loaded as editor and plug-in folders are, with a type whose base class's
        // assembly is absent.
        static void LoadPluginWithAMissingBase()
        {
            // A GUID in each folder name keeps runs from writing over each other's assemblies.
            string dir = Path.Combine(Path.GetTempPath(), "dalreno-plugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string baseDll = Path.Combine(dir, "PluginBase.dll"), plugin = Path.Combine(dir, "Plugin.dll");
            Microsoft.CSharp.CSharpCodeProvider compiler = new Microsoft.CSharp.CSharpCodeProvider();
            compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = baseDll }, "public class PluginBase {}");
            compiler.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new[] { baseDll }) { OutputAssembly = plugin }, "public class Plugin : PluginBase {}");
            // Deleting the base after compiling leaves Plugin.dll loadable while its Plugin type
            // cannot resolve its base class; the type only fails once something asks for it.
            File.Delete(baseDll);
            Assembly.LoadFrom(plugin);
        }

        [Fact]
        public void ADebugRunLeavesTheCarWhereItIsAndEndsWithoutTheScorePanel()
        {
            SimulationScene.SaveRobot();
            SimulationScene s = SimulationScene.Build(DarkAndLight());
            s.Car.transform.position = new Vector3(1, 0, 2);

            s.Run("def main():\n    while True:\n        jmdrcu.SetWaitForTime(0.02)\nmain()", true);
            Assert.True(Host.RunUntil(() => RCU.threads.Count == 1, 30));
            Assert.Equal("stop", s.DebugBtn.spriteName);
            Assert.Equal(new Vector3(1, 0, 2), s.Car.transform.position);
            s.DebugBtn.gameObject.SendMessage("OnClick");

            Assert.False(s.Python.running);
            Assert.Empty(RCU.threads);
            Assert.Equal(0f, s.ScorePanel.GetComponent<UIPanel>().alpha);
        }

        [Fact]
        public void WithoutAnRcuTheStartButtonAsksForOne()
        {
            SimulationScene.SaveRobot(false);
            SimulationScene s = SimulationScene.Build(DarkAndLight());

            s.Run("def main():\n    pass\nmain()");

            Assert.False(s.Python.running);
            Assert.Equal("Please add an RCU to the robot", s.MessageBox.message);
            Assert.Empty(s.Car.GetComponentsInChildren<Brick>());
        }

        // A mini servo (P4, its hinge in its first child) and the AI camera (preview camera, camera it
        // reads), joined at the LED's pin.
        static void ServoAndAiCamera()
        {
            // The servo is on port 4 at the LED's pin, the RCU's fifth; the tests take pSensors[4]
            // as this Motor.
            Transform servo = SimulationScene.Brick("BE-9519", new Vector3(0, 1.1f, 0.3f), Vector3.zero, 4, false, 0, SimulationScene.Pin(0, 0.8f, 0));
            servo.GetChild(0).gameObject.AddComponent<Rigidbody>();
            servo.GetChild(0).gameObject.AddComponent<HingeJoint>();
            // Port -1 registers the AI camera under key -1. Both of its children get a camera with
            // a 256 × 256 target.
            Transform cam = SimulationScene.Brick("aicam", new Vector3(0, 1, 0.8f), Vector3.zero, -1, false, 2, SimulationScene.Pin(0, 0.8f, 0));
            for (int i = 0; i < 2; i++)
            {
                cam.GetChild(i).gameObject.AddComponent<Camera>().targetTexture = new RenderTexture(256, 256, 0);
            }
        }

        [Fact]
        public void SteppersAndTheMiniServoStopWhenTheirJointHasMadeTheTravelAndHoldIt()
        {
            SimulationScene.SaveRobot(true, ServoAndAiCamera);
            SimulationScene s = SimulationScene.Build(DarkAndLight());
            s.Run("def main():\n    jmdrcu.SetMotorStraightAngle(1, 2, 50, 200)\n    jmdrcu.SetServo(1, 120)\n    print('set')\n    while True:\n        jmdrcu.SetWaitForTime(0.02)\nmain()");
            Assert.True(Host.RunUntil(() => LastLog("set") != null, 30));
            Host.RunFrame();
            HingeJoint[] joints = { s.Car.motors[1].hj, s.Car.motors[2].hj, ((Motor)s.Car.pSensors[4]).hj };
            Assert.Equal(new[] { 350f, -350f, -450.9375f }, joints.Select(j => j.motor.targetVelocity));

            // The engine would turn each joint at its target velocity: the steppers stop once 200
            // degrees are travelled, the servo at 120 (hinge -45); then the joint is held.
            for (int f = 0; f < 40; f++)
            {
                foreach (HingeJoint j in joints)
                {
                    // Each joint is turned by velocity times deltaTime, so the stop checks see the
                    // travel a real joint would make.
                    j.transform.Rotate(new Vector3(0, j.motor.targetVelocity * Time.deltaTime, 0));
                }
                Host.RunFrame();
            }
            Assert.Equal(new[] { 0f, 0f, 0f }, joints.Select(j => j.motor.targetVelocity));
            // 157 is 360 - 203, mirrored because M2 is inverse. 315 is the servo's hinge angle of
            // -45, because localEulerAngles reads back in the range 0 to 360.
            Assert.Equal(new[] { 203f, 157f, 315f }, joints.Select(j => Mathf.Round(j.transform.localEulerAngles.y)));
            // The joint is turned 30 degrees by hand; one frame later it is back at 203, which
            // shows that the reached angle is held.
            joints[0].transform.Rotate(new Vector3(0, 30, 0));
            Host.RunFrame();
            Assert.Equal(203f, Mathf.Round(joints[0].transform.localEulerAngles.y));

            // Speed 0 leaves the steppers still; the servo set without a duration turns at its fixed rate.
            RCU.SetMotorStraightAngle(1, 2, 0, 90);
            ((Motor)s.Car.pSensors[4]).SetSmall(0, 0, false);
            Host.RunFrame();
            Assert.Equal(new[] { 0f, 0f, 650f }, joints.Select(j => j.motor.targetVelocity));
        }

        [Fact]
        public void TheProgramReadsTouchAiCameraClockAndRandomAndDrivesTheSound()
        {
            SimulationScene.SaveRobot(true, ServoAndAiCamera);
            // The signs are placed before Build, so they exist when the scene and the car start.
            new GameObject("7").AddComponent<SignBase>().transform.position = new Vector3(3, 1, 3);
            new GameObject("9").AddComponent<SignBase>().transform.position = new Vector3(3, 1, 0.5f);
            SimulationScene s = SimulationScene.Build(DarkAndLight());
            GameObject panel = (GameObject)Get(s.Data, "aiCameraUI");
            UITexture image = SimulationScene.Widget<UITexture>("Image", panel.transform);
            UILabel value = SimulationScene.Widget<UILabel>("Value", image.transform);
            UILabel title = SimulationScene.Widget<UILabel>("Title", panel.transform);
            SimulationScene.Widget<UISprite>("Switch", panel.transform);
            SimulationScene.Widget<UIWidget>("AI", panel.transform);
            // The AI camera sees a dark line a little left of the middle.
            Camera[] cameras = s.Car.pSensors[-1].GetComponentsInChildren<Camera>();
            Texture2D line = new Texture2D(256, 1);
            for (int x = 0; x < 256; x++)
            {
                line.SetPixel(x, 0, x >= 100 && x < 140 ? Color.black : Color.white);
            }
            // Columns 100 to 139 are black and the rest are white. The second camera's texture is
            // the one that gets read.
            Graphics.Blit(line, cameras[1].targetTexture);
            // The panels were dragged to fractional places, saved as their drag end saves them.
            PlayerPrefs.SetString("SensorData_pos", 10.5f + "," + -20.25f);
            PlayerPrefs.SetString("AICameraUI_pos", 30.5f + "," + -40.75f);
            s.DataBtn.gameObject.SendMessage("OnClick");
            Assert.Equal(new Vector3(10.5f, -20.25f, 0), s.SensorRows.transform.localPosition);
            Assert.Equal(new Vector3(30.5f, -40.75f, 0), panel.transform.localPosition);
            GameObject box = GameObject.CreatePrimitive(PrimitiveType.Cube);
            box.layer = 8;
            box.GetComponent<BoxCollider>().isTrigger = true;
            // The trigger box covers the touch sensor's collider, so the first reading is pressed.
            box.transform.position = s.Car.pSensors[3].transform.position;

            s.Run(@"def main():
    jmdrcu.SetInBeep(1)
    print('once %s %d %d' % (jmdrcu.DebugLog(7), jmdrcu.GetRandom(2, 2), jmdrcu.GetRandom(5, 1)))
    while True:
        print('now %d %d %d %d %d' % (jmdrcu.GetTouch(3), jmdrcu.GetAICamData(1), jmdrcu.GetAICamData(4), jmdrcu.GetAICamData(5), jmdrcu.GetSignID()))
        jmdrcu.SetWaitForTime(0.02)
main()");
            // Offset = left part 28 - right part 11; sign 7 is the nearest in view (9 is behind).
            Assert.True(Host.RunUntil(() => LastLog("now 1 17 11 28 7") != null, 30));
            Assert.Equal("once False 2 0", LastLog("once"));
            Assert.Equal("AI camera", title.text);
            Assert.Equal("28 17 11 7", value.text);
            AudioSource beep = SoundTool.GetInstance().AudioSource_Beep;
            Assert.True(beep.isPlaying && beep.loop && beep.clip.name == "beep");
            RCU.SetMp3Suspend();
            Assert.True(Host.RunUntil(() => !beep.isPlaying, 1));

            // The box leaves the touch sensor; a click on it presses it.
            box.transform.position = Vector3.one * 50;
            // LastLog is not null here, because "now 1 ..." was logged before.
            Assert.True(Host.RunUntil(() => LastLog("now ").StartsWith("now 0"), 10));
            // A mouse press at the sensor's screen point must also count as a touch.
            Host.SetMousePosition(Camera.main.WorldToScreenPoint(s.Car.pSensors[3].transform.position));
            Host.SetMouseButton(0, true);
            Assert.True(Host.RunUntil(() => LastLog("now ").StartsWith("now 1"), 10));
            Host.SetMouseButton(0, false);
            RCU.SetSysTime();
            Host.RunFrame();
            Assert.Equal(20f, RCU.GetSysTime());
        }

        [Fact]
        public void AnAiCameraWithOneCameraRaisesNothing()
        {
            // The brick has only one child, so the AI camera gets one camera instead of two.
            SimulationScene.SaveRobot(true, () => SimulationScene.Brick("aicam", new Vector3(0, 1, 0.8f), Vector3.zero, -1, false, 1, SimulationScene.Pin(0, 0.8f, 0))
                .GetChild(0).gameObject.AddComponent<Camera>());
            SimulationScene s = SimulationScene.Build(DarkAndLight());

            Assert.IsType<AICamera>(s.Car.pSensors[-1]);
            // With one camera, no IndexOutOfRangeException may be logged.
            Assert.DoesNotContain(log, l => l.StartsWith("IndexOutOfRangeException"));
        }

        [Fact]
        public void HomeButtonGoesBackToTheHomePageAndAsksForTheLearnersEvents()
        {
            SimulationScene.SaveRobot();
            SimulationScene s = SimulationScene.Build(DarkAndLight());
            WebCam webCam = new GameObject("WebCam").AddComponent<WebCam>();
            Set(webCam, "titleLab", webCam.gameObject.AddComponent<UILabel>());
            Set(webCam, "texture", webCam.gameObject.AddComponent<UITexture>());
            Host.RunFrame();
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Temp"));
            Server.Game.Events.Add(new EventInfo { event_id = "7", event_title = "City race" });
            Public.instance.userInfo = new UserInfo { id = "42", token = "token-42" };
            Public.instance.previousScene = new List<string> { "homepage" };
            // The home scene's panel, as the scene asset gives it.
            UIPanel home = null;
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, LoadSceneMode> homeScene = (scene, mode) =>
            {
                home = new GameObject("HomePanel").AddComponent<UIPanel>();
                home.alpha = 0;
            };
            // The handler is removed in the finally block, so later scene loads in other tests add
            // no panel.
            SceneManager.sceneLoaded += homeScene;
            try
            {
                s.Data.BackHomepage(s.Data.gameObject);

                Assert.True(Host.RunUntil(() => home != null && home.alpha == 1));
                Assert.Equal("homepage", SceneManager.GetActiveScene().name);
                XLua.LuaTable panel = LuaManager.instance.Global.Get<XLua.LuaTable>("HomePanel");
                LitJson.JsonData events = null;
                Assert.True(Host.RunUntil(() => { panel.Get("events", out events); return events != null; }));
                Assert.Equal("City race", (string)events[0]["event_title"]);
            }
            finally
            {
                SceneManager.sceneLoaded -= homeScene;
                // Static state set above is cleared, so it does not leak into other tests.
                Server.Game.Events.Clear();
                Public.instance.userInfo = null;
                Public.instance.previousScene = null;
            }
        }

        [Fact]
        public void LeavingTheTrackStopsTheRunWithItsMessage()
        {
            // The wheel's part on the ground has a mesh collider, as the model gives it.
            SimulationScene.SaveRobot(true, () => SimulationScene.FindAll<Brick>().First(b => b.name.StartsWith("AA-7001")).transform.GetChild(1)
                .gameObject.AddComponent<MeshCollider>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(0.2f, 1.2f, 0.2f)) });
            MsgBox msg = new GameObject("MsgBox").AddComponent<MsgBox>();
            Set(msg, "lab", msg.gameObject.AddComponent<UILabel>());
            SimulationScene.Widget<UILabel>("Value", new GameObject("FPSLabel").AddComponent<UILabel>().transform);
            GameObject field = new GameObject("Field");
            field.AddComponent<GroundInfo>().mapVersion = "";
            GameObject track = GameObject.CreatePrimitive(PrimitiveType.Cube);
            // A thin track on the OffTrack layer, under Field, carries the same dark and light
            // texture.
            track.layer = LayerMask.NameToLayer("OffTrack");
            track.transform.SetParent(field.transform);
            track.transform.localScale = new Vector3(10, 0.01f, 10);
            track.GetComponent<MeshRenderer>().material.mainTexture = DarkAndLight();
            SimulationScene s = SimulationScene.Build(DarkAndLight());

            s.Run("def main():\n    while True:\n        jmdrcu.SetWaitForTime(0.02)\nmain()");
            Assert.True(Host.RunUntil(() => RCU.threads.Count == 1, 30));
            // For 2 s the probes (wheel, above the car) learn what they rest on.
            for (int f = 0; f < 110; f++)
            {
                Host.RunFrame();
            }
            // Two OffTrack probes must exist by now, and the program must still be running.
            Assert.True(s.Python.running && SimulationScene.FindAll<OffTrack>().Length == 2);
            // The car is moved over the dark half; within two frames the run must stop with its
            // message.
            s.Car.transform.position = new Vector3(-3, 0, 0);
            Host.RunFrame();
            Host.RunFrame();
            Assert.False(s.Python.running);
            Assert.Equal("Off the road", msg.GetComponent<UILabel>().text);
        }
    }
}
