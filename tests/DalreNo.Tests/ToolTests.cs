// Tests of issue 9: the map-build records, FieldObjItem's Lua table, and the tools in the code, each driven
// from its entry point.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using MeshTools;
using UnityEngine;
using XLua;
using Xunit;

namespace DalreNo.Tests
{
    public class ToolTests : IDisposable
    {
        /// <summary>
        /// Read once at construction, before any test moves the current directory into a scratch
        /// folder.
        /// </summary>
        readonly string cwd = Environment.CurrentDirectory;

        public void Dispose()
        {
            Environment.CurrentDirectory = cwd;
            // Undoes the 600 x 600 resolution the icon test sets, so later tests see the usual
            // screen size.
            Screen.SetResolution(1920, 1080, false);
            Host.Reset();
        }

        // The tools write to fixed Windows paths: a file name in the current directory under Mono, or with
        // MONO_IOMAP=all (as .ci/run sets) a path below it, whose folders are made here.
        static string InScratchDirectory(string windowsFile)
        {
            // A fresh folder on every call, so a file left by one test can never satisfy another
            // test's File.Exists wait.
            string dir = Path.Combine(Path.GetTempPath(), "dalreno-tools-" + Guid.NewGuid().ToString("N"));
            // Only the folders are made; the tool writes the file itself. Backslashes become
            // slashes so GetDirectoryName can split the Windows path here.
            Directory.CreateDirectory(Path.Combine(dir, Path.GetDirectoryName(windowsFile.Replace('\\', '/'))));
            Environment.CurrentDirectory = dir;
            // The Windows path is returned unchanged and is taken relative to the new current
            // directory.
            return windowsFile;
        }

        static Camera MainCameraLookingDown()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            // Ten units up and pitched 90 degrees about X, the camera looks straight down -Y, so
            // the screen centre lands on the origin.
            cam.transform.position = new Vector3(0, 10, 0);
            cam.transform.eulerAngles = new Vector3(90, 0, 0);
            return cam.AddComponent<Camera>();
        }

