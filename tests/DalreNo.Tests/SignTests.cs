// Tests of the traffic signs (issue 6, first half): first-generation signs (EventBase) and second-generation
// signs (SignBase) on one road each, armed by CarHJ.Run and driven by a linked car whose motors the program sets.
using System.Reflection;
using UnityEngine;
using Xunit;
using static DalreNo.Tests.TestEnvironment;

namespace DalreNo.Tests
{
    public class SignTests
    {
        static readonly Vector3 Square = new Vector3(3, 2, 4), Line = new Vector3(3, 2, 0.4f), Side = new Vector3(0.4f, 2, 4);
        CarHJ car;
        UILabel msg;

        // The simulation scene as the map loading leaves it: a linked robot (two large motors, a colour LED)
        // under the car, the MsgBox label, SoundTool, and the map's signs taken by DataControl.Init.
        void BuildScene(System.Action buildMap)
        {
            TestEnvironment.StartLua();
            SingletonObject<LocalizationManager>.instance.LoadLocalesFile("en");
            GameObject robot = new GameObject("robot");
            for (int port = 1; port <= 2; port++)
            {
                Brick motor = Child(robot, "BE-3570", Vector3.zero).AddComponent<Brick>();
                motor.port = port;
                Child(motor.gameObject, "axle", Vector3.zero).AddComponent<HingeJoint>();
            }
            Brick lamp = Child(robot, "BE-1530", Vector3.zero).AddComponent<Brick>();
            lamp.port = 1;
            for (int i = 0; i < 3; i++)
            {
                Child(lamp.gameObject, "part" + i, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            }
            RoboObj.robot = robot;
            RoboObj.switchMap = true;
            GameObject ui = new GameObject("UI");
            ui.AddComponent<SoundTool>();
            msg = Child(ui, "msg", Vector3.zero).AddComponent<UILabel>();
            Set(ui.AddComponent<MsgBox>(), "lab", msg);
            ui.AddComponent<PythonControl>().enabled = false;
            DataControl data = ui.AddComponent<DataControl>();
            data.enabled = false;
            GameObject body = new GameObject("Car");
            body.AddComponent<Rigidbody>();
            body.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1.5f);
            car = body.AddComponent<CarHJ>();
            buildMap();
            data.Init();
            for (int i = 0; i < 5; i++)
            {
                Host.RunFrame();
            }
            car.Run();
        }

        static T Sign<T>(float z) where T : SignBase
        {
            GameObject go = Child(null, typeof(T).Name, new Vector3(0, 0, z));
            Child(go, "label", Vector3.up).AddComponent<TextMesh>();
            return go.AddComponent<T>();
        }

        // A road sign with the car's pad under it and its exit line 2 ahead.
        static T ExitSign<T>(float z) where T : SignBase
        {
            T sign = Sign<T>(z);
            Set(sign, "bottom", Zone<CarCollision>(sign, Vector3.zero, Square));
            Set(sign, "outCollider", Zone<CarCollision>(sign, Vector3.forward * 2, Line));
            return sign;
        }

        // The sign's own trigger (e.g. the line beyond a stop zone), on the sign's object.
        static void OwnTrigger(Component sign, Vector3 center, Vector3 size)
        {
            BoxCollider box = sign.gameObject.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = center;
            box.size = size;
        }

        static void AssertReset(params SignBase[] signs)
        {
            foreach (SignBase s in signs)
            {
                Assert.False(s.start);
                Assert.Equal(SignBase.EvenState.NotStarted, s.eState);
            }
        }

        void Wait(float seconds)
        {
            car.Stop();
            for (float t = 0; t < seconds; t += Host.FrameStep)
            {
                Host.RunFrame();
            }
        }

