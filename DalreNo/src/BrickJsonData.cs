/*
 * Serializable classes mirror a JSON brick set: notes with series metadata, bricks that each carry
 * feature points, and named categories listing brick names. FeaturePoint_Json.ToFeaturePoint turns
 * one raw feature point into a runtime FeaturePoint, mapping its type string to an enum value and
 * scaling position and length by half of Scene.unit.
 */
using LitJson;
using UnityEngine;

[System.Serializable]
public class BrickJsonData
{
    public Note notes;
    public Brick_Json[] bricks;
    public Category[] sort;
}

[System.Serializable]
public class Note
{
    public string series;
    public float scale;
    public string rcu;
    public string version;
}

[System.Serializable]
public class Category
{
    public string name;
    public string[] bricks;
}

[System.Serializable]
public class Brick_Json
{
    public int id;
    public string name;
    public float scale;
    public float[] boundingBoxSize;

    public FeaturePoint_Json[] featurePoints;
}

[System.Serializable]
public class FeaturePoint_Json
{
    public string type;

    public float[] position;

    public float[] direction;

    /// <summary>
    /// Left at 2, this becomes exactly Scene.unit after the half-unit scaling in ToFeaturePoint.
    /// </summary>
    public float length = 2f;

    public bool isAxis;

    public FeaturePoint ToFeaturePoint()
    {
        var tmp = new FeaturePoint();
        // A type string matching none of the four cases leaves feature at FeaturePoint's default
        // value.
        switch (type)
        {
            case "Pin":
                tmp.feature = FeaturePoint.Feature.Pin;
                break;
            case "PinHolder":
                tmp.feature = FeaturePoint.Feature.PinHolder;
                break;
            case "Axle":
                tmp.feature = FeaturePoint.Feature.Axle;
                break;
            case "AxleHolder":
                tmp.feature = FeaturePoint.Feature.AxleHolder;
                break;
        }

        // position needs at least three elements; with Scene.unit 1, [2,0,0] becomes (1,0,0),
        // while direction below is copied unscaled.
        tmp.position = new Vector3(position[0], position[1], position[2]) * Scene.unit/2f;
        tmp.direction = new Vector3(direction[0], direction[1], direction[2]);
        tmp.length = length * Scene.unit/2f;
        tmp.isAxis = isAxis;

        return tmp;
    }
}
