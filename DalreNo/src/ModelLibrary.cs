/*
 * Builds and runs a collapsible, searchable brick palette. Start reads streamingAssets/json.json,
 * copies its scale, series and rcu into Scene statics, and wires up the category headers it finds
 * under the first grandchild. It then starts InitList, which fills the sort and bricks lookups
 * and, a frame later, toggles each header once. SwitchCategory creates a category's ModelItems the
 * first time the category opens and caches them in modelItems; after that it only shows or hides
 * them. A search hides the headers and cached items and builds temporary entries in items, which
 * are destroyed again by the next search, an empty search, FoldAll or UnFoldAll. The panel can
 * slide aside, or be resized by dragging, and a resize recomputes the number of grid columns.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalreNo;

public class ModelLibrary : MonoBehaviour
{
	private string path;
	private BrickJsonData jsondata;

	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private UISprite spBg;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIAnchor anchor;
	[SerializeField]
	private TweenPosition tp;
	[SerializeField]
	private UIInput input;
	[SerializeField]
	private UISprite showHide;
	[SerializeField]
	private UIWidget dragWidget;
	private List<ModelItem> category = new List<ModelItem>();
	[SerializeField]
	private Texture2D dragTexture;
	[SerializeField]
	private UIWidget widget;
	[SerializeField]
	private UILabel searchLab;
	[SerializeField]
	private UISprite cancelSearchBtn;
	[SerializeField]
	private UISprite searchBtn;
	private float dragXPosition;

	private Dictionary<string, Brick_Json> bricks = new Dictionary<string, Brick_Json> ();
	/// <summary>
	/// Category name to the brick names listed under it, in file order.
	/// </summary>
	private Dictionary<string, string[]> sort = new Dictionary<string, string[]> ();
	/// <summary>
	/// Items created by SwitchCategory; they persist and are only shown or hidden afterwards.
	/// </summary>
	private Dictionary<string, List<ModelItem>> modelItems = new Dictionary<string, List<ModelItem>> ();
	/// <summary>
	/// Search results only; every code path that replaces them destroys their game objects first.
	/// </summary>
	private List<ModelItem> items = new List<ModelItem> ();
	private bool show = true;
	private int column = 3;

	/// <summary>
	/// Replaced in Awake by the localization dictionary, so it is filled before Start, search or
	/// tooltips use it.
	/// </summary>
	private Dictionary<string, string> allBrickNames = new Dictionary<string, string> ();
    private bool isDrag;

	void Awake(){
		allBrickNames = SingletonObject<LocalizationManager>.instance.Dict;
	}

    void Start()
    {
        path = Application.streamingAssetsPath + "/json.json";
        string json = File.ReadAllText(path);
        jsondata = JsonUtility.FromJson<BrickJsonData>(json);
        Scene.unit = jsondata.notes.scale;
        Scene.series = jsondata.notes.series;
		Scene.rcu = jsondata.notes.rcu;

        // Each header must carry a ModelItem, and its game object name must be a category key in
        // sort.
        foreach (Transform child in transform.GetChild(0).GetChild(0))
        {
			category.Add(child.GetComponent<ModelItem>());
			UIEventListener.Get(child.gameObject).onClick = SwitchCategory;
			UIEventListener.Get(child.gameObject).onTooltip = OnMyTooltip;
        }
        StartCoroutine(InitList());

		UIEventListener.Get(showHide.gameObject).onClick = ShowHide;
		UIEventListener.Get(dragWidget.gameObject).onDrag = OnShowHideDrag;
		UIEventListener.Get(dragWidget.gameObject).onDragEnd = OnShowHideDragEnd;
		UIEventListener.Get(dragWidget.gameObject).onHover = OnShowHideHover;

		searchLab.text = SingletonObject<LocalizationManager>.instance.GetString ("Search");
    }

	IEnumerator InitList(){
		bricks.Clear ();

		// Dictionary.Add throws on a repeated category or brick name, so names in the JSON must be
		// unique.
		foreach (Category c in jsondata.sort) {
			sort.Add (c.name, c.bricks);
		}

		for (int i = 0; i < jsondata.bricks.Length; i++) {
			bricks.Add (jsondata.bricks [i].name, jsondata.bricks [i]);
		}

		yield return null;
		// A header whose sprite is "unfold" opens on this call, so such categories start expanded.
		foreach (ModelItem obj in category)
		{
			SwitchCategory (obj.gameObject);
		}
		yield break;
	}

	public void SwitchCategory(GameObject obj)
	{
		string name = obj.name;
		ModelItem mi = obj.GetComponent<ModelItem> ();
		// The sprite doubles as state: "unfold" means closed, so this click opens the category and
		// flips the sprite to "fold".
		if (mi.stateUsp.spriteName.Equals ("unfold")) {
			mi.stateUsp.spriteName = "fold";
			if(modelItems.ContainsKey(name)){
				foreach (ModelItem item in modelItems[name])
				{
					item.gameObject.SetActive(true);
				}
			}else{
				// New items are inserted right after their header. For example, a header at index
				// 2 with three bricks puts them at 3, 4 and 5, ahead of the next header.
				int index = obj.transform.GetSiblingIndex ();
				List<ModelItem> list = new List<ModelItem> ();
				foreach (string str in sort [name]){
					GameObject go = Instantiate(Resources.Load ("Prefab/ModelItem")) as GameObject;
					go.transform.parent = obj.transform.parent;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = Vector3.one * -100f;
					go.transform.SetSiblingIndex (++index);
					ModelItem item = go.GetComponent<ModelItem> ();
					item.itemType = ModelItem.ItemType.Brick;
					UIEventListener.Get(go).onTooltip = OnMyTooltip;
					// The first category holds preset cars with no entry in bricks, so they get
					// only a name, no feature points, a zero box and scale 0.
					if(obj.Equals(category[0].gameObject)){
						item.Init (str, null, new float[3], 0);
					}else{
						item.Init(bricks[str].name, bricks [str].featurePoints, bricks [str].boundingBoxSize, bricks [str].scale);					
					}
					list.Add (item);
				}
				modelItems.Add (name, list);
			}
		} else {
			mi.stateUsp.spriteName = "unfold";
			foreach (ModelItem item in modelItems [name])
			{
				item.gameObject.SetActive(false);
			}
		}
		grid.enabled = true;
	}

	public Dictionary<string, string> GetAllBrickNames(){
		return allBrickNames;
	}

	public Dictionary<string, Brick_Json> GetBricks(){
		return bricks;
	}

	/// <summary>
	/// Returns null for an unknown category instead of throwing.
	/// </summary>
	public string[] GetSort(string key)
	{
		if (sort.ContainsKey (key)) {
			return sort [key];
		} else {
			return null;
		}
	}

	/// <summary>
	/// Slides the panel by spBg.width - 10, to the left to hide it or to the right to show it.
	/// Starting from the current position lets a click during a running tween reverse it from where
	/// it is.
	/// </summary>
	public void ShowHide(GameObject go){
		show = !show;
		if (!show) {
			showHide.spriteName = "model-show-hide-2";
			tp.from = tp.transform.localPosition;
			tp.to = tp.from + Vector3.left * (spBg.width - 10);
			tp.ResetToBeginning ();
			tp.PlayForward();
		} else {
			showHide.spriteName = "model-show-hide";
			tp.from = tp.transform.localPosition;
			tp.to = tp.from + Vector3.right * (spBg.width - 10);
			tp.ResetToBeginning ();
			tp.PlayForward ();
		}
	}

	void OnShowHideHover(GameObject go, bool state){
		if (state) {
			// The drag cursor's hotspot is 105 pixels from its left edge.
			Cursor.SetCursor (dragTexture, Vector2.right * 105, CursorMode.Auto);
		} else {
			// During a drag, leaving the handle keeps the drag cursor; OnShowHideDragEnd restores
			// the default.
			if(!isDrag)
				Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
		}
	}

	void OnShowHideDragEnd(GameObject go){
        isDrag = false;
        Cursor.SetCursor (null, Vector2.zero, CursorMode.Auto);
	}

	void OnShowHideDrag(GameObject go, Vector2 delta){
        isDrag = true;
		// Converts the mouse x from screen pixels to the UI widget's width. For example, on a
		// 1920-pixel screen with a widget width of 1920, a mouse x of 960 gives 960; the result is
		// then clamped to 300–1500.
		int width = (int)(Input.mousePosition.x * widget.width / Screen.width);
		if(width <= 300){
			spBg.width = 300;
		}else if(width >= 1500){
			spBg.width = 1500;
		}else{
			spBg.width = width;
		}
		// Columns are 90 units wide after 20 units of padding: width 300 gives 3 columns and width
		// 1500 gives 16. The grid repositions only when the count changes.
		int col = (spBg.width - 20) / 90;
		if (col != column) {
			column = col;
			grid.maxPerLine = column;
			grid.Reposition ();
			// After the reflow, a grid that has ended up left of x = 0 is moved back to 0.
			if (grid.transform.localPosition.x < 0) {
				grid.transform.localPosition -= Vector3.right * grid.transform.localPosition.x;
			}
		}
	}

	/// <summary>
	/// Drops the search results and closes every open category, leaving all headers visible.
	/// </summary>
	public void FoldAll(){
		foreach (ModelItem item in items) {
			Destroy (item.gameObject);
		}
		items.Clear ();
		foreach (ModelItem mi in category) {
			mi.gameObject.SetActive (true);
			if (mi.stateUsp.spriteName.Equals ("fold")) {
				SwitchCategory (mi.gameObject);		
			}
		}
	}

	public void UnFoldAll(){
		foreach (ModelItem item in category) {
			item.gameObject.SetActive (false);
		}
		foreach (ModelItem item in items) {
			Destroy (item.gameObject);
		}
		items.Clear ();
		foreach (ModelItem mi in category) {
			mi.gameObject.SetActive (true);
			if (mi.stateUsp.spriteName.Equals ("unfold")) {
				SwitchCategory (mi.gameObject);		
			} else {
				// An open category's items may have been hidden by a search.
				foreach (ModelItem item in modelItems [mi.name]) {
					item.gameObject.SetActive (true);
				}
			}
		}
	}

	public void OnSearchValueChanged(){
		// The alphas of the two buttons act as state: typing swaps in the cancel button, and
		// clearing the text swaps the search button back.
		if (searchBtn.alpha == 1) {
			if (input.value.Length > 0) {
				cancelSearchBtn.alpha = 1;
				searchBtn.alpha = 0;
			}
		} else if (cancelSearchBtn.alpha == 1) {
			if (input.value.Length == 0) {
				cancelSearchBtn.alpha = 0;
				searchBtn.alpha = 1;
			}
		}
	}

	public void SearchSubmit(){
		string str = input.value;

		// An empty query restores the headers and the items of open categories, then throws away
		// the results.
		if (string.IsNullOrEmpty (str)) {
			scrollView.ResetPosition ();
			foreach (ModelItem item in category) {
				item.gameObject.SetActive (true);
				if (modelItems.ContainsKey (item.name)) {
					if (item.stateUsp.spriteName.Equals ("fold")) {
						foreach (var listItem in modelItems[item.name])
						{
							listItem.gameObject.SetActive (true);
						}
					}
				}	
			}
			foreach (ModelItem p in items) {
				Destroy (p.gameObject);
			}
			items.Clear ();
		} else {
			foreach (ModelItem item in category) {
				item.gameObject.SetActive (false);
			}
			foreach (var value in modelItems.Values)
			{
				foreach (var item in value)
				{
					item.gameObject.SetActive (false);
				}
			}
			foreach (ModelItem p in items) {
				Destroy (p.gameObject);
			}
			items.Clear ();

			// Results are inserted from sibling index 0, ahead of all headers, in category order;
			// a brick listed in two categories appears twice.
			int index = 0;
			foreach (string[] types in sort.Values)
			{
				foreach (string type in types)
				{
					// Matches a substring of the localized name, case-sensitive; names without a
					// localized entry never match.
					if (allBrickNames.ContainsKey (type )&& allBrickNames [type ].Contains (str)) {
						GameObject go = Instantiate(Resources.Load ("Prefab/ModelItem")) as GameObject;
						go.transform.parent = category [0].transform.parent;
						go.transform.localScale = Vector3.one;
						go.transform.localPosition = category [0].transform.localPosition;
						go.transform.SetSiblingIndex (index++);
						ModelItem item = go.GetComponent<ModelItem> ();
						item.itemType = ModelItem.ItemType.Brick;
						UIEventListener.Get(go).onTooltip = OnMyTooltip;
						// A preset car has no brick data and is set up as in its category.
						if(bricks.ContainsKey(type)){
							item.Init(bricks[type].name, bricks [type].featurePoints, bricks [type].boundingBoxSize, bricks [type].scale);
						}else{
							item.Init (type, null, new float[3], 0);
						}
						items.Add (item);
					}
				}
			}
		}
		grid.enabled = true;
	}

	public void SearchCancel(){
		// Submitting the emptied input lets any submit handler bound to it run with an empty
		// query.
		input.value = "";
		input.Submit ();
	}

	public void ScrollUp(){
		float value = scrollView.verticalScrollBar.value;
		if (value > 0) {
			// Each step moves the scroll bar by 0.1, clamped to the range 0–1.
			float result = Mathf.Max (0, value - 0.1f);
			scrollView.verticalScrollBar.value = result;
		}
	}

	public void ScrollDown(){
		float value = scrollView.verticalScrollBar.value;
		if (value < 1) {
			float result = Mathf.Min (1, value + 0.1f);
			scrollView.verticalScrollBar.value = result;
		}
	}

	void OnMyTooltip(GameObject go, bool state){
		if (allBrickNames.ContainsKey (go.name)) {
			// Only items whose name has a localized entry get a tooltip. A hide event (state
			// false) shows no text, which hides it.
			UITooltip.Show (state ? "\n   " + allBrickNames [go.name] : null);
		}
	}
}
