/*
 * Test helpers for bills and brick data. Start sends two bill requests with different codes: one
 * runs as a coroutine that logs the response and writes it to a local file, and the other goes
 * through Http.instance.Post and has its result logged. ParserXML reads a set-up XML file and
 * loads each listed brick prefab from Resources. It measures each brick's combined renderer
 * bounds, parses the brick's point elements through ParserPoint.Parser, and passes names, extents
 * and per-brick points to CreateJsonFile.Create. FeaturePointParser reads brick JSON, keeps the
 * names that match fnames, and builds each brick with an eight-corner bounding box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using XLua;
public class TestUtils : MonoBehaviour
{
	public string[] fnames;
	public Transform target;
	private string path = "F:\\UnityProject\\DalreNo_2019.2.4\\Assets\\StreamingAssets\\SetUp - 副本.xml";
	/// <summary>
	/// Filled by ParserXML with every brick's points and never cleared, so a second call appends to
	/// the first call's points.
	/// </summary>
	private List<FeaturePoint> featurePoints = new List<FeaturePoint>();
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_Start;
	[NonSerialized]
	private static __XLua_Gen_Delegate1 __Hotfix0_TTTTTTTTTTTTTT;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_ParserXML;
	[NonSerialized]
	private static __XLua_Gen_Delegate6 __Hotfix0_FeaturePointParser;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 __Hotfix0_Parser;
	[NonSerialized]
	private static __XLua_Gen_Delegate0 _c__Hotfix0_ctor;
	private void Start()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_Start = TestUtils.__Hotfix0_Start;
		if (@__Hotfix0_Start != null)
		{
			@__Hotfix0_Start(this);
			return;
		}
		// StartCoroutine runs RequestBill up to its first yield, which starts the web request,
		// before the next lines run.
		StartCoroutine(TTTTTTTTTTTTTT());
		string url = DalreNo.Public.Setting("http://billing.example") + "//api/Home/index2/getBillFromCodes/";
		string param = "secret=YOUR_SECRET&codes=00022145203139483053500F0047002B";
		Debug.Log(Http.instance.Post(url, param));
	}
	/// <summary>
	/// This wrapper only returns RequestBill's enumerator, so a hook can supply a different
	/// coroutine in its place.
	/// </summary>
	private IEnumerator TTTTTTTTTTTTTT()
	{
		__XLua_Gen_Delegate1 @__Hotfix0_TTTTTTTTTTTTTT = TestUtils.__Hotfix0_TTTTTTTTTTTTTT;
		if (@__Hotfix0_TTTTTTTTTTTTTT != null)
		{
			return @__Hotfix0_TTTTTTTTTTTTTT(this);
		}
		return RequestBill();
	}
	/// <summary>
	/// timeout is in seconds. The body is read after SendWebRequest completes, then logged, and
	/// then written with WriteAllText, which overwrites the file.
	/// </summary>
	private IEnumerator RequestBill()
	{
		string uri = DalreNo.Public.Setting("http://billing.example") + "//api/Home/index2/getBillFromCodes/";
		string param = "secret=YOUR_SECRET&codes=00022137203139483053500F0047002B";
		UnityWebRequest www = UnityWebRequest.Post(uri, param);
		www.timeout = 100;
		yield return www.SendWebRequest();
		string str = www.downloadHandler.text;
		Debug.Log(str);
		File.WriteAllText("C:\\Users\\user\\Desktop\\bi.txt", str);
	}
	private void ParserXML()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_ParserXML = TestUtils.__Hotfix0_ParserXML;
		if (@__Hotfix0_ParserXML != null)
		{
			@__Hotfix0_ParserXML(this);
			return;
		}
		XmlDocument xmlDocument = new XmlDocument();
		// Every child of set_up is cast to XmlElement in the loop below. Skipping comments keeps
		// comment nodes out of ChildNodes, where one would throw InvalidCastException.
		XmlReaderSettings settings = new XmlReaderSettings
		{
			IgnoreComments = true
		};
		XmlReader reader = XmlReader.Create(path, settings);
		xmlDocument.Load(reader);
		XmlNodeList childNodes = xmlDocument.SelectSingleNode("set_up").ChildNodes;
		List<string> names = new List<string>();
		List<FeaturePoint[]> pointsPerBrick = new List<FeaturePoint[]>();
		List<float[]> extentsList = new List<float[]>();
		foreach (XmlElement element in childNodes)
		{
			string address = element.GetAttribute("address");
			// address needs at least three '/'-separated parts; "a/b/c/d" yields "c". Fewer parts
			// throw IndexOutOfRangeException.
			address = address.Split('/')[2];
			GameObject brickObject = UnityEngine.Object.Instantiate(Resources.Load("2108/" + address)) as GameObject;
			Brick brick = brickObject.AddComponent<Brick>();
			// This method centres the brick and then scales it. FeaturePointParser scales first
			// and then centres.
			Utils.ToCenter(brickObject.transform);
			Utils.Scale(brickObject.transform, 10f);
			names.Add(address);
			List<FeaturePoint> brickPoints = new List<FeaturePoint>();
			MeshRenderer[] renderers = brickObject.GetComponentsInChildren<MeshRenderer>();
			Bounds bounds = default(Bounds);
			for (int i = 0; i < renderers.Length; i++)
			{
				// The union is seeded with the first renderer's bounds; starting from
				// default(Bounds) would pull the origin into the union. A brick with no renderers
				// keeps zero extents.
				if (i == 0)
				{
					bounds = renderers[i].bounds;
				}
				else
				{
					bounds.Encapsulate(renderers[i].bounds);
				}
			}
			// Extents are half-sizes divided by 0.127. FeaturePointParser multiplies
			// boundingBoxSize by 0.127 and uses the result as half-sizes. For example, an extent
			// of 0.254 is stored as 2.
			bounds.extents /= 0.127f;
			extentsList.Add(new float[3] { bounds.extents.x, bounds.extents.y, bounds.extents.z });
			// GetElementsByTagName finds point elements at any depth under this element, not only
			// among its direct children.
			XmlNodeList pointNodes = element.GetElementsByTagName("point");
			foreach (object pointNode in pointNodes)
			{
				FeaturePoint[] parsed = ParserPoint.Parser((XmlElement)pointNode, brick);
				featurePoints.AddRange(parsed);
				// Each parsed point goes both into the class-wide list and into this brick's list;
				// only the per-brick lists reach CreateJsonFile.
				brickPoints.AddRange(parsed);
			}
			pointsPerBrick.Add(brickPoints.ToArray());
		}
		CreateJsonFile.Create(names.ToArray(), extentsList.ToArray(), pointsPerBrick);
	}
	private void FeaturePointParser(string path)
	{
		__XLua_Gen_Delegate6 @__Hotfix0_FeaturePointParser = TestUtils.__Hotfix0_FeaturePointParser;
		if (@__Hotfix0_FeaturePointParser != null)
		{
			@__Hotfix0_FeaturePointParser(this, path);
			return;
		}
		BrickJsonData brickJsonData = JsonUtility.FromJson<BrickJsonData>(File.ReadAllText(path));
		_ = brickJsonData.notes.scale;
		foreach (Brick_Json brickJson in brickJsonData.bricks)
		{
			// An empty fnames keeps every brick. Otherwise a brick is kept when its name contains
			// any filter as a case-sensitive substring, so "beam" keeps "beam_5".
			if (fnames.Length != 0)
			{
				bool matched = false;
				foreach (string filter in fnames)
				{
					if (brickJson.name.Contains(filter))
					{
						matched = true;
					}
				}
				if (!matched)
				{
					continue;
				}
			}
			GameObject brickObject = UnityEngine.Object.Instantiate(Resources.Load("2108/" + brickJson.name)) as GameObject;
			Brick brick = brickObject.AddComponent<Brick>();
			Utils.Scale(brickObject.transform, brickJson.scale);
			Utils.ToCenter(brickObject.transform);
			// Corners 0–3 lie at +halfY and corners 4–7 at -halfY. Both sets go round x/z in the
			// order (+,-), (-,-), (-,+), (+,+). For example, a size of 10 gives half-sizes of
			// 1.27.
			float halfX = brickJson.boundingBoxSize[0] * 0.127f;
			float halfY = brickJson.boundingBoxSize[1] * 0.127f;
			float halfZ = brickJson.boundingBoxSize[2] * 0.127f;
			brick.boundingBox = new BoundingBox(brick);
			brick.boundingBox.vertexs = new Vector3[8];
			brick.boundingBox.vertexs[0] = new Vector3(halfX, halfY, -halfZ);
			brick.boundingBox.vertexs[1] = new Vector3(-halfX, halfY, -halfZ);
			brick.boundingBox.vertexs[2] = new Vector3(-halfX, halfY, halfZ);
			brick.boundingBox.vertexs[3] = new Vector3(halfX, halfY, halfZ);
			brick.boundingBox.vertexs[4] = new Vector3(halfX, -halfY, -halfZ);
			brick.boundingBox.vertexs[5] = new Vector3(-halfX, -halfY, -halfZ);
			brick.boundingBox.vertexs[6] = new Vector3(-halfX, -halfY, halfZ);
			brick.boundingBox.vertexs[7] = new Vector3(halfX, -halfY, halfZ);
			brick.featurePoints = new FeaturePoint[brickJson.featurePoints.Length];
		}
	}
	private void Parser()
	{
		__XLua_Gen_Delegate0 @__Hotfix0_Parser = TestUtils.__Hotfix0_Parser;
		if (@__Hotfix0_Parser != null)
		{
			@__Hotfix0_Parser(this);
			return;
		}
		File.ReadAllBytes("C:\\Users\\user\\AppData\\LocalLow\\ZENREDOR\\DalreNo\\SE\\2020_11_23 17_09_03.se");
	}
	public TestUtils()
	{
		__XLua_Gen_Delegate0 @_c__Hotfix0_ctor = TestUtils._c__Hotfix0_ctor;
		@_c__Hotfix0_ctor?.Invoke(this);
	}
}
