/*
 * Holds the key-to-text table for the current language and fills it either from a JSON payload or
 * from a StreamingAssets/locales/<language>.txt file of key=text lines. Only the file path stores
 * the language under the PlayerPrefs key "defaultLanguage". GetString loads that stored language
 * lazily, falling back to "zh-CN", whenever the table is empty. It then returns the text for a
 * key, or the key itself when none is found. The first line of a locale file may carry a bracketed
 * display name, which the language-listing methods read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using DalreNo;
/// <summary>
/// This class holds the localised texts of the current language and stores the chosen language in PlayerPrefs.
/// This is useful for having localised texts that stay even after the game restarts.
/// </summary>

public class LocalizationManager : SingletonObject<LocalizationManager>
{
    private Dictionary<string, string> dict = new Dictionary<string, string>();

    public Dictionary<string, string> Dict
    {
        get
        {
            return dict;
        }
    }

    /// <summary>
    /// Expects JSON shaped like {"data":[{"key":"a","value":"b"}]}. It replaces the whole table,
    /// keeps the first value when a key repeats, and leaves PlayerPrefs untouched.
    /// </summary>
    public void SetLanguageData(string json)
    {
        LanguageJsonData data = JsonUtility.FromJson<LanguageJsonData>(json);
        dict.Clear();
        foreach (LanguageJsonData.KeyValue item in data.data)
        {
            if (!dict.ContainsKey(item.key))
            {
                dict[item.key] = item.value;
            }
        }
    }

    /// <summary>
    /// Load the file containing all the texts for the language given.
    /// Sets the language to PlayerPrefs.
    /// </summary>
    public void LoadLocalesFile(string language)
    {
        // When the file is missing, lines is null, so both the previous table and the stored
        // language stay as they were.
        string[] lines = GetLocalesFileLines(language);
        if (lines != null)
        {
            dict.Clear();
            Dictionary<string, List<string>> collisionDict = new Dictionary<string, List<string>>();

            foreach (string line in lines)
            {
                if (line.StartsWith("//"))
                { // ignore comments
                    continue;
                }

                // Lines without "=", such as blank lines or the bracketed name header, are
                // skipped.
                if (line.Contains("="))
                {
                    // The line splits at the first "=", so "greet=a=b" gives key "greet" and text
                    // "a=b". Nothing is trimmed, so "k = v" stores the key "k " and the text " v".
                    int breakpoint = line.IndexOf("=");
                    string key = line.Substring(0, breakpoint);
                    string text = line.Substring(breakpoint + 1, line.Length - breakpoint - 1);
                    // If a key repeats later in the file, the first occurrence is the one kept.
                    if (!dict.ContainsKey(key))
                    {
                        dict[key] = text;
                    }
                    else if (collisionDict.ContainsKey(key))
                    {
                        collisionDict[key].Add(text);
                    }
                }
            }
            // The language is remembered only after its file was actually read.
            PlayerPrefs.SetString("defaultLanguage", language);
        }
    }

    /// <summary>
    /// Gets the string for the key in the current language
    /// </summary>
    public string GetString(string key)
    {
        // If the stored language has no file, the table stays empty and every call reads the file
        // again.
        if (dict.Count == 0)
        {
            string result = PlayerPrefs.GetString("defaultLanguage");
            if (result == "" || result == null)
            {
                //系统级别未设置是语言，强制默认为简体中字
                result = "zh-CN";
            }
            LoadLocalesFile(result);
        }

        if (dict.Count > 0 && dict.ContainsKey(key))
        {
            // A literal backslash-n written in a file becomes a real line break, e.g. "a\nb" turns
            // into two lines.
            return dict[key].Replace("\\n", "\n");
        }

        // Unknown keys come back unchanged, so a missing translation shows its key instead of
        // failing.
        return key;
    }


    //得到本地化配置文件里定义的语言名称，适合程序分语言进入各自场景时使用
    public Dictionary<string, string> GetLanguageNamePairs()
    {
        var result = new Dictionary<string, string>();

        var localePath = Application.streamingAssetsPath + "/locales";
        if (Directory.Exists(localePath))
        {
            foreach (string file in Directory.GetFiles(localePath))
            {
                // Each .txt file name counts as a language code, and files without a bracketed
                // header are left out of the result.
                if (File.Exists(file) && Path.GetExtension(file).ToLower() == ".txt")
                {
                    var lang = Path.GetFileNameWithoutExtension(file);
                    var name = GetLanguageName(lang);
                    if (name != null)
                    {
                        result[lang] = name;
                    }
                }
            }
        }
        return result;
    }

    //得到本地化配置文件里定义的语言名称
    public string GetLanguageName(string language)
    {
        var lines = GetLocalesFileLines(language);
        if (lines != null && lines.Length > 0)
        {
            var name = lines[0].Trim();
            // "[English]" yields "English". All brackets are removed, including any inside the
            // name.
            if (name.StartsWith("[") && name.EndsWith("]"))
            {
                return name.Replace("[", "").Replace("]", "");
            }
        }
        return null;
    }

    private string[] GetLocalesFileLines(string language)
    {
        var path = Application.streamingAssetsPath + "/locales/" + language + ".txt";
        if (File.Exists(path))
        {
            return File.ReadAllLines(path);
        }
        return null;
    }

    public string GetDefaultLanguage()
    {
        // Returns an empty string when no language has been loaded from a file yet.
        return PlayerPrefs.GetString("defaultLanguage");
    }

    public class LocalizationManagerException : System.Exception
    {
        public LocalizationManagerException(string message) : base(message)
        {
        }
    }

    [Serializable]
    class LanguageJsonData
    {
        [Serializable]
        public class KeyValue
        {
            public string key;
            public string value;
        }
        public KeyValue[] data;
    }
}
