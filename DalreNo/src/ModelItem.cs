/*
 * A palette entry that holds one brick's asset name, feature-point data, bounding-box size and
 * scale, and that spawns that brick in the scene when it is clicked. Init must run before Create,
 * because Init works out the half extents x, y and z from the bounding box and Scene.unit, and
 * Create uses them. A click on a name starting with "Car" loads a whole robot instead, and asks
 * the user first if any Brick already exists. Any other click spawns a brick only when nothing is
 * picked, makes it the picked brick and gives it an unused port.
 */
using UnityEngine;
using System.IO;
using DalreNo;

public class ModelItem : MonoBehaviour
{
	public enum ItemType{ Cove, Brick }

	private string fbxName;
	private FeaturePoint_Json[] fps;
	private float[] boundingBoxSize;
	private float scale;
	private float x, y, z;

	public ModelItem.ItemType itemType;

	[SerializeField]
	private UITexture texture;

	public UISprite stateUsp;

	public string FbxName {
		get {
			return fbxName;
		}
		set {
			fbxName = value;
		}
	}

	public FeaturePoint_Json[] Fps {
		get {
			return fps; 
		}
		set {
			fps = value;
		}
	}

	public float[] BoundingBoxSize {
		get {
			return boundingBoxSize;
		}
		set {
			boundingBoxSize = value;
		}
	}

	public float Scale {
		get {
			return scale;
		}
		set {
			scale = value;
		}
	}

	public void Init(string fbxName, FeaturePoint_Json[] fps, float[] boundingBoxSize, float scale)
	{
		this.fbxName = fbxName;
		this.fps = fps;
		this.boundingBoxSize = boundingBoxSize;
		this.scale = scale;
		// Half extents of the box in scene units. For example, a size of 2 with Scene.unit 10
		// gives x = 10, so the corners sit at ±10; the zero box that car entries get gives all
		// zeros.
		x = boundingBoxSize [0] * Scene.unit / 2;
		y = boundingBoxSize [1] * Scene.unit / 2;
		z = boundingBoxSize [2] * Scene.unit / 2;
	}

	void Start ()
	{
		// Only brick entries react to clicks and are renamed; category headers keep their scene
		// name and ignore their state sprite here.
		if (itemType.Equals(ItemType.Brick))
		{
			UIEventListener.Get(gameObject).onClick = OnClicked;
			gameObject.name = fbxName;
			stateUsp.alpha = 0f;
		}
		// Runs after the rename, because the icon is looked up in bundle "ab24" by the game
		// object's name, which for bricks is now fbxName.
		texture.mainTexture = SingletonMono<AssetBundleManager>.instance.LoadRes <Texture2D>("ab24", gameObject.name);
	}

	public void OnClicked(GameObject go)
	{
		if (fbxName.StartsWith("Car"))
		{
			// If bricks are already in the scene, loading waits for the confirm box, whose OK
			// button calls CreateRobotPrefab; otherwise the robot loads at once.
			if (FindObjectOfType<Brick> () != null) {
				ConfirmBox cb = FindObjectOfType<ConfirmBox> ();
				cb.title = SingletonObject<LocalizationManager>.instance.GetString("Message");
				cb.okAction = CreateRobotPrefab;
				cb.message = SingletonObject<LocalizationManager>.instance.GetString("Load after clearing the blocks");
				cb.Open ();
			} else {
				CreateRobotPrefab(null);
			}
		} else {
			// With a brick already picked, the click does nothing, so repeated clicks cannot stack
			// bricks while one is being placed.
			if (FindObjectOfType<Scene>().GetCurrentPicked() == null) {
				Brick brick = Create (Vector3.zero, Vector3.zero, false, true);
				FindObjectOfType<Scene> ().SetCurrentPicked (brick);
				AngleControl ac = FindObjectOfType<AngleControl> ();
				brick.port = ac.GetNotUsedPort (brick);
				ac.AddUsedPort (brick);
			}
		}
	}

	private void CreateRobotPrefab(GameObject o){
		// "Car3" only clears the scene; any other car also reads streamingAssets/car/<name>.robot
		// and hands its text to LoadSimJson. In both cases RoboObj.carName then becomes "Car3" and
		// jsonAdd is emptied.
		if(fbxName.Equals ("Car3")) {
			FindObjectOfType<Scene> ().ClearData ();
		} else {
			FindObjectOfType<Scene> ().ClearData ();
			string path = Application.streamingAssetsPath + "/car/" + fbxName + ".robot";
			FindObjectOfType<Toolbar>().LoadSimJson (File.ReadAllText (path), true);
		}
		RoboObj.carName = "Car3";
		RoboObj.jsonAdd = "";
	}

	public Brick Create (Vector3 pos, Vector3 eul, bool inverse, bool canChange = true)
	{
		// Create loads the model from bundle "ab23" by fbxName, scales and centres it, then
		// attaches box, feature points and pose.
		GameObject obj = SingletonMono<AssetBundleManager>.instance.LoadRes<GameObject>("ab23", fbxName);

		Brick brick = obj.AddComponent <Brick> ();
		Utils.Scale (obj.transform, this.scale);
		Utils.ToCenter (obj.transform);

		brick.boundingBox = new BoundingBox (brick);

		// Indices 0–3 are the +y face and 4–7 the -y face in the same x/z order, so vertex i+4
		// lies straight below vertex i.
		brick.boundingBox.vertexs = new Vector3[8];
		brick.boundingBox.vertexs [0] = new Vector3 (x, y, -z);
		brick.boundingBox.vertexs [1] = new Vector3 (-x, y, -z);
		brick.boundingBox.vertexs [2] = new Vector3 (-x, y, z);
		brick.boundingBox.vertexs [3] = new Vector3 (x, y, z);
		brick.boundingBox.vertexs [4] = new Vector3 (x, -y, -z);
		brick.boundingBox.vertexs [5] = new Vector3 (-x, -y, -z);
		brick.boundingBox.vertexs [6] = new Vector3 (-x, -y, z);
		brick.boundingBox.vertexs [7] = new Vector3 (x, -y, z);

		// Each stored FeaturePoint_Json becomes a FeaturePoint bound to this brick, so the brick
		// owns fresh point objects for every Create.
		FeaturePoint[] fps = new FeaturePoint[this.fps.Length];
		for (int i = 0; i < fps.Length; ++i) {
			fps [i] = this.fps [i].ToFeaturePoint ();
			fps [i].SetBrick (brick);
		}
		brick.featurePoints = fps;

		brick.HandlePosition ();
		// The requested position and rotation are applied only after HandlePosition has run.
		obj.transform.position = pos;
		obj.transform.eulerAngles = eul;
		brick.canChange = canChange;
		brick.inverse = inverse;

		return brick;
	}
}