        // Red light at z 6, speed bump at 14, left turn at 22, no-left-turn at 30.
        void FirstGenerationMap(out EHongDeng red, out EJianSuDai bump, out EZuoZhuan left, out EJinZhiZuoZhuan noLeft)
        {
            red = Sign<EHongDeng>(6);
            red.inCE = new CollisionEvent[] { Zone<CarCollision>(red, Vector3.back * 2, Line) };
            red.outCE = new CollisionEvent[0];
            red.bottom = Zone<BottomCollision>(red, Vector3.zero, Square);
            Set(red, "lvDeng", Child(red.gameObject, "green", Vector3.up));
            Set(red, "hongdeng", Child(red.gameObject, "red", Vector3.up));
            bump = Sign<EJianSuDai>(14);
            bump.inCE = bump.outCE = new CollisionEvent[] { Zone<CollisionEvent>(bump, Vector3.back * 2, Line), Zone<CarCollision>(bump, Vector3.forward * 2, Line) };
            bump.bottom = Zone<BottomCollision>(bump, Vector3.zero, Square);
            foreach (EventBase turn in new EventBase[] { left = Sign<EZuoZhuan>(22), noLeft = Sign<EJinZhiZuoZhuan>(30) })
            {
                turn.inCE = new CollisionEvent[] { Zone<CarCollision>(turn, Vector3.back * 2, Line) };
                turn.bottom = Zone<BottomCollision>(turn, Vector3.zero, Square);
            }
            left.outCE = new CollisionEvent[] { Zone<CollisionEvent1>(left, Vector3.left * 2, Side) };
            noLeft.outCE = new CollisionEvent[] { Zone<CollisionEvent1>(noLeft, Vector3.forward * 2, Line), Zone<CollisionEvent1>(noLeft, Vector3.right * 2, Side) };
        }

        [Fact]
        public void FirstGenerationSignsScoreTheRun()
        {
            EHongDeng red = null;
            EJianSuDai bump = null;
            EZuoZhuan left = null;
            EJinZhiZuoZhuan noLeft = null;
            BuildScene(() => FirstGenerationMap(out red, out bump, out left, out noLeft));
            Assert.Equal("+5", red.GetComponentInChildren<TextMesh>().text);
            Assert.Equal("-3", noLeft.GetComponentInChildren<TextMesh>().text);
            Assert.Equal(Color.red, noLeft.GetComponentInChildren<TextMesh>().color);

            Drive(car, 0, 6, 50);
            Assert.Equal(SignBase.EvenState.Ongoing, red.eState);
            Wait(2);
            Assert.Equal(SignBase.EvenState.Done, red.eState);
            Assert.Equal("Red light: passed, score: 5", msg.text);
            Assert.True(red.transform.Find("green").gameObject.activeSelf);
            Drive(car, 0, 17, 30);
            Assert.Equal("Speed bump: passed, score: 5", msg.text);
            Drive(car, 0, 22, 30);
            Drive(car, -5, 22, 30);
            Assert.Equal(SignBase.EvenState.Done, left.eState);
            Assert.Equal("Left turn: passed, score: 5", msg.text);
            Assert.Equal(15, car.score);

            car.ResetPR(false);
            AssertReset(red, bump, left);
            Assert.False(red.transform.Find("green").gameObject.activeSelf);
        }

        [Fact]
        public void FirstGenerationSignsFailWrongMoves()
        {
            EHongDeng red = null;
            EJianSuDai bump = null;
            EZuoZhuan left = null;
            EJinZhiZuoZhuan noLeft = null;
            BuildScene(() => FirstGenerationMap(out red, out bump, out left, out noLeft));

            Drive(car, 0, 10, 50);
            Assert.Equal(SignBase.EvenState.Undone, red.eState);
            Assert.Equal("Red light: failed, the car did not wait for the green light", msg.text);
            Drive(car, 0, 13, 50);
            Assert.Equal(SignBase.EvenState.Undone, bump.eState);
            Assert.Equal("Speed bump: failed, too fast", msg.text);
            Drive(car, 0, 26, 30);
            Assert.Equal(SignBase.EvenState.Undone, left.eState);
            Assert.Equal("Left turn: failed, the car did not turn left", msg.text);
            Assert.Equal(0, car.score);
            Drive(car, 0, 30, 30);
            Drive(car, -5, 30, 30);
            Assert.Equal(SignBase.EvenState.Undone, noLeft.eState);
            Assert.Equal("No left turn: failed, score: -3", msg.text);
            Assert.Equal(-3, car.score);
        }

