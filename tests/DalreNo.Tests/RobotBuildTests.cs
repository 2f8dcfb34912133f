// Tests of the build scene ("robotbuild"): the brick catalogue, building with snaps, turns and
// overlap checks, ports, and the robot files (save, open, autosave, preset cars).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static DalreNo.Tests.TestEnvironment;

namespace DalreNo.Tests
{
    public class RobotBuildTests : IDisposable
    {
        /// <summary>
        /// Grid step of the build scene. A feature point's offset is rounded to whole multiples of
        /// it (see BrickCentreMovesToTheGridPointNearestItsFeature).
        /// </summary>
        const float U = 0.254f;
        /// <summary>
        /// A fresh folder for each test instance; Dispose deletes it along with every file saved
        /// there.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "dalreno-build-" + Guid.NewGuid().ToString("N"));
        Camera cam;
        Scene scene;
        AngleControl angles;
        Toolbar toolbar;
        ConfirmBox confirm;
        MessageBox message;

        public RobotBuildTests()
        {
            TestEnvironment.StartLua();
            Directory.CreateDirectory(dir);
            // Logged in as the login leaves it.
            Public.instance.previousScene = null;
            // Ids 7 and 70 are the owner written into saved files.
            // FileOfAnotherSeriesOrOwnerIsRefused swaps in other ids before opening.
            Public.instance.userInfo = new UserInfo { id = "7", jmd_id = "70", phone = "13800000000" };
            Public.instance.eventInfo = new EventInfo
            {
                gameInfo = new GameInfo { group_id = "3", game_need_face_auth = "0" },
                roundInfo = new RoundInfo { round_id = "5", file_encrypt = "0" }
            };
            // These RoboObj fields are static and would otherwise keep what the previous test left
            // in them.
            RoboObj.carName = null;
            RoboObj.jsonAdd = null;
            RoboObj.fromSim = false;
            RoboObj.carSize = null;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DALRENO_DIALOG_FILE", null);
            // The autosave test raises the step, and later tests expect 0.02 s frames.
            Host.FrameStep = 0.02f;
            // toolbar is null when BuildScene never ran, and the temp file path is read from it.
            if (toolbar != null)
            {
                File.Delete(TempFile);
            }
            Host.Reset();
            Directory.Delete(dir, true);
        }

        string TempFile
        {
            // The private path of the autosave file, read by reflection.
            get { return (string)typeof(Toolbar).GetField("tempFile", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(toolbar); }
        }

        [Fact]
        public void RobotIsBuiltFromCatalogueClicksWithSnapsAndATurn()
        {
            BuildScene();
            // 17 counts every catalogue item of Brick type, including the preset cars, since
            // Catalogue("Car1") finds them there.
            Assert.Equal(17, Catalogue().Length);

            Brick rcu = Take("BE-5148");
            Click(new Vector3(0, U, 0));
            Brick right = Take("BE-3570");
            // Near the controller's +x hole (feature point 3) the motor's pin snaps into it.
            Click(Point(rcu, 3) + new Vector3(1.2f * U, 0, 0.2f * U));
            Brick left = Take("BE-3570");
            // Two presses turn the held motor 180° about the vertical (checked below), so it
            // mirrors the right motor on the controller's -x side.
            Key(KeyCode.D);
            Key(KeyCode.D);
            Click(Point(rcu, 4) - new Vector3(1.2f * U, 0, 0.2f * U));
            // A wheel's hub slides onto a motor's shaft (feature point 1).
            Brick wheel1 = Take("AA-7");
            Click(Point(right, 1) + new Vector3(0.6f * U, 0, 0));
            Brick wheel2 = Take("AA-7");
            Click(Point(left, 1) - new Vector3(0.6f * U, 0, 0));

            Assert.Null(scene.GetCurrentPicked());
            Assert.Equal(new[] { rcu, right, left, wheel1, wheel2 }, scene.AllBricks);
            Assert.Equal(0f, Vector3.Distance(Point(right, 0), Point(rcu, 3)), 3);
            Assert.Equal(0f, Vector3.Distance(Point(left, 0), Point(rcu, 4)), 3);
            Assert.Equal(180f, left.transform.eulerAngles.y, 2);
            foreach (Brick[] pair in new[] { new[] { wheel1, right }, new[] { wheel2, left } })
            {
                Vector3 off = pair[0].transform.position - Point(pair[1], 1);
                // Only y and z are checked, because the hub may sit anywhere along the shaft in x.
                Assert.Equal(0f, new Vector2(off.y, off.z).magnitude, 3);
            }
            // Ports in AllBricks order: the controller and wheels have -1, and the motors have 1
            // and 2 in the order they were placed.
            Assert.Equal(new[] { -1, 1, 2, -1, -1 }, scene.AllBricks.Select(b => b.port));

            // R turns every brick of a box selection back to no rotation.
            Host.SetMousePosition(Vector3.one);
            Host.SetMouseButton(0, true);
            Host.RunFrame();
            Host.SetMousePosition(new Vector3(Screen.width - 1, Screen.height - 1));
            Host.RunFrame();
            Host.SetMouseButton(0, false);
            Host.RunFrame();
            Assert.Equal(5, scene.selected.Count);
            Key(KeyCode.R);
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, left.transform.rotation), 2);
        }

