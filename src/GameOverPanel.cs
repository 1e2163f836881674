/*
 * Shows the end-of-round screen with the score, best score, new-record label and reward marks,
 * then tries an interstitial ad. The rate mark shows while the app is unrated and rewards are
 * enabled. The share mark reflects a persisted flag that a new record sets. Clicking rate while
 * its mark shows, or completing a share started while its mark showed, adds rateShareRewardStars
 * to player money and pulses the money label. Replay reloads the current scene. On a new record,
 * or when no default share image exists, it first captures a screenshot as that image.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class GameOverPanel : MonoBehaviour 
{
    public Button rankButton;
    public Button replayButton;
    public Button shareButton;
    public Button rateButton;

    public GameObject newRecordLabel;
    public Text scoreText;
    public Text topScoreText;
    public GameObject moneyLabel;

    public GameObject shareRewardMark;
    public GameObject rateRewardMark;
    public bool enabledReward;
    public int rateShareRewardStars = 100;

    public bool IsNewRecordRewardAvailable
    {
        get { return PlayerSettingRW.GetPlayerBoolValue ("IsNewRecordRewardAvailable", false); }
        set { PlayerSettingRW.SetPlayerValue ("IsNewRecordRewardAvailable", value); }
    }

    /// <summary>
    /// Static, so it is shared across reloads. Its starting value is the moment the class is
    /// initialized.
    /// </summary>
    static DateTime adTime = DateTime.Now;
    void OnInsertTypeAdClosed(InsertTypeAdHub sender, object adSender)
    {
        AdManager.Instance.GetInsertTypeAdHub().onInsertTypeAdClosed -= OnInsertTypeAdClosed;        
    }

    void TryShowAd()
    {
        bool showAdIfAva = false;
        // More than 5 minutes since the last shown ad selects the arguments (4, 2), otherwise (8,
        // 4).
        if(DateTime.Now - adTime > TimeSpan.FromMinutes(5))
        {
            showAdIfAva = AdManager.Instance.ShowNormalInsertAd(4, 2);
        }
        else
        {
            showAdIfAva = AdManager.Instance.ShowNormalInsertAd(8, 4);
        }

        if(showAdIfAva)
        {
            // Records when the ad was shown so the next check measures from it. The close handler
            // removes itself after one use.
            this.enabled = false;
            adTime = DateTime.Now;
            AdManager.Instance.GetInsertTypeAdHub().onInsertTypeAdClosed   += OnInsertTypeAdClosed;
        }
    }

    public void ShowPanel(bool newRecord)
    {
        if(newRecord)
        {
            // Without a new record the flag keeps its stored value from earlier rounds.
            IsNewRecordRewardAvailable = enabledReward;
        }

        rateRewardMark.SetActive (!RateShareHelper.Rated && enabledReward);
        shareRewardMark.SetActive (IsNewRecordRewardAvailable);

        var mainGameController = CurvyMainGameController.Instance;
        mainGameController.gameHUD.gameObject.SetActive(false);

        scoreText.text = mainGameController.gameHUD.Score.ToString ();
        topScoreText.text = PlayerWarehouse.BestScoreRecord.ToString ();

        newRecordLabel.gameObject.SetActive (newRecord);

        gameObject.SetActive (true);

        this.DelayInvoke (0.2f, delegate() 
            {
                TryShowAd();
            });
    }

    public void OnClickRank()
    {
        DreamloSocialPlatform.Instance.ShowLeaderboardUI (GameAppConfig.DreamloTopScoreLeaderboardId);
    }

    public void OnClickShare()
    {
        // The share handler is attached only when the mark is consumed. It detaches itself on
        // completion, and OnDestroy detaches it too.
        if(shareRewardMark.activeSelf)
        {
            shareRewardMark.SetActive (false);

            RateShareHelper.onShareCompleted += OnShareCompleted;
        }
        RateShareHelper.ShareScreenshot (GameAppConfig.GetShareScoreText (PlayerWarehouse.BestScoreRecord));
    }

    public void OnClickReplay()
    {
        // The buttons are hidden before the screenshot is taken, and the scene reloads 1 s after
        // the texture is stored.
        if (newRecordLabel.activeSelf || !RateShareHelper.IsDefaultShareImageExists) {
            rateButton.gameObject.SetActive (false);
            replayButton.gameObject.SetActive (false);
            shareButton.gameObject.SetActive (false);

            Action<Texture2D> callback = delegate(Texture2D tex) {
                RateShareHelper.SetDefaultShareTexture(tex);
                this.DelayInvoke (1.0f, delegate() {
                    ReloadScene ();
                });
            };

            StartCoroutine (ImageUtil.CreateScreenshotTexture2D (callback));
        } else {
            ReloadScene ();
        }
    }

    void ReloadScene()
    {
        AudioManager.StopBGM();
        SceneManager.LoadScene (gameObject.scene.name);
    }

    public void OnClickRate()
    {
        // The reward follows 2 s later, whatever happens on the rate page.
        if(rateRewardMark.activeSelf)
        {
            rateRewardMark.SetActive (false);
            this.DelayInvoke (2.0f, delegate() {
                ShowGotStarRewards("RateUsRewards".GetLocalizedString(), rateShareRewardStars);
            });
        }
        RateShareHelper.OpenRatePage ();
    }

    void OnDestroy()
    {
        RateShareHelper.onShareCompleted -= OnShareCompleted;
    }

    void OnShareCompleted(bool suc, object args)
    {
        RateShareHelper.onShareCompleted -= OnShareCompleted;
        if(suc)
        {
            ShowGotStarRewards("ShareAppRewards".GetLocalizedString(), rateShareRewardStars);
            IsNewRecordRewardAvailable = false;
        }
    }
    
    private void ShowGotStarRewards(string title, int stars)
    {
        // Adds the stars to persistent money, then scales the label to 1.5 over 0.3 s, plays its
        // sound and scales it back.
        PlayerWarehouse.PlayerMoney += stars;
        moneyLabel.transform.DOScale (Vector3.one * 1.5f, 0.3f).onComplete = delegate() {            
            AudioManager.PlayEffect (moneyLabel.GetComponent<AudioSource>());
            moneyLabel.transform.DOScale (Vector3.one, 0.3f);
        };
    }
}
