using UnityEngine;
using DalreNo;

/// <summary>
/// Base class for components that show texts translated into the game's current language.
/// </summary>

public class Translatable : MonoBehaviour
{
    /// <summary>
    /// Translates texts at runtime; LocalizationManager.GetString()
    /// also auto-sets language if playerPrefs is not set.
    /// </summary>
    /// <returns>The translated text attached to it.</returns>
    protected string T(string text)
    {
        // A key with no text in the current language comes back unchanged as the displayed text.
        return SingletonObject<LocalizationManager>.instance.GetString(text);
    }
}