        [Fact]
        public void BoxesOverlapOnScreenOnlyWhenNeitherOutlineShowsAGap()
        {
            Camera view = new GameObject("Camera").AddComponent<Camera>();
            view.transform.position = new Vector3(0, 0, -10);
            // Both boxes span ±1 in x and y, and the diamond's half-diagonal is √2 ≈ 1.414. Its
            // rectangle (0.786 to 3.614) therefore overlaps the square's. Yet its edge lies where
            // |x − 2.2| + |y − 2.2| = 1.414, and the square's corner (1, 1) gives 2.4.
            Brick square = BoxBrick(Vector3.zero), diamond = BoxBrick(new Vector3(2.2f, 2.2f, 0));
            diamond.transform.eulerAngles = new Vector3(0, 0, 45);

            // The diamond's lower edge passes beyond the square's corner: apart, though their
            // rectangles overlap.
            Assert.False(square.boundingBox.IntersectOnScreen(diamond.boundingBox, view));
            // Moved across the screen onto the square's top edge, it overlaps.
            diamond.transform.position = new Vector3(0, 2.2f, 0);
            Assert.True(square.boundingBox.IntersectOnScreen(diamond.boundingBox, view));
        }

        [Fact]
        public void BrickCentreMovesToTheGridPointNearestItsFeature()
        {
            Brick brick = BoxBrick(Vector3.zero);
            brick.featurePoints = new[] { new FeaturePoint { position = new Vector3(1.8f, 0.2f, -0.7f) * U } };

            brick.HandlePosition();

            // (1.8, 0.2, -0.7)U rounds to (2, 0, -1)U, and the centre shifts by the opposite
            // amount. Centre plus feature therefore stays at (1.8, 0.2, -0.7)U.
            Assert.Equal(0f, Vector3.Distance(new Vector3(2, 0, -1) * U, brick.featurePoints[0].position), 4);
            Assert.Equal(0f, Vector3.Distance(new Vector3(-0.2f, 0.2f, 0.3f) * U, brick.transform.position), 4);
        }

        // A brick with a 2 x 2 x 0.2 box.
        static Brick BoxBrick(Vector3 position)
        {
            Brick brick = new GameObject("Box").AddComponent<Brick>();
            brick.transform.position = position;
            brick.boundingBox = new BoundingBox(brick) { vertexs = new Vector3[8] };
            for (int i = 0; i < 8; i++)
            {
                // Bit 0 picks the x sign, bit 1 the y sign and bit 2 the z side, which gives the 8
                // corners.
                brick.boundingBox.vertexs[i] = new Vector3((i & 1) == 0 ? 1 : -1, (i & 2) == 0 ? 1 : -1, (i & 4) == 0 ? 0.1f : -0.1f);
            }
            return brick;
        }

