/*
 * Runs the robot-building scene's toolbar. Awake reshapes the toolbar buttons according to the
 * previous scene and sets up a temp file under persistentDataPath. Start rebuilds the robot handed
 * over from the simulation, starts a 20-second autosave into that temp file, and offers to restore
 * a leftover temp file. Robot files are saved as JSON wrapped in a PBFileEncrypt record and
 * encrypted; loading tries that format first, then a per-user key, then plain JSON. Every scene
 * change first checks the robot's size and that no brick is picked, and updates or deletes the
 * temp file. Bricks are split by canChange: only editable ones are saved, and base-car bricks are
 * loaded read-only.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;
using DalreNo;

public class Toolbar : Translatable
{

    [SerializeField]
    private FileControl fileControl;

    [SerializeField]
    private Scene scene;

    [SerializeField]
    private UISprite back;

    [SerializeField]
    private ConfirmBox confirmBox;

    [SerializeField]
    private UISprite program;

    [SerializeField]
    private UISprite simulation;


    /// <summary>
    /// Folder that holds the autosave file; created in Awake if it is missing.
    /// </summary>
    private string tempDir;

    /// <summary>
    /// Autosave path shared by SaveAuto, ShowTempBox and the scene-change handlers. Saving to it
    /// skips the Lua bookkeeping, and an explicit save elsewhere deletes it.
    /// </summary>
    private string tempFile;

    /// <summary>
    /// Set only when the previous scene was "Mainpage". It skips the event and round checks on load
    /// and makes Save store round_id "0".
    /// </summary>
    private bool fromMain = false;


    private void Awake()
    {
        // With no previous scene, the toolbar keeps its default layout and only the car defaults
        // and temp path below are set.
        if (Public.instance.previousScene != null)
        {
            Transform trans_parent = back.transform.parent;
            UISprite load = trans_parent.Find("Load").GetComponent<UISprite>();
            // From the main page, the program, simulation and build buttons are hidden by alpha
            // only, so they stay in the hierarchy. Load is re-anchored just right of back, from
            // +47 to +125 pixels.
            if (Public.instance.previousScene[0] == "Mainpage")
            {
                fromMain = true;
                program.alpha = 0.0f;//hide program
                simulation.alpha = 0.0f;//hide simulation
                UISprite build_sprite = trans_parent.Find("Build").GetComponent<UISprite>();
                build_sprite.alpha = 0.0f;//hide build
                //change back button
                back.spriteName = "main";
                UIButton backbutton = back.GetComponent<UIButton>();
                backbutton.normalSprite = "main";
                backbutton.hoverSprite = "main-hover";
                backbutton.pressedSprite = "main-press";
                //change positon of load button
                load.SetAnchor(back.transform);
                load.leftAnchor.Set(1f, +47);
                load.rightAnchor.Set(1f, +125);
            }
            if (Public.instance.previousScene[0].Equals("MapBuild"))
            {
                UISprite mapbuild = trans_parent.Find("MapBuild").GetComponent<UISprite>();
                // The MapBuild button follows the same rule as Back: it leaves only when no brick
                // is picked, writes or removes the autosave, and hides the coordinate and bounds
                // helpers before the robot is saved. Unlike Back, it does not check the size.
                UIEventListener.Get(mapbuild.gameObject).onClick = (GameObject gameObject) =>
                {
                    if (scene.GetCurrentPicked() == null)
                    {
                        RoboObj.fromSim = false;
                        if (scene.AllBricks.Count == 0)
                            File.Delete(tempFile);
                        else
                            StartCoroutine(Save(tempFile));
                        RoboObj.SaveRobot();
                        foreach(Brick b in FindObjectsOfType<Brick>())
                        {
                            Coordinate.Hide(b.transform);
                            BoundUtils.HideBounds(b.transform);
                        }
                        Director.instance.LoadScene("MapBuild");
                    }
                    else
                    {
                        // A picked brick blocks leaving; the Lua script shows the message box
                        // instead.
                        LuaManager.instance.DoString(@"
                        require('Scripts/Lua/RobotBuild/FixBuild')
                        ShowMessageBoxBuild()");
                    }
                };
                //show map build
                mapbuild.alpha = 1.0f;
                mapbuild.GetComponent<UIButton>().defaultColor = Color.white;
                //change positon of load button
                load.SetAnchor(mapbuild.transform);
                load.leftAnchor.Set(1f, +47);
                load.rightAnchor.Set(1f, +125);
                //change back button
                back.spriteName = "main";
                UIButton backbutton = back.GetComponent<UIButton>();
                backbutton.normalSprite = "main";
                backbutton.hoverSprite = "main-hover";
                backbutton.pressedSprite = "main-press";
            }
        }
        // With no car chosen, "Car3" is the default with no added bricks. LoadCar treats "Car3" as
        // having no base file to read.
        if (string.IsNullOrEmpty(RoboObj.carName))
        {
            RoboObj.carName = "Car3";
            RoboObj.jsonAdd = "";
        }


        // Runs before the temp path is built, so any previous robot objects are gone before Start
        // loads the car.
        RoboObj.DestroyOri();
        tempDir = Application.persistentDataPath + "\\Temp";
        if (!Directory.Exists(tempDir))
            Directory.CreateDirectory(tempDir);
        // Backslash separators are joined by hand here, so this path is built the Windows way.
        tempFile = tempDir + "\\temp.rsr";
    }
    private void Start()
    {
        // Rebuilds the car before the autosave starts, so the first save 20 seconds later already
        // includes it.
        LoadCar();

        WebCam.GetInstance().InitCam();

        StartCoroutine(SaveAuto());
        StartCoroutine(ShowTempBox());
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Only acts when coming back from simulation. The base car file is read from StreamingAssets
    /// with canChange false, so its bricks are locked and left out of saves. The user's added
    /// bricks from RoboObj.jsonAdd are then loaded as editable.
    /// </summary>
    public void LoadCar()//load car json, if the user has passed the map
    {
        if (RoboObj.fromSim)
        {
            if (!string.IsNullOrEmpty(RoboObj.carName))
            {
                if (RoboObj.carName != "Car3")
                    LoadSimJson(File.ReadAllText(Application.streamingAssetsPath + "/car/" + RoboObj.carName + ".robot"), false);
                if (!string.IsNullOrEmpty(RoboObj.jsonAdd))
                {
                    LoadSimJson(RoboObj.jsonAdd, true);
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame before opening the box. The restore offer is made only when no added-brick
    /// JSON came from simulation and a temp file is left over. OK loads it, Cancel deletes it.
    /// </summary>
    IEnumerator ShowTempBox()
    {
        yield return null;
        if (string.IsNullOrEmpty(RoboObj.jsonAdd))
            if (File.Exists(tempFile))
            {
                confirmBox.title = T("Message");
                confirmBox.okAction = LoadTempJson;
                confirmBox.cancelAction = DeleteTemp;
                confirmBox.message = T("Unsaved robot file");
                confirmBox.Open();
            }
    }

    /// <summary>
    /// When bricks exist, the user must confirm clearing them first. The filter string uses
    /// "\0"-separated description and pattern parts for .rsr files.
    /// </summary>
    public void OpenFile()
    {
        if (scene.AllBricks.Count > 0)
        {
            confirmBox.title = T("Message");
            confirmBox.okAction = Open;
            confirmBox.message = T("Load after clearing the blocks2");
            confirmBox.Open();
        }
        else
            FileControl.Open(T("RobotFile") + "(*.rsr)\0*.RSR\0", T("Open"), LoadJson, this);
    }

    private void Open(GameObject o)
    {
        StartCoroutine(OpenDelay());
    }

    /// <summary>
    /// Clears the scene, then waits one frame so the cleared state is applied before the file
    /// dialog opens.
    /// </summary>
    IEnumerator OpenDelay()
    {
        scene.ClearData();
        yield return null;
        FileControl.Open(T("RobotFile") + "(*.rsr)\0*.RSR\0", T("Open"), LoadJson, this);
    }

    public void SaveToJson()
    {
        FileControl.Save(T("RobotFile") + "(*.rsr)\0*.RSR\0", T("Save"), "robot", Save, this);
    }


    /// <summary>
    /// Only the selected bricks are dimmed to alpha 0.3 and flagged isFreeze. Renderers on objects
    /// named "boundsGameObject" are skipped, so the bounds display keeps its look.
    /// </summary>
    public void Freeze()
    {
        foreach (Brick brick in scene.selected)
        {
            Renderer[] rens = brick.GetComponentsInChildren<Renderer>();
            foreach (Renderer ren in rens)
            {
                if (ren && !ren.transform.gameObject.name.Equals("boundsGameObject"))
                {
                    SetAlpha(ren, 0.3f); //透明度0.3f
                }
            }
            brick.isFreeze = true;
        }
    }
    
    public void Unfreeze()
    {
        foreach (Brick brick in scene.selected)
        {
            Renderer[] rens = brick.GetComponentsInChildren<Renderer>();
            foreach (Renderer ren in rens)
            {
                if (ren && !ren.transform.gameObject.name.Equals("boundsGameObject"))
                {
                    SetAlpha(ren, 1f);
                }
            }
            brick.isFreeze = false;
        }
    }

    /// <summary>
    /// Switches straight to the "web" scene with no size, pick or autosave checks.
    /// </summary>
    public void Programe()//play lua
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("web");
    }

    /// <summary>
    /// Below 0.95 the transparent shader is used; from 0.95 up, "Standard" is used. For example,
    /// Freeze's 0.3 goes transparent and Unfreeze's 1 goes back to Standard. The shader is swapped
    /// only when its name differs, and any exception is swallowed so one bad renderer cannot stop
    /// the loop.
    /// </summary>
    public void SetAlpha(Renderer ren, float alpha)
    {
        try
        {
            if (ren != null)
            {
                string fShaderName = "";
                if (alpha >= 0.95f)
                {
                    fShaderName = "Standard";
                }
                else
                {
                    fShaderName = "Transparent/VertexLit with Z";
                }

                // Renderer.materials gives this renderer its own material instances, so the alpha
                // change does not spread to other bricks sharing a material.
                Material[] mats = ren.materials;
                foreach (Material mat in mats)
                {
                    if (mat.shader.name != fShaderName)
                    {
                        mat.shader = Shader.Find(fShaderName);
                    }
                    Color color = mat.color;
                    color.a = alpha;
                    mat.color = color;
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    void LoadTempJson(GameObject o)
    {
        StartCoroutine(LoadJson(tempFile));
    }

    void DeleteTemp(GameObject o)
    {
        File.Delete(tempFile);
    }

    /// <summary>
    /// Clears and destroys every existing brick before rebuilding, so a load replaces the scene
    /// rather than adding to it. If LoadLocalFile fails, it stops before anything is cleared.
    /// </summary>
    public IEnumerator LoadJson(string path)
    {
        FileControl.SaveJson saveJson = LoadLocalFile(path);
        if (saveJson == null)
        {
            yield break;
        }

        // Scene ModelItems are collected before the clear and keyed by FbxName. Dictionary.Add
        // throws if two brick items share a name.
        ModelItem[] modelItems = FindObjectsOfType<ModelItem>();
        Dictionary<string, ModelItem> dictItems = new Dictionary<string, ModelItem>();

        scene.ClearData();
        Brick[] bricks = FindObjectsOfType<Brick>();
        foreach (Brick brick in bricks)
        {
            Destroy(brick.gameObject);
        }
        foreach (ModelItem item in modelItems)
        {
            if (item.itemType.Equals(ModelItem.ItemType.Brick))
            {
                dictItems.Add(item.FbxName, item);

            }


        }
        AngleControl anCon = FindObjectOfType<AngleControl>();

        // A file from another series loads no bricks, and the scene stays empty after the clear.
        if (saveJson.note.series.Equals(Scene.series))
        {
            ModelLibrary modelLibrary = FindObjectOfType<ModelLibrary>();
            Dictionary<string, Brick_Json> ModelLibsDic = modelLibrary.GetBricks();

            foreach (FileControl.BrickSave brickSave in saveJson.bricks)
            {
                // Yields one frame per brick, so a large robot appears over several frames.
                yield return null;
                if (!dictItems.ContainsKey(brickSave.name))
                {
                    // A brick type with no item in the scene is built from the ModelLibrary entry
                    // of the same name. That name must exist in the library, or the lookup throws.
                    ModelItem item = new ModelItem();
                    item.Init(brickSave.name, ModelLibsDic[brickSave.name].featurePoints, ModelLibsDic[brickSave.name].boundingBoxSize, ModelLibsDic[brickSave.name].scale);
                    dictItems.Add(brickSave.name, item);
                }
                Brick newBrick = dictItems[brickSave.name].Create(
                                        new Vector3(brickSave.position[0], brickSave.position[1], brickSave.position[2]),
                                         new Vector3(brickSave.eulerAngles[0], brickSave.eulerAngles[1], brickSave.eulerAngles[2]),
                                         brickSave.inverse, true);
                // A port of -1 means unassigned; any other value is registered with AngleControl
                // as used.
                newBrick.port = brickSave.port;
                if (newBrick.port != -1)
                    anCon.AddUsedPort(newBrick);
                scene.AllBricks.Add(newBrick);
            }
        }
        else
        {
            MessageBox msgbox = FindObjectOfType<MessageBox>();
            msgbox.title = T("Message");
            msgbox.message = T("Mismatched files");
            msgbox.Open();

        }
        scene.SetGroundPosition(true);

        // User-chosen files are recorded in Lua as both savedJson and lastJson. Restoring the
        // autosave leaves those Lua values unchanged.
        if (path != tempFile)
            LuaManager.instance.DoString(string.Format("RoboBuildToolbar.savedJson=[[{0}]]\nRoboBuildToolbar.lastJson=RoboBuildToolbar.savedJson", GetAddedJson(true)));
    }

    /// <summary>
    /// Returns null after showing a message on every failure. First it decrypts with the fixed key
    /// and reads a PBFileEncrypt wrapper. If that yields nothing, the raw bytes go to the fallback
    /// branch.
    /// </summary>
    private FileControl.SaveJson LoadLocalFile(string path)
    {
        byte[] buff = File.ReadAllBytes(path);
        byte[] decry = EncryptAndDecode.GetDecryptionBytes(buff, "YOUR_FILE_ENCRYPT_KEY".ToCharArray());
        string jsonstr = System.Text.Encoding.UTF8.GetString(decry);
        PBFileEncrypt pbFileEncrypt = null;
        try
        {
            pbFileEncrypt = JsonUtility.FromJson<PBFileEncrypt>(jsonstr);

        }
        catch
        {

        }
        FileControl.SaveJson saveJson;
        if (pbFileEncrypt != null)
        {

            // Only wrappers with file_type "Build" are accepted. Outside the main-page path, the
            // round's file_encrypt value decides ownership: "2" needs the same jmd_id; "1" also
            // needs the same uid and round_id; any other value skips the checks.
            if (pbFileEncrypt.file_type.Equals("Build"))
            {
                if (!fromMain)
                {
                    string file_encrypt = Public.instance.eventInfo.roundInfo.file_encrypt;
                    UserInfo userInfo = Public.instance.userInfo;
                    switch (file_encrypt)
                    {
                        case "2":
                            if (pbFileEncrypt.jmd_id != userInfo.jmd_id)
                            {
                                ShowLoadFailedMsg(T("Open failed 4"));
                                return null;
                            }
                            break;
                        case "1":
                            if (pbFileEncrypt.uid != userInfo.id || pbFileEncrypt.jmd_id != (userInfo.jmd_id) || pbFileEncrypt.round_id != Public.instance.eventInfo.roundInfo.round_id)
                            {
                                ShowLoadFailedMsg(T("Open failed 5"));
                                return null;
                            }
                            break;
                    }
                }
                // The robot JSON itself is stored as a string inside the wrapper and parsed a
                // second time.
                string file = pbFileEncrypt.file;
                try
                {
                    saveJson = JsonUtility.FromJson<FileControl.SaveJson>(file);
                }
                catch (Exception)
                {
                    ShowLoadFailedMsg(T("Open failed 2"));
                    return null;
                }
            }
            else
            {
                ShowLoadFailedMsg(T("Open failed 2"));
                return null;
            }
        }
        else
        {
            //防止学生修改加密信息
            if (!fromMain)
            {
                string file_encrypt = Public.instance.eventInfo.roundInfo.file_encrypt;
                // In encrypted rounds, an unwrapped file is accepted only if it decrypts with a
                // key made of phone, group_id and round_id joined together. Failure gives "Open
                // failed 4" and never falls through to plain JSON.
                if (file_encrypt == "1" || file_encrypt == "2")
                {
                    decry = EncryptAndDecode.GetDecryptionBytes(File.ReadAllBytes(path), (Public.instance.userInfo.phone + Public.instance.eventInfo.gameInfo.group_id + Public.instance.eventInfo.roundInfo.round_id).ToCharArray());
                    string jsonstr2 = System.Text.Encoding.UTF8.GetString(decry);
                    try
                    {
                        saveJson = JsonUtility.FromJson<FileControl.SaveJson>(jsonstr2);
                    }
                    catch (Exception)
                    {
                        ShowLoadFailedMsg(T("Open failed 4"));
                        return null;
                    }
                    return saveJson;
                }

            }
            // Otherwise the original undecrypted bytes are read as plain JSON.
            string jsonstr3 = System.Text.Encoding.UTF8.GetString(buff);
            try
            {
                saveJson = JsonUtility.FromJson<FileControl.SaveJson>(jsonstr3);
            }
            catch (Exception)
            {
                ShowLoadFailedMsg(T("File error"));
                return null;
            }
        }
        return saveJson;
    }

    private void ShowLoadFailedMsg(string msg)
    {
        MessageBox msgbox = FindObjectOfType<MessageBox>();
        msgbox.title = T("Open failed");
        msgbox.message = msg;
        msgbox.Open();

    }

    /// <summary>
    /// Builds bricks from JSON without clearing the scene, so LoadCar can stack the added bricks on
    /// top of the base car. canChange passes through to every created brick. There is no frame
    /// yield, and a series mismatch is silently ignored.
    /// </summary>
    public void LoadSimJson(string json, bool canChange)
    {
        FileControl.SaveJson saveJson = JsonUtility.FromJson<FileControl.SaveJson>(json);
        ModelItem[] modelItems = FindObjectsOfType<ModelItem>();
        Dictionary<string, ModelItem> dictItems = new Dictionary<string, ModelItem>();
        foreach (ModelItem item in modelItems)
        {
            if (item.itemType.Equals(ModelItem.ItemType.Brick))
            {
                
                dictItems.Add(item.FbxName, item);
                
            }
                
        }
        AngleControl anCon = FindObjectOfType<AngleControl>();
        
        if (saveJson.note.series.Equals(Scene.series))
        {
            ModelLibrary modelLibrary = FindObjectOfType<ModelLibrary>();
            Dictionary<string, Brick_Json> ModelLibsDic = modelLibrary.GetBricks();//load rsr
            
            foreach (FileControl.BrickSave brickSave in saveJson.bricks)
            {
                if (!dictItems.ContainsKey(brickSave.name))
                {
                    ModelItem item = new ModelItem();
                    item.Init(brickSave.name, ModelLibsDic[brickSave.name].featurePoints, ModelLibsDic[brickSave.name].boundingBoxSize, ModelLibsDic[brickSave.name].scale);
                    dictItems.Add(brickSave.name, item);
                }
                Brick newBrick = dictItems[brickSave.name].Create(
                                        new Vector3(brickSave.position[0], brickSave.position[1], brickSave.position[2]),
                                         new Vector3(brickSave.eulerAngles[0], brickSave.eulerAngles[1], brickSave.eulerAngles[2]),
                                         brickSave.inverse, canChange);
                newBrick.port = brickSave.port;
                if (newBrick.port != -1)
                    anCon.AddUsedPort(newBrick);
                scene.AllBricks.Add(newBrick);
                
            }
        }
        scene.SetGroundPosition(true);
    }

    /// <summary>
    /// Loops for as long as the component runs, starting a temp save every 20 seconds, but only
    /// when the scene has bricks.
    /// </summary>
    IEnumerator SaveAuto()
    {
        while (true)
        {
            yield return new WaitForSeconds(20.0f);
            if (scene.AllBricks.Count > 0)
                StartCoroutine(Save(tempFile));
        }
    }

    /// <summary>
    /// All work happens before the only yield. StartCoroutine therefore writes the file at once,
    /// and callers can change scene right after starting it.
    /// </summary>
    IEnumerator Save(string path)
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        List<FileControl.BrickSave> brickSaves = new List<FileControl.BrickSave>();
        foreach (Brick brick in bricks)
        {
            // Base-car bricks (canChange false) are left out. The "(Clone)" suffix Unity adds to
            // instantiated objects is stripped, so names match ModelLibrary keys on load.
            if (brick.canChange)
            {
                Vector3 j = brick.transform.position;
                Vector3 j1 = brick.transform.eulerAngles;
                float[] jv = { j.x, j.y, j.z };
                float[] jv1 = { j1.x, j1.y, j1.z };
                string tname = brick.gameObject.name.Replace("(Clone)", "");
                brickSaves.Add(new FileControl.BrickSave(tname, jv, jv1, brick.offset, brick.port, brick.inverse));
            }
        }
        // The scale is rounded to four decimals; for example, 0.123456 is stored as 0.1235.
        string jsonstr = JsonUtility.ToJson(new FileControl.SaveJson(new Note() { series = Scene.series, rcu = Scene.rcu, scale = (float)Math.Round(Scene.unit, 4) }, brickSaves.ToArray()));
        string round_id = "0";
        if (!fromMain)
            round_id = Public.instance.eventInfo.roundInfo.round_id;
        // The brick JSON is wrapped with user id, round id, file type "Build" and jmd_id, then
        // encrypted with the same fixed key LoadLocalFile uses first.
        PBFileEncrypt pbFileEncrypt = new PBFileEncrypt(1, Public.instance.userInfo.id, round_id, "Build", jsonstr, Public.instance.userInfo.jmd_id);
        byte[] encry = EncryptAndDecode.SetEncryptorBytes(System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(pbFileEncrypt)), "YOUR_FILE_ENCRYPT_KEY".ToCharArray());
        File.WriteAllBytes(path, encry);
        // After an explicit save, the Lua savedJson is updated and the now-stale autosave is
        // removed.
        if (!path.Equals(tempFile))
        {
            string json_add = GetAddedJson(true);
            string cmd = string.Format("RoboBuildToolbar.savedJson = [[{0}]]", json_add);
            LuaManager.instance.DoString(cmd);
            if (File.Exists(tempFile))
                File.Delete(tempFile);
        }

        yield return null;

    }

    /// <summary>
    /// Same brick snapshot as Save, filtered on canChange equal to the argument. It returns "" when
    /// no brick matches instead of an empty brick list.
    /// </summary>
    public string GetAddedJson(bool canChange)
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        List<FileControl.BrickSave> brickSaves = new List<FileControl.BrickSave>();
        foreach (Brick brick in bricks)
        {
            if (brick.canChange == canChange)
            {
                Vector3 j = brick.transform.position;
                Vector3 j1 = brick.transform.eulerAngles;
                float[] jv = { j.x, j.y, j.z };
                float[] jv1 = { j1.x, j1.y, j1.z };
                string tname = brick.gameObject.name.Replace("(Clone)", "");
                brickSaves.Add(new FileControl.BrickSave(tname, jv, jv1, brick.offset, brick.port, brick.inverse));
            }
        }
        if (brickSaves.Count > 0)
            return JsonUtility.ToJson(new FileControl.SaveJson(new Note() { series = Scene.series, rcu = Scene.rcu, scale = (float)Math.Round(Scene.unit, 4) }, brickSaves.ToArray()));
        return "";
    }

    /// <summary>
    /// The prefab name comes from the clicked object's parent, under Resources "Prefab/Car/". It is
    /// placed at the origin.
    /// </summary>
    public void LoadCar(GameObject o)//load select car
    {
        string name = o.transform.parent.name;
        GameObject obj = Instantiate(Resources.Load("Prefab/Car/" + name)) as GameObject;
        obj.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Coordinate and bounds helpers are hidden before RoboObj.SaveRobot, then the "simulation"
    /// scene is loaded.
    /// </summary>
    public void GoSimulation()
    {
        foreach (Brick b in FindObjectsOfType<Brick>())
        {
            Coordinate.Hide(b.transform);
            BoundUtils.HideBounds(b.transform);
        }
        RoboObj.SaveRobot();
        Director.instance.LoadScene("simulation");
    }

    public void Back()
    {
        // From simulation, going back needs a valid size and no picked brick. fromSim is cleared
        // before returning, and the robot is saved by GoSimulation. Otherwise the webcam is
        // stopped before switching to "homepage".
        if (RoboObj.fromSim)
        {
            if (IsSizeRigth())
            {
                if (scene.GetCurrentPicked() == null)
                {
                    RoboObj.fromSim = false;
                    if (scene.AllBricks.Count == 0)
                        File.Delete(tempFile);
                    else
                        StartCoroutine(Save(tempFile));
                    GoSimulation();
                }
                else
                {
                    LuaManager.instance.DoString(@"
                        require('Scripts/Lua/RobotBuild/FixBuild')
                        ShowMessageBoxBuild()");
                }
            }
        }
        else
        {
            WebCam.GetInstance().StopRun();
            UnityEngine.SceneManagement.SceneManager.LoadScene("homepage");
        }
    }

    public void GoMapBuild()
    {
        // Does nothing unless the robot came from simulation. It then runs the same checks as Back
        // and returns to simulation.
        if (RoboObj.fromSim)
            if (IsSizeRigth())
            {
                if (scene.GetCurrentPicked() == null)
                {
                    RoboObj.fromSim = false;
                    if (scene.AllBricks.Count == 0)
                        File.Delete(tempFile);
                    else
                        StartCoroutine(Save(tempFile));
                    GoSimulation();
                }
                else
                {
                    LuaManager.instance.DoString(@"
                        require('Scripts/Lua/RobotBuild/FixBuild')
                        ShowMessageBoxBuild()");
                }
            }
    }

    /// <summary>
    /// Saves the robot without changing scene; fromSim is cleared first, and the helpers are hidden
    /// afterwards.
    /// </summary>
    public void SaveData()
    {
        RoboObj.fromSim = false;
        RoboObj.SaveRobot();
        foreach (Brick b in FindObjectsOfType<Brick>())
        {
            Coordinate.Hide(b.transform);
            BoundUtils.HideBounds(b.transform);
        }
    }

    /// <summary>
    /// Finds the axis-aligned extent of every bounding-box vertex of every brick. The n counter
    /// seeds min and max from the first vertex, and with no bricks all sizes stay 0 and the check
    /// passes.
    /// </summary>
    public bool IsSizeRigth()
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        float minx = 0, miny = 0, minz = 0, maxx = 0, maxy = 0, maxz = 0;
        int n = 0;
        foreach (Brick brick in bricks)
        {
            Vector3[] vertexs = brick.boundingBox.GetRealtimeVertexs();
            foreach (Vector3 vertex in vertexs)
            {
                if (n++ == 0)
                {
                    minx = vertex.x;
                    miny = vertex.y;
                    minz = vertex.z;
                    maxx = vertex.x;
                    maxy = vertex.y;
                    maxz = vertex.z;
                }
                else
                {
                    if (vertex.x < minx)
                        minx = vertex.x;
                    if (vertex.y < miny)
                        miny = vertex.y;
                    if (vertex.z < minz)
                        minz = vertex.z;
                    if (vertex.x > maxx)
                        maxx = vertex.x;
                    if (vertex.y > maxy)
                        maxy = vertex.y;
                    if (vertex.z > maxz)
                        maxz = vertex.z;
                }
            }

        }
        float sx = maxx - minx;
        float sy = maxy - miny;
        float sz = maxz - minz;
        // The limit applies in non-zero round types, or, with no event or round type 0, only when
        // RoboObj.carSize is set. The default limit is 7 by 8 by 8. carSize scales each axis by
        // 0.254, so a carSize[0] of 30 gives an x limit of 7.62.
        if (Public.instance.eventInfo != null && Public.instance.eventInfo.roundInfo.round_type != 0 
                || (Public.instance.eventInfo == null || Public.instance.eventInfo.roundInfo.round_type == 0) && RoboObj.carSize != null)
        {
            float x = 7;
            float y = 8;
            float z = 8;
            if (RoboObj.carSize != null)
            {
                x = RoboObj.carSize[0] * 0.254f;
                y = RoboObj.carSize[1] * 0.254f;
                z = RoboObj.carSize[2] * 0.254f;
            }
            if (sx > x || sy > y || sz > z)
            {
                MessageBox msgbox = FindObjectOfType<MessageBox>();
                msgbox.title = T("Error size");
                msgbox.message = T("Oversize");
                msgbox.Open();
                return false;
            }
        }
        // The height is stored only when the check passes.
        RoboObj.carheigh = sy;
        return true;

    }

    /// <summary>
    /// Drops y and keeps the horizontal x and z plane.
    /// </summary>
    private Vector2 ConvertV3ToV2(Vector3 vector3)
    {
        return new Vector2(vector3.x, vector3.z);
    }

    /// <summary>
    /// Vector2.y becomes z, and the given y goes back in the middle.
    /// </summary>
    private Vector3 ConvertV2ToV3(Vector2 vector2, float y)
    {
        return new Vector3(vector2.x, y, vector2.y);
    }

    /// <summary>
    /// Runs the same size and pick checks as scene changes and refreshes or removes the autosave
    /// before Lua toggles the program panel.
    /// </summary>
    public void ShowHideProgram()
    {
        if (IsSizeRigth())
        {
            if (scene.GetCurrentPicked() == null)
            {
                if (scene.AllBricks.Count == 0)
                    File.Delete(tempFile);
                else
                    StartCoroutine(Save(tempFile));
                LuaManager.instance.DoString("Program:ShowClicked()");
            }
            else
            {
                LuaManager.instance.DoString(@"
                require('Scripts/Lua/RobotBuild/FixBuild')
                ShowMessageBoxBuild()");
            }
        }
    }

    public void GoHomePage()
    {
        // Navigation is handled by the Lua GlobalScene object rather than by loading a scene here.
        LuaManager.instance.DoString("GlobalScene:GoHomePage()");
    }
}