        [Fact]
        public void MapRecordBuiltInLuaIsSavedAndReadBack()
        {
            TestEnvironment.StartLua();
            object[] saved = SingletonObject<LuaManager>.instance.LuaEnvInstance.DoString(@"
                local V = CS.UnityEngine.Vector3
                local objs = CS.System.Collections.Generic.List(CS.FileControl.FieldObjectSave)()
                objs:Add(CS.FileControl.FieldObjectSave.CreateForLua('Tree', V(1, 0, 2), V(0, 90, 0), V(1, 2, 1), V(0, 0.5, 0), true))
                local pics = CS.FileControl.GroundPics.CreateForLua('ground.png', 'off.png', 'under.png')
                local data = CS.FileControl.MapBuildSaveData.CreateForLua(3, V(2, 1, 2), pics, objs)
                return CS.UnityEngine.JsonUtility.ToJson(CS.FileControl.MapSaveJson.CreateForLua(1, data))");

            // The C# JsonUtility reads the record back, so the Lua-built objects must serialize
            // under the field names the game reads.
            FileControl.MapSaveJson map = JsonUtility.FromJson<FileControl.MapSaveJson>((string)saved[0]);

            Assert.Equal(1, map.type);
            Assert.Equal(3, map.data.Version);
            Assert.Equal(new Vector3(2, 1, 2), map.data.mapScale);
            Assert.Equal("off.png", map.data.pics.Ground_offTrack);
            FileControl.FieldObjectSave tree = Assert.Single(map.data.fieldobjsave);
            Assert.Equal("Tree", tree.name);
            Assert.Equal(new Vector3(0, 90, 0), tree.eulerAngles);
            Assert.Equal(new Vector3(1, 2, 1), tree.scale);
            Assert.Equal(new Vector3(0, 0.5f, 0), tree.offset);
            Assert.True(tree.inverse);
        }

        [Fact]
        public void FieldObjItemClickReachesItsLuaTable()
        {
            TestEnvironment.StartLua();
            FieldObjItem item = new GameObject("item").AddComponent<FieldObjItem>();
            item.fbxName = "Tree";
            item.itemType = FieldObjItem.ItemType.Obj;
            // One frame lets the item's start-up run before the click arrives.
            Host.RunFrame();

            item.gameObject.SendMessage("OnClick");

            // The object takes its name from fbxName.
            Assert.Equal("Tree", item.name);
            LuaTable table = SingletonObject<LuaManager>.instance.Global.Get<LuaTable>("FieldObjItem");
            Assert.Same(item, table.Get<FieldObjItem>("selected"));
        }

        [Fact]
        public void ParserPointTurnsXmlIntoTheJsonCreateJsonFileWrites()
        {
            string json = Path.Combine(TestEnvironment.StreamingAssets, "json2.json");
            XmlDocument xml = new XmlDocument();
            // The bare point shows the defaults: it yields a single PinHolder facing up Y.
            xml.LoadXml("<set_up><b><point male='1' type='3' x='1' y='2.5' z='3' grid_x='3' dir_x='1'/><point/></b></set_up>");
            Brick brick = new GameObject("Beam").AddComponent<Brick>();
            List<FeaturePoint> points = new List<FeaturePoint>();
            // The points file is read the same on a machine whose decimal separator is a comma.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, "2.5" must still parse as 2.5 and not as 25 or as an error.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                foreach (XmlElement point in xml.GetElementsByTagName("point"))
                {
                    points.AddRange(ParserPoint.Parser(point, brick));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            CreateJsonFile.Create(new[] { "Beam" }, new[] { new float[] { 1, 2, 3 } }, new List<FeaturePoint[]> { points.ToArray() });

            Brick_Json beam = JsonUtility.FromJson<BrickJsonData>(File.ReadAllText(json)).bricks[0];
            Assert.Equal("Beam", beam.name);
            Assert.Equal(new float[] { 1, 2, 3 }, beam.boundingBoxSize);
            // Three points come from grid_x 3 and one from the bare point.
            Assert.Equal(4, beam.featurePoints.Length);
            // Turned about Y, (1, 2, 3) is (-1, 2, -3); grid_x 3 facing X repeats it 2 apart along Z.
            float[] z = { -5, -3, -1 };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal("Axle", beam.featurePoints[i].type);
                Assert.Equal(-1, beam.featurePoints[i].position[0], 4);
                Assert.Equal(2.5f, beam.featurePoints[i].position[1], 4);
                Assert.Equal(z[i], beam.featurePoints[i].position[2], 4);
            }
            Assert.Equal("PinHolder", beam.featurePoints[3].type);
            Assert.Equal(new float[] { 0, 1, 0 }, beam.featurePoints[3].direction);
        }

        [Fact]
        public void FieldObjectMarginsComeFromItsShorterSide()
        {
            FieldObjBounds bounds = FieldObjBounds.InitFieldObjBounds(new GameObject("Tree").AddComponent<FieldObject>());
            // This is a 6 x 4 rectangle about the origin. Half its shorter side is 2, and half its
            // diagonal is sqrt(3² + 2²) = sqrt(13).
            bounds.vertexs = new[] { new Vector3(-3, 0, 2), new Vector3(3, 0, 2), new Vector3(3, 0, -2), new Vector3(-3, 0, -2) };

            bounds.CalMargin();

            Assert.Equal(2f, bounds.minMargin, 4);
            Assert.Equal(Mathf.Sqrt(13), bounds.maxMargin, 4);
        }

        [Fact]
        public void HandleLowFbxKeepsTheSavedScaleOfAModel()
        {
            TestEnvironment.StartLua();
            string lowFix = InScratchDirectory("Assets\\Art\\Model\\2108low\\2108new\\lowFix.txt");
            // The tool builds backslash paths off the current directory; under MONO_IOMAP these
            // fall inside the scratch folder.
            lowFix = Environment.CurrentDirectory + "\\" + lowFix;
            string models = Environment.CurrentDirectory + "\\Assets\\Resources\\2108";
            Directory.CreateDirectory(models);
            string saved = "";
            foreach (string name in new[] { "Beam-3", "Beam-5" })
            {
                // The model files only have to exist; their content is never read here.
                File.WriteAllText(Path.Combine(models, name + ".fbx"), "");
                // Every saved entry has scale 2, so a default scale written back would show up.
                saved += ",{\"name\":\"" + name + "\",\"scale\":{\"x\":2,\"y\":2,\"z\":2},\"eur\":{\"x\":0,\"y\":90,\"z\":0},\"centor\":{\"x\":0,\"y\":0,\"z\":0}}";
            }
            // Substring(1) drops the comma in front of the first entry.
            File.WriteAllText(lowFix, "{\"lowFbxH\":[" + saved.Substring(1) + "]}");
            HandleLowFBX tool = new GameObject("HandleLowFBX").AddComponent<HandleLowFBX>();
            Host.RunFrame();

            tool.Next();
            tool.Save();

            LitJson.JsonData entries = LitJson.JsonMapper.ToObject(File.ReadAllText(lowFix))["lowFbxH"];
            Assert.Equal(2, entries.Count);
            for (int i = 0; i < entries.Count; i++)
            {
                // The saved scale of 2 must survive both Next and Save.
                Assert.Equal(2, (int)entries[i]["scale"]["x"]);
            }
        }

        [Fact]
        public void BitMapUtilsWritesAnIconOfTheSizeAsked()
        {
            // The tool writes each icon to a fixed desktop path named after the part; the scratch
            // directory catches it.
            string icon = InScratchDirectory("C:\\Users\\lorlevo\\Desktop\\bmp\\Beam 3.png");
            // The 600 x 600 view whose 40..560 margin the tool frames parts in.
            Screen.SetResolution(600, 600, false);
            MainCameraLookingDown();
            Transform parts = new GameObject("Parts").transform;
            GameObject beam = GameObject.CreatePrimitive(PrimitiveType.Cube);
            // The icon file is "Beam 3.png", so the spaces around the name must be trimmed.
            beam.name = " Beam 3 ";
            beam.transform.parent = parts;
            // A part with nothing to render (an empty group) is passed over without framing.
            new GameObject("Group").transform.parent = parts;
            GameObject tool = new GameObject("BitMapUtils");
            // The object stays inactive while target is set by reflection, so the tool's start-up
            // sees the parts when it is activated.
            tool.SetActive(false);
            BitMapUtils utils = tool.AddComponent<BitMapUtils>();
            typeof(BitMapUtils).GetField("target", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(utils, parts);
            tool.SetActive(true);

            // Icons are written over several frames, so the test waits instead of checking after
            // one frame.
            Assert.True(Host.RunUntil(() => File.Exists(icon)));

            Texture2D png = new Texture2D(2, 2);
            Assert.True(png.LoadImage(File.ReadAllBytes(icon)));
            // The icon is 150 x 150 whatever the 600 x 600 screen.
            Assert.Equal(150, png.width);
            Assert.Equal(150, png.height);
            // The empty group still gets an icon, after the cube's.
            Assert.True(Host.RunUntil(() => File.Exists(icon.Replace("Beam 3", "Group"))));
        }

        [Fact]
        public void OrbitCameraOrbitsWithTheRightButtonAndZoomsWithTheWheel()
        {
            OrbitCamera orbit = new GameObject("Camera").AddComponent<OrbitCamera>();
            Host.SetMousePosition(new Vector3(100, 100, 0));
            Host.SetMouseButton(1, true);
            Host.RunFrame();
            // A 30 pixel drag to the right with the right button held turns the camera 5 degrees
            // about Y.
            Host.SetMousePosition(new Vector3(130, 100, 0));
            Host.RunFrame();

            Assert.Equal(5f, orbit.transform.eulerAngles.y, 3);

            Host.SetMouseButton(1, false);
            Host.SetAxis("Mouse ScrollWheel", 0.1f);
            Host.RunFrame();

            // distance 10 less 0.1 * (zoomSpeed 5 - 1 + 10 * 0.5)
            Assert.Equal(9.1f, orbit.transform.position.magnitude, 3);
        }

        [Fact]
        public void MoveCarUseMouseDragsTheCarOverTheGround()
        {
            TestEnvironment.StartLua();
            Camera cam = MainCameraLookingDown();
            PythonControl python = new GameObject("PythonControl").AddComponent<PythonControl>();
            // Disabled: the test reads only its running flag, which the car's clicks set and
            // clear.
            python.enabled = false;
            LuaTable loadGround = SingletonObject<LuaManager>.instance.Global.Get<LuaTable>("LoadGroundLua");
            // The drag reads LoadGroundLua.ground. The finally block clears it again so later
            // tests see no ground.
            loadGround.Set("ground", new GameObject("Ground"));
            GameObject car = GameObject.CreatePrimitive(PrimitiveType.Cube);
            // The car is on the brick layer so the click ray picks it.
            car.layer = LayerMask.NameToLayer("brick");
            car.transform.position = new Vector3(0, 0.5f, 0);
            car.AddComponent<MoveCarUseMouse>();
            try
            {
                // The screen centre looks down onto the car at the origin.
                Host.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
                Host.SetMouseButton(0, true);
                Host.RunFrame();
                Host.SetMouseButton(0, false);
                Assert.True(python.running);

                Vector3 mouse = new Vector3(Screen.width / 2f + 200, Screen.height / 2f - 100, 0);
                Host.SetMousePosition(mouse);
                Host.RunFrame();

                Ray ray = cam.ScreenPointToRay(mouse);
                // This is where the ray meets the y = 0 plane. The car follows it in x and z and
                // keeps its height of 0.5.
                Vector3 onGround = ray.origin - ray.direction * (ray.origin.y / ray.direction.y);
                Assert.Equal(onGround.x, car.transform.position.x, 3);
                Assert.Equal(onGround.z, car.transform.position.z, 3);
                Assert.Equal(0.5f, car.transform.position.y, 3);
                // For this camera, right and down on the screen map to +x and -z.
                Assert.True(onGround.x > 0 && onGround.z < 0);

                // A second click drops the car and stops the run.
                Host.SetMouseButton(0, true);
                Host.RunFrame();
                Assert.False(python.running);
                Assert.False(car.GetComponent<MoveCarUseMouse>().picked);
            }
            finally
            {
                loadGround.Set<string, object>("ground", null);
            }
        }

        [Fact]
        public void BoundsShowOverTheHoveredBrickAndHideWhenThePointerLeaves()
        {
            Camera cam = MainCameraLookingDown();
            GameObject sceneObject = new GameObject("Scene");
            // The Scene stays inactive until cam and ground are set, so its start-up sees both.
            sceneObject.SetActive(false);
            Scene scene = sceneObject.AddComponent<Scene>();
            scene.cam = cam;
            scene.ground = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
            sceneObject.SetActive(true);
            Brick brick = GameObject.CreatePrimitive(PrimitiveType.Cube).AddComponent<Brick>();
            brick.canChange = true;
            brick.boundingBox = new BoundingBox(brick);
            brick.boundingBox.vertexs = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                // These are the eight corners of a unit cube: i % 4 < 2 picks x, i < 4 picks y,
                // and parity picks z.
                brick.boundingBox.vertexs[i] = new Vector3(i % 4 < 2 ? 0.5f : -0.5f, i < 4 ? 0.5f : -0.5f, i % 2 == 0 ? 0.5f : -0.5f);
            }
            Host.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            Host.RunFrame();

            BoundEffect bounds = brick.GetComponentInChildren<BoundEffect>();
            Assert.True(bounds.renderer.enabled);
            // A hovered brick that can change shows red bounds.
            Assert.Equal(Color.red, bounds.renderer.material.color);

            // The bottom-left corner of the screen misses the brick.
            Host.SetMousePosition(Vector3.zero);
            Host.RunFrame();

            Assert.False(bounds.renderer.enabled);
        }

        [Fact]
        public void ToolbarTipShowsWhileThePointerIsOverItsButton()
        {
            SingletonObject<LocalizationManager>.instance.LoadLocalesFile("en");
            GameObject button = new GameObject("MapBuildU");
            JTooltips tips = new GameObject("Tooltips").AddComponent<JTooltips>();
            // The button's name selects the tip text; in the English locale, MapBuildU reads
            // "Design map".
            TestEnvironment.Set(tips, "widgets", new UIWidget[] { button.AddComponent<UIWidget>() });
            Host.RunFrame();

            button.SendMessage("OnTooltip", true);
            Assert.True(UGUIToolTip.visible);
            Assert.Equal("Design map", UGUIToolTip.text);
            button.SendMessage("OnTooltip", false);
            Assert.False(UGUIToolTip.visible);
        }

        [Fact]
        public void InputHelperRemapsAnAxisPastItsRangeToTheSignedOutputMaximum()
        {
            // -1.5 lies past the 0.2..1 input range, so the result is the output maximum 0.5 with
            // the input's sign.
            Assert.Equal(-0.5f, HighlightingSystem.Demo.InputHelper.Remap(-1.5f, 0.2f, 1f, 0f, 0.5f));
            // 0.6 is halfway through 0.2..1, so the result is halfway through 0..0.5.
            Assert.Equal(0.25f, HighlightingSystem.Demo.InputHelper.Remap(0.6f, 0.2f, 1f, 0f, 0.5f), 4);
        }

        [Fact]
        public void AbcWrapsPastInt32MaxValue()
        {
            // Int32 addition wraps here instead of throwing.
            Assert.Equal(int.MinValue, PythonDLL.RCU.ABC(int.MaxValue, 1));
        }
    }
}
