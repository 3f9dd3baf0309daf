/*
 * Wraps PlayerPrefs so callers pass a Keys member instead of a string; each method turns the key
 * into text with ToString and forwards the call, keeping no state of its own.
 */
using UnityEngine;

/// <summary>
/// Typed access to the saved preferences. Each key is stored in PlayerPrefs under its name; bools
/// are kept as 1 or 0.
/// </summary>
public static class SecurityPlayerPrefs
{
    /// <summary>
    /// The stored key is the member's name, so renaming a member makes values saved under the old
    /// name unreachable.
    /// </summary>
    public enum Keys
    {
        INT_LANGUAGE,
        INT_BANNER_SHOW_DAY,
        INT_CURRENT_STAGE,
        INT_LAST_STAGE,
        IS_ENABLE_BGM,
        IS_ENABLE_SFX,
        IS_ENABLE_VIBRATION,
        IS_SHOW_BANNER,
        IS_SIGN_IN_SOCIAL,
        STRING_ROOM_ID
    }

    public static int GetInt(Keys key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }

    public static void SetInt(Keys key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    public static bool GetBool(Keys key, bool defaultValue)
    {
        // Any stored value other than 1 reads as false, 2 included.
        return PlayerPrefs.GetInt(key.ToString(), defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(Keys key, bool value)
    {
        PlayerPrefs.SetInt(key.ToString(), value ? 1 : 0);
    }

    public static string GetString(Keys key, string defaultValue)
    {
        return PlayerPrefs.GetString(key.ToString(), defaultValue);
    }

    public static void SetString(Keys key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public static void DeleteKey(Keys key)
    {
        PlayerPrefs.DeleteKey(key.ToString());
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