        [Fact]
        public void EaglesPassWhenTheCarHoldsWithTheLizardLightInTheirColour()
        {
            ELaoYing first = null;
            LaoYing second = null;
            BuildScene(() =>
            {
                // On a "map-xx" ground the lizard light comes beside the RCU, as its prefab gives it.
                Child(RoboObj.robot, "BE-5148", Vector3.zero);
                LizardLightPrefab();
                new GameObject("map-xx-eagles");
                LuaManager.instance.DoString("LoadGroundLua.ground = CS.UnityEngine.GameObject.Find('map-xx-eagles')");
                first = Sign<ELaoYing>(6);
                first.color = 6;
                first.inCE = new CollisionEvent[] { Zone<CarCollision>(first, Vector3.zero, Square) };
                first.outCE = new CollisionEvent[0];
                first.bottom = Zone<BottomCollision>(first, Vector3.zero, Square);
                second = Sign<LaoYing>(14);
                second.color = 8;
                Set(second, "bottom", Zone<CarCollision>(second, Vector3.zero, Square));
                Set(second, "obj", Zone<CollisionEvent>(second, Vector3.forward * 3, Line));
            });
            new RCU();

            RCU.SetLizard(6);
            Drive(car, 0, 6, 30);
            Wait(3.5f);
            Assert.Equal(SignBase.EvenState.Done, first.eState);
            Assert.Equal("Eagle: passed, score: 10", msg.text);

            RCU.SetLizard(8);
            Drive(car, 0, 14, 30);
            Wait(3.5f);
            Assert.Equal(SignBase.EvenState.Done, second.eState);
            Assert.Equal(20, car.score);
        }

        // Red light at z 6 (stop zone, then its own line at 8.5), speed bump at 14, left turn at 22 (straight on
        // reaches its own line at 24.5).
        void SecondGenerationMap(out HongDeng red, out JianSuDai bump, out ZuoZhuan left)
        {
            red = Sign<HongDeng>(6);
            OwnTrigger(red, Vector3.forward * 2.5f, Line);
            Set(red, "bottom", Zone<CarCollision>(red, Vector3.zero, Square));
            Set(red, "light", Child(red.gameObject, "red", Vector3.up).AddComponent<MeshRenderer>());
            Set(red, "lvDeng", Child(red.gameObject, "green", Vector3.up));
            bump = Sign<JianSuDai>(14);
            Set(bump, "bottom", Zone<CollisionEvent>(bump, Vector3.zero, Square));
            Set(bump, "outCollider", Zone<CarCollision>(bump, Vector3.forward * 2, Line));
            left = Sign<ZuoZhuan>(22);
            OwnTrigger(left, Vector3.forward * 2.5f, Line);
            left.bottom = Zone<CarCollision>(left, Vector3.zero, Square);
            left.left = Zone<CollisionEvent3>(left, Vector3.left * 2, Side);
            CollisionEvent2 right = Zone<CollisionEvent2>(left, Vector3.right * 2, Side);
            right.Rightful_ColliderMember = new System.Collections.Generic.List<Collider> { car.GetComponent<Collider>() };
            left.right = right;
        }

        // Beyond the map's signs, a school zone at z 30 and a high-speed section at 38.
        [Fact]
        public void SecondGenerationSignsScoreTheRun()
        {
            HongDeng red = null;
            JianSuDai bump = null;
            ZuoZhuan left = null;
            XueXiaoLuDuan school = null;
            GaoSuLuDuan fast = null;
            BuildScene(() =>
            {
                SecondGenerationMap(out red, out bump, out left);
                school = ExitSign<XueXiaoLuDuan>(30);
                fast = ExitSign<GaoSuLuDuan>(38);
            });

            Drive(car, 0, 6, 50);
            Wait(2.1f);
            Assert.Equal(SignBase.EvenState.Done, red.eState);
            Assert.Equal("Red light: passed, score: 5", msg.text);
            Assert.False(red.gameObject.activeSelf);
            GameObject green = GameObject.Find("green");
            Assert.True(green.activeInHierarchy);
            Drive(car, 0, 17, 30);
            Assert.Equal(SignBase.EvenState.Done, bump.eState);
            Assert.Equal("Speed bump: passed, score: 10", msg.text);
            Drive(car, 0, 22, 30);
            Drive(car, -5, 22, 30);
            Assert.Equal(SignBase.EvenState.Done, left.eState);
            Assert.Equal("Left turn: passed, score: 5", msg.text);
            Assert.Equal(20, car.score);
            Drive(car, 0, 26, 30);
            Drive(car, 0, 33, 30);
            Assert.Equal(SignBase.EvenState.Done, school.eState);
            Assert.Equal("School zone: passed, score: 5", msg.text);
            Drive(car, 0, 41, 50);
            Assert.Equal(SignBase.EvenState.Done, fast.eState);
            Assert.Equal("任务:高速路段 执行成功，得分：5", msg.text);
            Assert.Equal(30, car.score);

            car.ResetPR(false);
            Assert.True(red.gameObject.activeSelf && left.gameObject.activeSelf);
            Assert.False(green.activeInHierarchy);
            AssertReset(red, bump, left);
        }

