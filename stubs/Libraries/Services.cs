// Stand-ins for the services that the game talks to and that are not here: ads, sign-in and
// leaderboards, analytics, and the device's rating prompt, store page and share sheet. None is
// rebuilt: each prints what it was asked to do, so a run shows it.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }
}

public class InsertTypeAdHub
{
    public event Action<InsertTypeAdHub, object> onInsertTypeAdShown;
    public event Action<InsertTypeAdHub, object> onInsertTypeAdClosed;

    /// <summary>
    /// Tells the listeners that an interstitial was shown and then closed.
    /// </summary>
    public void ShowAndClose(object ad)
    {
        if (onInsertTypeAdShown != null)
        {
            onInsertTypeAdShown(this, ad);
        }
        if (onInsertTypeAdClosed != null)
        {
            onInsertTypeAdClosed(this, ad);
        }
    }
}

/// <summary>
/// Stand-in for the ads service: no ad is ever ready here.
/// </summary>
public class AdManager
{
    public static readonly AdManager Instance = new AdManager();
    readonly InsertTypeAdHub insertTypeAdHub = new InsertTypeAdHub();

    public InsertTypeAdHub GetInsertTypeAdHub() { return insertTypeAdHub; }

    public bool ShowNormalInsertAd(int interval, int startAfter)
    {
        Debug.Log("ad: none ready");
        return false;
    }
}

public static class AdManagerExtensionAdMob
{
    public static void ShowAdmobBanner(this AdManager manager, AdPosition position) { Debug.Log("banner: shown at " + position); }
    public static void CloseAdmobBanner(this AdManager manager) { Debug.Log("banner: closed"); }
}

/// <summary>
/// Stand-in for the sign-in service: there is no Google Play here, so the engine's local platform
/// stays and nobody signs in.
/// </summary>
public class SocialPlatformCenter
{
    public static readonly SocialPlatformCenter Instance = new SocialPlatformCenter();

    public void ActivateGoogleGamePlay() { Debug.Log("social: no Google Play games here, local platform stays"); }
    public static void SignIn() { Debug.Log("social: not signed in"); }
}

/// <summary>
/// Stand-in for the web leaderboard: a local board of the reported scores.
/// </summary>
public class DreamloSocialPlatform
{
    public static readonly DreamloSocialPlatform Instance = new DreamloSocialPlatform();
    readonly LocalSocialPlatform board = new LocalSocialPlatform();

    public void ReportScore(long score, string boardId, Action<bool> callback) { board.ReportScore(score, boardId, callback); }

    public void ShowLeaderboardUI(string boardId)
    {
        List<long> scores;
        board.scores.TryGetValue(boardId, out scores);
        Debug.Log("leaderboard: " + string.Join(", ", (scores ?? new List<long>()).OrderByDescending(s => s)));
    }
}

public static class AnalyticsHelper
{
    public static void LogEvent(string name) { Debug.Log("analytics: " + name); }
}

/// <summary>
/// Stand-in for the device's rating prompt, store page and share sheet.
/// </summary>
public static class RateShareHelper
{
    public static string iOSAppId;
    public static event Action<bool, object> onShareCompleted;
    static Texture2D defaultShareTexture;

    public static bool Rated
    {
        get { return PlayerPrefs.GetInt("RateShareHelper.Rated") != 0; }
        set { PlayerPrefs.SetInt("RateShareHelper.Rated", value ? 1 : 0); }
    }

    public static bool IsDefaultShareImageExists { get { return defaultShareTexture != null; } }

    public static void SetDefaultShareTexture(Texture2D texture) { defaultShareTexture = texture; }

    public static void TryShowRateAlert(string message)
    {
        if (!Rated)
        {
            Debug.Log("rate prompt: " + message);
        }
    }

    public static void OpenRatePage()
    {
        Application.OpenURL("https://itunes.apple.com/app/id" + iOSAppId);
        Rated = true;
    }

    public static void ShareScreenshot(string text)
    {
        Debug.Log("share: " + text);
        if (onShareCompleted != null)
        {
            onShareCompleted(true, null);
        }
    }
}
