/*
 * Builds a brick data JSON document from parallel arrays of names, bounding box sizes and feature
 * point lists, and writes it to json2.json in the streaming assets folder. Each feature point
 * becomes its feature name as text plus position and direction as three-number arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CreateJsonFile
{
    /// <summary>
    /// Index i of names, boundingBox and featurePoints describes the same brick; the last two need
    /// at least as many entries as names.
    /// </summary>
    public static void Create(string[] names,
        float[][] boundingBox,
        List<FeaturePoint[]> featurePoints)
    {
        Brick_Json[] bricks = new Brick_Json[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            FeaturePoint[] fps = featurePoints[i];
            FeaturePoint_Json[] featurePoints_Jsons = new FeaturePoint_Json[fps.Length];
            
            for (int j = 0; j < featurePoints_Jsons.Length; j++)
            {
                String type = fps[j].feature.ToString();
                float[] position = new float[]
                    {fps[j].position.x, fps[j].position.y, fps[j].position.z};
                float[] direction = new float[]
                    {fps[j].direction.x, fps[j].direction.y, fps[j].direction.z};
                featurePoints_Jsons[j] = new FeaturePoint_Json()
                    {direction = direction, position = position, type = type};
            }

            // Every brick gets scale 10, and the notes block below is fixed for all bricks.
            bricks[i] = new Brick_Json()
            {
                name = names[i],
                featurePoints = featurePoints_Jsons,
                scale = 10,
                boundingBoxSize = boundingBox[i]
            };
        }

        string json = JsonUtility.ToJson(new BrickJsonData()
        {
            notes = new Note()
            {
                series = "2108",
                scale = 0.254f
            },
            bricks = bricks
        });
        Debug.Log(json);
        // Any existing json2.json is overwritten; HandleLowFBX reads json.json, not this file.
        File.WriteAllText(Application.streamingAssetsPath + "/json2.json", json);
    }
}