        [Fact]
        public void SecondGenerationSignsFailWrongMoves()
        {
            HongDeng red = null;
            JianSuDai bump = null;
            ZuoZhuan left = null;
            BuildScene(() => SecondGenerationMap(out red, out bump, out left));

            Drive(car, 0, 9, 50);
            Assert.Equal(SignBase.EvenState.Undone, red.eState);
            Assert.Equal("Red light: failed, the car did not wait for the green light", msg.text);
            Drive(car, 0, 13, 50);
            Assert.Equal(SignBase.EvenState.Undone, bump.eState);
            Assert.Equal("Speed bump: failed, too fast", msg.text);
            Drive(car, 0, 22, 30);
            Drive(car, 5, 22, 30);
            Assert.Equal(SignBase.EvenState.Undone, left.eState);
            Assert.Equal("Left turn: failed, the car did not turn left", msg.text);
            Assert.Equal(0, car.score);
        }

        // Zebra crossing at z 6, eagle at 14, snake at 22, tunnel at 30, wolf at 38, obstacle at 46, school zone
        // at 54, high-speed section at 62, traffic accident at 70: each attempt breaks a rule and scores one
        // failure, also where two rules break in one frame or a rule breaks as the car reaches the exit. At the
        // road works at 78 the exit, checked first, decides the frame in which the car reaches it.
        [Fact]
        public void StationsFailOnceWhenRulesBreak()
        {
            EBanMaXian zebra = null;
            LaoYing eagle = null;
            MangShe snake = null;
            SuiDap tunnel = null;
            DaHuiLang wolf = null;
            ZhangAiWu obstacle = null;
            XueXiaoLuDuan school = null;
            GaoSuLuDuan fast = null;
            JiaoTongShiGu accident = null;
            DaoLuShiGong works = null;
            BuildScene(() =>
            {
                zebra = Sign<EBanMaXian>(6);
                zebra.inCE = new CollisionEvent[] { Zone<CarCollision>(zebra, Vector3.back * 2, Line) };
                zebra.outCE = new CollisionEvent[] { Zone<CarCollision>(zebra, Vector3.forward * 2, Line) };
                zebra.bottom = Zone<BottomCollision>(zebra, Vector3.zero, Square);
                zebra.obj = Zone<CollisionEvent>(zebra, Vector3.right * 5, Line);
                eagle = Sign<LaoYing>(14);
                eagle.color = 7;
                Set(eagle, "bottom", Zone<CarCollision>(eagle, Vector3.zero, Square));
                Set(eagle, "obj", Zone<CollisionEvent>(eagle, Vector3.forward * 3, Line));
                snake = Sign<MangShe>(22);
                Set(snake, "inCollision", Zone<CarCollision>(snake, Vector3.back * 2, Line));
                Set(snake, "outCollision", Zone<CarCollision>(snake, Vector3.forward * 2, Line));
                Set(snake, "bottom", snake.gameObject.AddComponent<MeshRenderer>());
                Set(snake, "msCollider", Zone<CollisionEvent>(snake, Vector3.back * 1.5f, new Vector3(3, 2, 1)));
                tunnel = Sign<SuiDap>(30);
                Set(tunnel, "inCE", Zone<CarCollision>(tunnel, Vector3.back * 2, Line));
                Set(tunnel, "outCE", Zone<CarCollision>(tunnel, Vector3.forward * 2, Line));
                wolf = Sign<DaHuiLang>(38);
                Set(wolf, "bottom", Zone<CarCollision>(wolf, Vector3.zero, Square));
                Set(wolf, "obj", Zone<CollisionEvent>(wolf, Vector3.forward * 2.5f, Line));
                obstacle = ExitSign<ZhangAiWu>(46);
                Set(obstacle, "obj", Zone<CollisionEvent>(obstacle, Vector3.forward * 2, Line));
                school = ExitSign<XueXiaoLuDuan>(54);
                fast = ExitSign<GaoSuLuDuan>(62);
                accident = ExitSign<JiaoTongShiGu>(70);
                works = ExitSign<DaoLuShiGong>(78);
                Set(works, "obj", Zone<CollisionEvent>(works, Vector3.right * 5, Line));
            });

            // The car enters while the pedestrian is hidden and is still on the crossing when he comes back.
            Wait(5.1f);
            Drive(car, 0, 5, 30);
            Assert.Equal(SignBase.EvenState.Ongoing, zebra.eState);
            Wait(2);
            Assert.Equal(SignBase.EvenState.Undone, zebra.eState);
            Assert.Equal("Zebra crossing: failed, the car did not give way", msg.text);
            // The eagle's hold is broken by driving off into its object.
            Drive(car, 0, 16, 30);
            Wait(1);
            Drive(car, 0, 17, 30);
            Assert.Equal(SignBase.EvenState.Undone, eagle.eState);
            Assert.Equal(1, car.failedNum);
            // Too fast onto the snake just past the entry pad.
            Drive(car, 0, 23, 50);
            Assert.Equal(SignBase.EvenState.Undone, snake.eState);
            Assert.Equal("Snake: failed", msg.text);
            Assert.Equal(2, car.failedNum);
            // Through the tunnel with the white light on, speeding up as the car reaches the exit pad.
            car.Set3CLed(1, 7);
            Drive(car, 0, 31, 30);
            Assert.Equal(SignBase.EvenState.Ongoing, tunnel.eState);
            Drive(car, 0, 33, 50);
            Assert.Equal(SignBase.EvenState.Undone, tunnel.eState);
            Assert.Equal("Tunnel: failed, too fast", msg.text);
            // The wolf's wait is broken by driving off into its object.
            Drive(car, 0, 39.5f, 30);
            SoundTool.PlayLingDang();
            Wait(0.2f);
            Drive(car, 0, 41, 30);
            Assert.Equal(SignBase.EvenState.Undone, wolf.eState);
            Assert.Equal(3, car.failedNum);
            Assert.Equal(0, car.score);
            // The obstacle stands at the exit: the car hits it as it gets there.
            Drive(car, 0, 47.2f, 30);
            Assert.Equal(SignBase.EvenState.Undone, obstacle.eState);
            Assert.Equal("Obstacle: failed, the car hit the obstacle", msg.text);
            // Through the school zone slowly, speeding up as the car reaches the exit.
            Drive(car, 0, 55, 30);
            Drive(car, 0, 55.2f, 50);
            Assert.Equal(SignBase.EvenState.Undone, school.eState);
            Assert.Equal("School zone: failed, too fast", msg.text);
            // Through the high-speed section fast, slowing down as the car reaches the exit.
            Drive(car, 0, 63, 50);
            Drive(car, 0, 63.2f, 30);
            Assert.Equal(SignBase.EvenState.Undone, fast.eState);
            Assert.Equal("任务:高速路段 执行失败，速度小于50", msg.text);
            Assert.Equal(0, car.score);
            // At the accident the car stops for a second without hazard lights and drives on into the exit.
            Drive(car, 0, 71, 30);
            Wait(1);
            Drive(car, 0, 71.2f, 30);
            Assert.Equal(SignBase.EvenState.Undone, accident.eState);
            Assert.Equal("Traffic accident: failed, the car did not stop long enough", msg.text);
            // At the road works the car stops just short of the exit and reaches it as it moves off.
            Drive(car, 0, 79, 30);
            Wait(1);
            Drive(car, 0, 79.2f, 30);
            Assert.Equal(SignBase.EvenState.Done, works.eState);
            Assert.Equal("Road works: passed, score: 10", msg.text);
            Assert.Equal(10, car.score);
        }
    }
}