        [Fact]
        public void OverlapsAreRefusedWhenPlacingAndTurning()
        {
            BuildScene();
            Brick rcu = Take("BE-5148");
            Click(new Vector3(0, U, 0));
            Brick motor = Take("BE-3570");

            // Half a unit from the controller's centre overlaps it, so the place is refused and
            // the motor stays held.
            Click(rcu.transform.position + new Vector3(0.5f * U, 0, 0));
            Assert.Same(motor, scene.GetCurrentPicked());

            Click(Point(rcu, 3) + new Vector3(U, 0, 0));
            Assert.Null(scene.GetCurrentPicked());
            Vector3 at = cam.WorldToScreenPoint(motor.transform.position);
            // A box ±30 px around the motor selects that motor alone.
            Host.SetMousePosition(at - new Vector3(30, 30));
            Host.SetMouseButton(0, true);
            Host.RunFrame();
            Host.SetMousePosition(at + new Vector3(30, 30));
            Host.RunFrame();
            Host.SetMouseButton(0, false);
            Host.RunFrame();
            Assert.Equal(new[] { motor }, scene.selected);
            // A quarter turn about the vertical would push it into the controller: undone.
            Key(KeyCode.A);
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, motor.transform.rotation), 2);
            // Tilting it keeps it beside the controller: kept.
            Key(KeyCode.W);
            Assert.Equal(90f, Quaternion.Angle(Quaternion.identity, motor.transform.rotation), 2);
        }

        [Fact]
        public void PortsFollowTheBricksThroughThePortListCopyAndDelete()
        {
            BuildScene();
            Catalogue("Car1").gameObject.SendMessage("OnClick");
            Brick right = scene.AllBricks[1], left = scene.AllBricks[2];
            // Gives the left motor a 2 × 2 × 4 U collider for the raycasts below; the frame lets
            // physics take it in.
            BoxCollider collider = left.gameObject.AddComponent<BoxCollider>();
            collider.size = new Vector3(2 * U, 2 * U, 4 * U);
            Host.RunFrame();

            // A click let go within a few pixels, just off the brick's edge, still selects it.
            Vector3 edge = cam.WorldToScreenPoint(left.transform.position);
            // Steps right until the next pixel's ray misses the motor's layer, which leaves edge
            // on the last pixel that hits. The release 3 px further on is off the brick.
            while (Physics.Raycast(cam.ScreenPointToRay(edge + Vector3.right), out RaycastHit hit, float.PositiveInfinity, 1 << left.gameObject.layer))
            {
                edge += Vector3.right;
            }
            Host.SetMousePosition(edge);
            Host.RunFrame();
            Host.SetMouseButton(0, true);
            Host.RunFrame();
            Host.SetMousePosition(edge + new Vector3(3, 0));
            Host.SetMouseButton(0, false);
            Host.RunFrame();
            Assert.Equal(new[] { left }, scene.selected);

            Host.SetMousePosition(cam.WorldToScreenPoint(left.transform.position));
            Host.SetMouseButton(1, true);
            Host.RunFrame();
            Host.SetMouseButton(1, false);
            Host.RunFrame();
            ZMUIPopupList ports = UnityEngine.Object.FindObjectOfType<ZMUIPopupList>();
            // Four motor ports and a trailing empty item; the left motor holds M2.
            Assert.Equal(new[] { "M1", "M2", "M3", "M4", "" }, ports.items);
            Assert.Equal(new[] { "M1", "M2" }, ports.usedPorts);
            Assert.Equal("M2", ports.value);

            // An angle typed into the Y input turns the brick to it once submitted.
            ((UIInput)Get(angles, "yInput")).value = "0";
            angles.OnYSubmit();
            Assert.Equal(0f, left.transform.eulerAngles.y, 2);
            // A Z angle that would push it into the controller is refused and the brick turned back.
            ((UIInput)Get(angles, "zInput")).value = "45";
            angles.OnZSubmit();
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, left.transform.rotation), 2);

            // Taking a used port moves it: the other motor loses it.
            ports.Set("M1", true);
            angles.SetPort();
            Assert.Equal(new[] { -1, 1 }, new[] { right.port, left.port });

            Host.SetKey(KeyCode.LeftShift, true);
            Key(KeyCode.C);
            Key(KeyCode.V);
            Host.SetKey(KeyCode.LeftShift, false);
            Brick copy = scene.GetCurrentPicked();
            // The copy takes the free port 2, not the 1 that its source holds.
            Assert.Equal(2, copy.port);
            Key(KeyCode.Delete);
            Assert.Equal(new[] { -1, 1 }, new[] { right.port, left.port });
            // Deleting the copy frees port 2 again.
            Assert.Equal(2, angles.GetNotUsedPort(left));
        }

        [Fact]
        public void SavedRobotOpensAgainWithItsBricksPortsAndPlaces()
        {
            BuildScene();
            Catalogue("Car2").gameObject.SendMessage("OnClick");
            // Turning the controller checks that angles survive the round trip.
            scene.AllBricks[0].transform.eulerAngles = new Vector3(0, 90, 0);
            string[] built = Describe();
            // The test dialog answers with this path for both the save and the open.
            Environment.SetEnvironmentVariable("DALRENO_DIALOG_FILE", Path.Combine(dir, "car.rsr"));

            toolbar.SaveToJson();
            toolbar.OpenFile();
            // Opening first shows the confirm box, and the bricks load after OK.
            Assert.Equal(1f, confirm.GetComponent<UISprite>().alpha);
            confirm.okButton.gameObject.SendMessage("OnClick");
            // Both the scene's list and the objects in the world must reach the car's six bricks.
            Assert.True(Host.RunUntil(() => scene.AllBricks.Count == 6 && FindBricks().Length == 6));

            Assert.Equal(built, Describe());
            // After opening, Lua's RoboBuildToolbar.lastJson must match the added JSON.
            Assert.Equal(toolbar.GetAddedJson(true), LuaManager.instance.Global.Get<XLua.LuaTable>("RoboBuildToolbar").Get<string>("lastJson"));
        }

        /// <summary>
        /// The rows show the rules. The series must match. With file_encrypt "1" the user id must
        /// match (8 ≠ 7). With "2" the jmd id must match (71 is refused), while a different user id
        /// is accepted.
        /// </summary>
        [Theory]
        [InlineData("0", "BE2", "7", "70", "Mismatched files")]
        [InlineData("1", "BE", "8", "70", "Open failed 5")]
        [InlineData("2", "BE", "8", "71", "Open failed 4")]
        [InlineData("2", "BE", "8", "70", null)]
        public void FileOfAnotherSeriesOrOwnerIsRefused(string fileEncrypt, string series, string uid, string jmd, string refusal)
        {
            BuildScene();
            Public.instance.eventInfo.roundInfo.file_encrypt = fileEncrypt;
            Catalogue("Car1").gameObject.SendMessage("OnClick");
            Environment.SetEnvironmentVariable("DALRENO_DIALOG_FILE", Path.Combine(dir, "car.rsr"));
            toolbar.SaveToJson();
            // The saved bricks are removed first, so any brick counted afterwards came from the
            // file.
            scene.ClearData();
            Host.RunFrame();

            Scene.series = series;
            Public.instance.userInfo = new UserInfo { id = uid, jmd_id = jmd };
            toolbar.OpenFile();
            // Waits for either outcome; the asserts below tell them apart.
            Host.RunUntil(() => message.GetComponent<UISprite>().alpha == 1 || FindBricks().Length == 6, 2);

            Assert.Equal(refusal == null ? 6 : 0, FindBricks().Length);
            Assert.Equal(refusal == null ? "" : LocalizationManager.instance.GetString(refusal), message.message);
        }

        [Fact]
        public void AutosaveWritesTempFileWhichTheNextVisitOffersBack()
        {
            BuildScene();
            Catalogue("Car1").gameObject.SendMessage("OnClick");
            string[] built = Describe();
            // A 0.5 s step lets the autosave come due within a few frames.
            Host.FrameStep = 0.5f;
            Assert.True(Host.RunUntil(() => File.Exists(TempFile), 5));
            Host.FrameStep = 0.02f;

            Host.Reset();
            RoboObj.jsonAdd = "";
            BuildScene();
            // The new scene finds the temp file left by the last one and asks before restoring it.
            Assert.Equal(1f, confirm.GetComponent<UISprite>().alpha);
            Assert.Equal("A robot that was not saved has been found. Restore it?", confirm.message);
            confirm.okButton.gameObject.SendMessage("OnClick");
            Assert.True(Host.RunUntil(() => FindBricks().Length == 6));
            Assert.Equal(built, Describe());
        }

        [Fact]
        public void ConfirmBoxKeepsAnActionSetBeforeItStarts()
        {
            ConfirmBox box = Box<ConfirmBox>(new GameObject("UI Root").transform);
            bool confirmed = false;
            // okAction is set before the box's first frame, and it must still run on OK.
            box.okAction = o => confirmed = true;
            box.Open();
            Host.RunFrame();

            box.okButton.gameObject.SendMessage("OnClick");

            Assert.True(confirmed);
            Assert.Equal(0f, box.GetComponent<UISprite>().alpha);
        }

        [Fact]
        public void RobotTooBigForTheRoundIsNotTakenToTheProgram()
        {
            BuildScene();
            Catalogue("Car1").gameObject.SendMessage("OnClick");
            RoboObj.carSize = new float[] { 8, 8, 8 };

            toolbar.ShowHideProgram();

            Assert.Equal("The robot is too big", message.message);
            // The refused robot writes no temp file.
            Assert.False(File.Exists(TempFile));
        }

        [Fact]
        public void GoingToTheSimulationWaitsForTheHeldBrickThenTakesTheRobot()
        {
            BuildScene();
            RoboObj.fromSim = true;
            Take("BE-5148");

            toolbar.Back();
            Assert.Equal("Place the brick you are holding first", message.message);
            // No scene was loaded, so Back stayed in the build scene.
            Assert.Equal("", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

            Click(new Vector3(0, U, 0));
            toolbar.Back();
            Assert.True(Host.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "simulation"));
            // The robot goes along as JSON, and robotOri is filled.
            Assert.Contains("BE-5148", RoboObj.jsonAdd);
            Assert.NotNull(RoboObj.robotOri);
        }

        [Fact]
        public void HomeButtonGoesThroughLuaToTheHomePage()
        {
            BuildScene();

            toolbar.GoHomePage();

            Assert.True(Host.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "homepage"));
        }

        [Fact]
        public void SearchFindsBricksByTheirNamesAndCancelBringsBackTheCategories()
        {
            BuildScene();
            ModelLibrary library = UnityEngine.Object.FindObjectOfType<ModelLibrary>();
            UIInput input = library.GetComponentInChildren<UIInput>();
            // The submit handler is attached by hand, as the scene asset would wire it.
            input.onSubmit.Add(new EventDelegate(library.SearchSubmit));
            UITooltip tip = Add<UITooltip>("Tooltip", null);
            tip.text = Add<UILabel>("Label", tip.transform);

            input.value = "motor";
            input.Submit();
            Host.RunFrame();
            Assert.Equal(new[] { "BE-3570", "BE-3571", "BE-9519" }, Catalogue().Where(i => i.gameObject.activeInHierarchy).Select(i => i.name).OrderBy(n => n));
            // A found brick's name shows while the pointer is over it, and goes when it leaves.
            GameObject motor = Catalogue("BE-3570").gameObject;
            motor.SendMessage("OnTooltip", true);
            Assert.Equal("\n   Large motor", tip.text.text);
            motor.SendMessage("OnTooltip", false);
            Assert.Equal(0f, tip.text.alpha);

            // Unfolding all after a search shows the bricks of every category again.
            library.UnFoldAll();
            Host.RunFrame();
            Assert.Equal(17, Catalogue().Count(i => i.gameObject.activeInHierarchy));

            // A preset car is found by its name as well.
            LocalizationManager.instance.Dict["Car1"] = "Racing car";
            input.value = "Racing";
            input.Submit();
            // Removed before the frame runs, yet Car1 is still found, so the name was matched
            // during Submit.
            LocalizationManager.instance.Dict.Remove("Car1");
            Host.RunFrame();
            Assert.Equal(new[] { "Car1" }, Catalogue().Where(i => i.gameObject.activeInHierarchy).Select(i => i.name));

            library.SearchCancel();
            Host.RunFrame();
            Assert.Equal(17, Catalogue().Count(i => i.gameObject.activeInHierarchy));
        }

        // Name, port and place of every brick, in a fixed order.
        string[] Describe()
        {
            // "(Clone)" is cut so loaded copies read the same as the built bricks. Ordinal sorting
            // keeps the lists independent of the order in which objects are found.
            return FindBricks().Select(b => string.Format("{0} {1} {2:F3} {3:F1}", b.name.Replace("(Clone)", ""), b.port, b.transform.position, b.transform.eulerAngles))
                .OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        static Brick[] FindBricks()
        {
            return UnityEngine.Object.FindObjectsOfType<Brick>();
        }

        static ModelItem[] Catalogue()
        {
            return UnityEngine.Object.FindObjectsOfType<ModelItem>().Where(i => i.itemType == ModelItem.ItemType.Brick).ToArray();
        }

        static ModelItem Catalogue(string name)
        {
            // First throws when no item has that name.
            return Catalogue().First(i => i.FbxName == name);
        }

        Brick Take(string name)
        {
            Catalogue(name).gameObject.SendMessage("OnClick");
            return scene.GetCurrentPicked();
        }

        static Vector3 Point(Brick brick, int index)
        {
            return brick.featurePoints[index].GetRealtimePosition();
        }

        static void Key(KeyCode key)
        {
            // Held for one frame and released the next.
            Host.SetKey(key, true);
            Host.RunFrame();
            Host.SetKey(key, false);
            Host.RunFrame();
        }

        // Moves the held brick's centre under the cursor at the world point and clicks there.
        void Click(Vector3 world)
        {
            Host.SetMousePosition(cam.WorldToScreenPoint(world));
            Host.RunFrame();
            Host.SetMouseButton(0, true);
            Host.RunFrame();
            Host.SetMouseButton(0, false);
            Host.RunFrame();
        }

        // The scene's objects with the fields the scene asset would set.
        void BuildScene()
        {
            WebCam webCam = Add<WebCam>("WebCam", null);
            Set(webCam, "titleLab", Add<UILabel>("Title", webCam.transform));
            Set(webCam, "texture", Add<UITexture>("Texture", webCam.transform));
            Host.RunFrame();
            GameObject prefab = new GameObject("ModelItem");
            // Kept inactive while it is filled, so the ModelItem does not wake on a half-built
            // prefab before it is registered as Prefab/ModelItem.
            prefab.SetActive(false);
            Item(prefab);
            Host.SetResource("Prefab/ModelItem", prefab);
            prefab.SetActive(true);

            GameObject root = new GameObject("robotbuild");
            // Inactive until every field is set, then activated so all the components wake
            // together.
            root.SetActive(false);
            Transform r = root.transform;
            cam = Add<Camera>("Camera", r);
            cam.transform.position = new Vector3(0, 4, -5);
            cam.transform.LookAt(Vector3.zero, Vector3.up);
            scene = Add<Scene>("Scene", r);
            scene.cam = cam;
            MeshRenderer ground = Add<MeshRenderer>("Ground", r);
            ground.sharedMaterial = new Material(Shader.Find("Standard"));
            scene.ground = ground.transform;
            angles = Add<AngleControl>("AngleControl", r);
            Set(scene, "angleControl", angles);
            Widgets<UISprite>(angles, "bg", "okBtn", "xThumb", "yThumb", "zThumb");
            Widgets<UILabel>(angles, "nameLab", "portLab", "angle_axisLab", "eurLab");
            Widgets<UIScrollView>(angles, "xScrollView", "yScrollView", "zScrollView");
            Widgets<UIPopupList>(angles, "motorPopupList");
            foreach (Component w in Widgets<UIInput>(angles, "xInput", "yInput", "zInput").Concat<Component>(Widgets<ZMUIPopupList>(angles, "popupList")))
            {
                Add<UILabel>("Label", w.transform);
            }

            ModelLibrary library = Add<ModelLibrary>("ModelLibrary", r);
            Transform view = Add<UIScrollView>("ScrollView", library.transform).transform;
            UIGrid grid = Add<UIGrid>("Grid", view);
            Set(library, "scrollView", view.GetComponent<UIScrollView>());
            Set(library, "grid", grid);
            foreach (string category in new[] { "Car", "chuanganqi", "lunzi", "liang" })
            {
                // Category headers built with the same ModelItem parts as the prefab.
                Item(new GameObject(category)).transform.SetParent(grid.transform, false);
            }
            Widgets<UISprite>(library, "spBg", "showHide", "cancelSearchBtn", "searchBtn");
            Widgets<UIWidget>(library, "dragWidget", "widget");
            Widgets<UILabel>(library, "searchLab");
            Widgets<UIInput>(library, "input");
            Widgets<UIAnchor>(library, "anchor");
            Widgets<TweenPosition>(library, "tp");

            toolbar = Add<Toolbar>("Toolbar", r);
            Set(toolbar, "scene", scene);
            Set(toolbar, "fileControl", toolbar.gameObject.AddComponent<FileControl>());
            Widgets<UISprite>(toolbar, "back", "program", "simulation");
            confirm = Box<ConfirmBox>(r);
            Set(toolbar, "confirmBox", confirm);
            message = Box<MessageBox>(r);

            root.SetActive(true);
            // Three frames let Start and the first updates run.
            for (int i = 0; i < 3; i++)
            {
                Host.RunFrame();
            }
        }

        static ModelItem Item(GameObject go)
        {
            ModelItem item = go.AddComponent<ModelItem>();
            item.stateUsp = Add<UISprite>("State", go.transform);
            item.stateUsp.spriteName = "unfold";
            Set(item, "texture", Add<UITexture>("Icon", go.transform));
            return item;
        }

        static T Box<T>(Transform parent) where T : Component
        {
            T box = Add<T>(typeof(T).Name, parent);
            // Alpha 0 means hidden; the tests read alpha 1 as shown.
            box.gameObject.AddComponent<UISprite>().alpha = 0;
            Widgets<UILabel>(box, "titleLabel", "messageLabel");
            // GetField without flags finds only public fields, so a box type gets a button only
            // where it declares one.
            foreach (string button in new[] { "okButton", "cancelButton" }.Where(b => typeof(T).GetField(b) != null))
            {
                Add<UILabel>("Label", Widgets<UISprite>(box, button)[0].transform);
            }
            return box;
        }

        static T[] Widgets<T>(Component owner, params string[] fields) where T : Component
        {
            // Each widget is named after its field, with the first letter raised.
            T[] made = fields.Select(f => Add<T>(char.ToUpper(f[0]) + f.Substring(1), owner.transform)).ToArray();
            for (int i = 0; i < fields.Length; i++)
            {
                Set(owner, fields[i], made[i]);
            }
            return made;
        }

        static T Add<T>(string name, Transform parent) where T : Component
        {
            GameObject go = new GameObject(name);
            // Passing false keeps local values, and a null parent leaves the object at the root.
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

    }
}
