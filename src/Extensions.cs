using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers that the scripts call on themselves and on strings.
/// </summary>
public static class Extensions
{
    static Dictionary<string, string> localizedStrings;

    public static void DelayInvoke(this MonoBehaviour behaviour, float seconds, Action action)
    {
        behaviour.StartCoroutine(Delay(seconds, action));
    }

    static IEnumerator Delay(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public static float RandomRange(this MonoBehaviour behaviour, float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// A whole number from min up to, but not including, max.
    /// </summary>
    public static int RandomRange(this MonoBehaviour behaviour, int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// The text for a key from the Localization resource (key=value lines); the key itself when
    /// it has none.
    /// </summary>
    public static string GetLocalizedString(this string key)
    {
        if (localizedStrings == null)
        {
            localizedStrings = new Dictionary<string, string>();
            foreach (var line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
            {
                var parts = line.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                {
                    localizedStrings[parts[0].Trim()] = parts[1].Trim();
                }
            }
        }

        string text;
        return localizedStrings.TryGetValue(key, out text) ? text : key;
    }
}
