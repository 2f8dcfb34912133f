using UnityEngine;
using DalreNo;

/// <summary>
/// This example shows you how to use LocalizationManager to localise the game to your own language(s).
/// </summary>
public class LocalExample : MonoBehaviour
{

    /// <summary>
    /// Taken once, when the component is created, so every call here uses the same shared manager.
    /// </summary>
    LocalizationManager local = SingletonObject<LocalizationManager>.instance;

    // Use this for initialization
    void Start () {
        SingletonMono<AssetBundleManager>.instance.LoadRes("language", "zh-CN").ToString();
        // Prints the text for the key "password", or the key itself when no text is found.
        Debug.Log(local.GetString("password"));
    }

    // Update is called once per frame
    void Update () {

    }
}
