/// <summary>
/// Holds the app's store and product identifiers and builds store links, share texts and the rate
/// prompt from localized format strings. shareText fills its format with the iOS link, the Google
/// Play link and the share tag. GetShareScoreText inserts the score as the third argument, before
/// the tag, so each localized format must use matching placeholder indexes. The leaderboard and
/// product ids are writable statics.
/// </summary>
public class GameAppConfig
{
    public const string iOSAppId = "YOUR_IOS_APP_ID";
    public const string androidPackageName = "cn.lanlerio.game.binballs";

    public static string iOSLink
    {
        get
        {
            return "https://itunes.apple.com/app/id"+ iOSAppId;
        }
    }

    public static string GooglePlayLink
    {
        get
        {
            return "market://details?id=" + androidPackageName;
        }
    }

    public static object LocalizedAppName
    {
        get 
        {
            return "AppName".GetLocalizedString();
        }
    }

    public static object ShareTag
    {
        get 
        {
            return "ShareTag".GetLocalizedString();
        }
    }

    public static string shareText
    {
        get 
        {
            return string.Format("ShareTextFormat".GetLocalizedString(), iOSLink, GooglePlayLink, ShareTag);
        }
    }

    public static string GetShareScoreText(int score)
    {
        return string.Format("ShareScoreTextFormat".GetLocalizedString(), iOSLink, GooglePlayLink, score, ShareTag);
    }

    public static string DreamloTopScoreLeaderboardId = "YOUR_DREAMLO_LEADERBOARD_ID";
    public static string TopScoreLeaderboardId        = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";

    public static string NoAdInAppProductId = "cn.lanlerio.game.binballs.iap.no_ad";

    public static string RateAlertMessage
    {
        get 
        {
            return "RateAskTapTapMarketTips".GetLocalizedString();
        }
    }
}
