/*
 * Holds the scene references, lookup tables and layout settings of a brick library panel built on
 * NGUI widgets. Its only work is in Awake, which replaces the empty allBrickNames dictionary with
 * the LocalizationManager singleton's Dict, so name lookups use that data.
 */
using System.Collections.Generic;
using LitJson;
using DalreNo;
using UnityEngine;

public class FieldObjLibrary : MonoBehaviour {
    string path;
    BrickJsonData jsondata;
    /// <summary>
    /// These are private but marked SerializeField, so Unity assigns them from the scene or prefab,
    /// and any left unassigned stay null.
    /// </summary>
    [SerializeField] private UIScrollView scrollView;
    
    [SerializeField] private UISprite spBg;

    [SerializeField] private UIGrid grid;

    [SerializeField] private UIAnchor anchor;

    [SerializeField] private TweenPosition tp;

    [SerializeField] private UIInput input;

    [SerializeField] private UISprite showHide;

    [SerializeField] private UIWidget dragWidget;

    List<ModelItem> category = new List<ModelItem>();

    [SerializeField] private Texture2D dragTexture;

    [SerializeField] private UIWidget widget;
    
    [SerializeField] private UILabel searchLab;
    
    [SerializeField] private UISprite cancelSearchBtn;
    [SerializeField] private UISprite searchBtn;
    
    
    
    private float dragXPosition;
    
    /// <summary>
    /// All of these tables are keyed by string: bricks holds brick data, sort holds string arrays,
    /// and modelItems holds lists of model items.
    /// </summary>
    private Dictionary<string, Brick_Json> bricks = new Dictionary<string, Brick_Json>();
    Dictionary<string, string[]> sort = new Dictionary<string, string[]>();
    Dictionary<string, List<ModelItem>> modelItems = new Dictionary<string, List<ModelItem>>();
    List<ModelItem> items = new List<ModelItem>();
    private bool show = true;
    private int column = 3; //一行3个


    private Dictionary<string, string> allBrickNames = new Dictionary<string, string>();
    private bool isDrag;
    private void Awake()
    {
        allBrickNames = SingletonObject<LocalizationManager>.instance.Dict;
    }

    // Use this for initialization
    void Start ()
    {
    }

    public void SwitchCategory(GameObject obj)
    {
        
    }
}
