/*
 * Thin wrapper over PlayerPrefs: missing keys read as an empty string, 0 or the given default, and
 * booleans are kept as the ints 1 and 0.
 */
using UnityEngine;

/// <summary>
/// Reads and writes the player's settings, kept in PlayerPrefs.
/// </summary>
public static class PlayerSettingRW
{
    public static string GetPlayerString(string key)
    {
        return PlayerPrefs.GetString(key, "");
    }

    public static int GetPlayerIntValue(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static bool GetPlayerBoolValue(string key, bool defaultValue)
    {
        // Any nonzero stored int reads as true.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public static void SetPlayerValue(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void SetPlayerValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetPlayerValue(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
