using UnityEngine;

public class GameAppDelegate : BTGameDelegate {
    protected override void OnFirstLaunch ()
    {
        //start up network
        var www = new WWW("www.google.com");
        // Runs only on first launch. Both audio toggles fire 0.5 s after start.
        this.DelayInvoke(0.5f, delegate() {
            AudioManager.ToggleMusic();
            AudioManager.ToogleSound();
        });

        AnalyticsHelper.LogEvent ("FirstLaunch");
    }

    protected override void OnGameWillLaunch ()
    {

        RateShareHelper.iOSAppId = GameAppConfig.iOSAppId;
        Debug.Log(string.Format("Screen:{0}x{1}", Screen.width, Screen.height));

        SocialPlatformCenter.Instance.ActivateGoogleGamePlay();

        SocialPlatformCenter.SignIn();
    }

    protected override void OnGameDidLaunched ()
    {
        // Offers the rate prompt on every sixth launch count: 6, 12, 18 and so on.
        if(GameInfo.LaunchTimes % 6 == 0)
        {
            RateShareHelper.TryShowRateAlert(GameAppConfig.RateAlertMessage);
        }
        // Background music mutes while an interstitial ad shows and unmutes when it closes. Each
        // call adds another pair of handlers.
        AdManager.Instance.GetInsertTypeAdHub().onInsertTypeAdShown   += delegate(InsertTypeAdHub sender, object adSender)
        {
            AudioManager.MuteBGM();
        };

        AdManager.Instance.GetInsertTypeAdHub().onInsertTypeAdClosed   += delegate(InsertTypeAdHub sender, object adSender)
        {
            AudioManager.UnmuteBGM();
        };
    }
}
