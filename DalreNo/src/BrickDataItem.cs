/*
 * Holds one brick type's data loaded from JSON and turns a GameObject into a Brick from it. Init
 * must run first: it stores the name, feature points, bounding box size and scale, and precomputes
 * half-extents from Scene.unit. Create then attaches a Brick component, builds its bounding box
 * corners and feature points, and places and rotates the object.
 */
using UnityEngine;

public class BrickDataItem
{
    private string fbxName;
    public FeaturePoint_Json[] fps;
    private float[] boundingBoxSize;
    private float scale;

    private float x, y, z;

    [SerializeField] private UITexture texture;
    public UISprite stateUsp;

    public string FbxName
    {
        get { return fbxName; }
        set { fbxName = value; }
    }

    public FeaturePoint_Json[] Fps
    {
        get { return fps; }
        set { fps = value; }
    }

    public float[] BoundingBoxSize
    {
        get { return boundingBoxSize; }
        set { boundingBoxSize = value; }
    }

    public float Scale
    {
        get { return scale; }
        set { scale = value; }
    }


    /// <summary>
    /// boundingBoxSize must hold at least three values; with size 2 and Scene.unit 0.254 a
    /// half-extent is 2 × 0.254 / 2 = 0.254.
    /// </summary>
    public void Init(string fbxName, FeaturePoint_Json[] fps, float[] boundingBoxSize, float scale)
    {
        this.fbxName = fbxName;
        this.fps = fps;
        this.boundingBoxSize = boundingBoxSize;
        this.scale = scale;
        x = boundingBoxSize[0] * Scene.unit / 2;
        y = boundingBoxSize[1] * Scene.unit / 2;
        z = boundingBoxSize[2] * Scene.unit / 2;
    }

    public Brick Create(GameObject o,
        Vector3 pos,
        Vector3 eul,
        bool inverse,
        bool canChange = true)
    {
        // Scaling and centring happen before the box and feature points are attached, so these are
        // built for the centred, scaled object.
        Brick b = o.AddComponent<Brick>();

        Utils.Scale(o.transform, scale);
        Utils.ToCenter(o.transform);
        b.boundingBox = new BoundingBox(b);
        b.boundingBox.vertexs = new Vector3[8];
        // Vertices 0–3 form the +y face and 4–7 the −y face, with the same x/z order on both.
        b.boundingBox.vertexs[0] = new Vector3(x, y, -z);
        b.boundingBox.vertexs[1] = new Vector3(-x, y, -z);
        b.boundingBox.vertexs[2] = new Vector3(-x, y, z);
        b.boundingBox.vertexs[3] = new Vector3(x, y, z);
        b.boundingBox.vertexs[4] = new Vector3(x, -y, -z);
        b.boundingBox.vertexs[5] = new Vector3(-x, -y, -z);
        b.boundingBox.vertexs[6] = new Vector3(-x, -y, z);
        b.boundingBox.vertexs[7] = new Vector3(x, -y, z);
        FeaturePoint[] featurePoints = new FeaturePoint[fps.Length];
        // Each feature point is a fresh conversion of its JSON entry linked back to this brick, so
        // bricks made from the same item do not share them.
        for (int i = 0; i < featurePoints.Length; i++)
        {
            featurePoints[i] = fps[i].ToFeaturePoint();
            featurePoints[i].SetBrick(b);
        }

        b.featurePoints = featurePoints;
        // HandlePosition runs before pos and eul are applied, while the object is still at its
        // centred placement.
        b.HandlePosition();
        o.transform.position = pos;
        o.transform.eulerAngles = eul;
        b.canChange = canChange;
        b.inverse = inverse;
        return b;
    }
}
