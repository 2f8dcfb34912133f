using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Helpers shared by the game's scripts.
/// </summary>
public static class Utils
{
    public enum LogType
    {
        Log,
        Warning,
        Error,
    }

    /// <summary>
    /// Named only in a generated hotfix delegate; no value of it is used.
    /// </summary>
    public enum RenderingMode
    {
    }

    /// <summary>
    /// Scales a model's parts about its pivot, leaving the root at unit scale, so a brick's box
    /// and feature points (kept in unscaled local units) match the model in world units.
    /// </summary>
    public static void Scale(Transform t, float scale)
    {
        foreach (Transform child in t)
        {
            child.localPosition *= scale;
            child.localScale *= scale;
        }
    }

    /// <summary>
    /// Moves the pivot onto the centre of the bounds of the renderers below it; the parts stay
    /// where they are in the world. Nothing changes when there is no such renderer.
    /// </summary>
    public static void ToCenter(this Transform t)
    {
        bool found = false;
        Bounds bounds = new Bounds();
        foreach (Renderer renderer in t.GetComponentsInChildren<Renderer>())
        {
            // The root's own mesh moves with the pivot, so it cannot be centred by it.
            if (renderer.transform == t)
            {
                continue;
            }
            if (found)
            {
                bounds.Encapsulate(renderer.bounds);
            }
            else
            {
                bounds = renderer.bounds;
                found = true;
            }
        }
        if (found)
        {
            ChangeCenter(t, t.InverseTransformPoint(bounds.center));
        }
    }

    /// <summary>
    /// Moves the pivot to the local point offset; the children keep their world places, so their
    /// local positions shift by -offset.
    /// </summary>
    public static void ChangeCenter(Transform t, Vector3 offset)
    {
        Vector3 pivot = t.TransformPoint(offset);
        foreach (Transform child in t)
        {
            child.localPosition -= offset;
        }
        t.position = pivot;
    }

    /// <summary>
    /// A readable copy of the texture's pixels (a material's texture need not be readable), or null
    /// for no texture.
    /// </summary>
    public static Texture2D DuplicateTexture(Texture2D source)
    {
        if (source == null)
        {
            return null;
        }
        Texture2D copy = new Texture2D(source.width, source.height);
        copy.SetPixels(source.GetPixels());
        copy.Apply();
        copy.name = source.name;
        return copy;
    }

    /// <summary>
    /// Compares two base64 face images through the face-compare service, on the script's
    /// coroutines. succeedCallback gets the service's score (0-100; the caller judges it against
    /// Public.compareFaceScore), failedCallback the service's error message when it gives no score,
    /// httpFailedCallback the response code and error when the request itself fails.
    /// </summary>
    public static void CompareFaceHttpASync(MonoBehaviour script, string imageAbase64, string imageBbase64, Action<float> succeedCallback, Action<string> failedCallback, Action<long, string> httpFailedCallback)
    {
        script.StartCoroutine(CompareFaceHttp(imageAbase64, imageBbase64, succeedCallback, failedCallback, httpFailedCallback));
    }

    private static IEnumerator CompareFaceHttp(string imageAbase64, string imageBbase64, Action<float> succeedCallback, Action<string> failedCallback, Action<long, string> httpFailedCallback)
    {
        using (UnityWebRequest request = CompareFaceRequest(imageAbase64, imageBbase64))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                httpFailedCallback(request.responseCode, request.error);
                yield break;
            }
            string message;
            float score = ReadCompareFaceScore(request.downloadHandler.text, out message);
            if (message == null)
            {
                succeedCallback(score);
            }
            else
            {
                failedCallback(message);
            }
        }
    }

    /// <summary>
    /// A POST of {"ImageA","ImageB"} as JSON to the face-compare address: the cloud service, or
    /// DALRENO_SERVER + "/iai/CompareFace" when that setting is given.
    /// </summary>
    private static UnityWebRequest CompareFaceRequest(string imageAbase64, string imageBbase64)
    {
        string local = Environment.GetEnvironmentVariable("DALRENO_SERVER");
        string url = string.IsNullOrEmpty(local) ? "https://iai.tencentcloudapi.com/" : local.TrimEnd('/') + "/iai/CompareFace";
        JsonData body = new JsonData();
        body["ImageA"] = imageAbase64;
        body["ImageB"] = imageBbase64;
        UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
        request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body.ToJson()));
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        request.SetRequestHeader("X-TC-Action", "CompareFace");
        return request;
    }

    /// <summary>
    /// Reads Response.Score from the service's answer; message is null then, or else the
    /// service's error message (or why the answer could not be read).
    /// </summary>
    private static float ReadCompareFaceScore(string answer, out string message)
    {
        try
        {
            JsonData response = JsonMapper.ToObject(answer)["Response"];
            if (response.Keys.Contains("Error"))
            {
                message = (string)response["Error"]["Message"];
                return 0;
            }
            message = null;
            return float.Parse(response["Score"].ToJson(), System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            message = e.Message;
            return 0;
        }
    }

    /// <summary>
    /// Appends the message to log.txt under persistentDataPath and, when print is set, to Unity's log.
    /// </summary>
    public static void WriteLog(string msg, LogType type = LogType.Log, bool print = true)
    {
        string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + type + "] " + msg + Environment.NewLine;
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), line);
        }
        catch (IOException)
        {
        }
        if (print)
        {
            if (type == LogType.Error)
                Debug.LogError(msg);
            else if (type == LogType.Warning)
                Debug.LogWarning(msg);
            else
                Debug.Log(msg);
        }
    }

    /// <summary>
    /// Lower-case hex MD5 of the bytes, the form the patch lists carry.
    /// </summary>
    public static string GetMD5HashFromByte(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in md5.ComputeHash(data))
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public static string GetMD5HashFromFile(string fileName)
    {
        return GetMD5HashFromByte(File.ReadAllBytes(fileName));
    }
}
