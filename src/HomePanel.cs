/*
 * Runs the home screen. It shows or skips the start UI, prepares the player, shows a bottom AdMob
 * banner, and keeps a badge counting skins the player can now afford. It starts a round only while
 * the game is preparing. The static autoStart flag lets the next home screen start a round by
 * itself after half a second, and each Start clears it. The panel destroys itself when a round
 * begins, and the very first round of a first launch goes through a tips panel first.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : MonoBehaviour
{
    /// <summary>
    /// Static, so it counts rounds started from every home panel during the run; it is only used to
    /// spot the first one.
    /// </summary>
    public static int startedGames = 0;

    public static bool autoStart;

    public GameObject tipsPanelPrefab;

    public GameObject startButton;

    public GameObject topButtons;

    public GameObject bottomButtons;

    public GameObject ballzButton;

    [SerializeField]
    private UnityEngine.UI.Button godmodeButton;
    [SerializeField]
    private GodModePanel godModePanel;

    /// <summary>
    /// Stored in player settings. The setter shows the badge with the number when it is above zero
    /// and hides it at zero or below.
    /// </summary>
    public int BallzBadgeNumber
    {
        get { return PlayerSettingRW.GetPlayerIntValue("HomeBallzBadge"); }
        set
        {
            PlayerSettingRW.SetPlayerValue("HomeBallzBadge", value);

            var badge = ballzButton.transform.Find("Badge");

            if (value > 0)
            {
                badge.gameObject.SetActive(true);
                badge.Find("Text").GetComponent<Text>().text = value.ToString();
            }
            else
            {
                badge.gameObject.SetActive(false);
            }
        }
    }

    private void Awake()
    {
        // The god mode button and panel are removed on wake, so they never appear on this screen.
        godmodeButton.gameObject.SetActive(false);

        Destroy(godModePanel.gameObject);
        Destroy(godmodeButton.gameObject);
    }

    void Start()
    {
        UpdateSkinBadge();

        // With autoStart these controls stay hidden, since the round begins without a tap.
        startButton.SetActive(!autoStart);
        topButtons.SetActive(!autoStart);
        bottomButtons.SetActive(!autoStart);

        var mainGame = CurvyMainGameController.Instance;
        mainGame.gameHUD.gameObject.SetActive(false);
        mainGame.PrepareGameSprites();

        if (autoStart)
        {
            mainGame.PreparePlayer();
            // The player is prepared at once, and the round starts half a second later.
            this.DelayInvoke(0.5f, () =>
            {
                StartGame();
            });
        }
        else
        {
            // Preparing the player and showing the banner wait 0.2 seconds.
            this.DelayInvoke(0.2f, () =>
            {
                mainGame.PreparePlayer();

                AdManagerExtensionAdMob.ShowAdmobBanner(AdManager.Instance, AdPosition.Bottom);
            });
        }

        // Cleared so later home screens wait for a tap unless the flag is set again.
        autoStart = false;
    }

    private void UpdateSkinBadge()
    {
        var newSkins = CurvyMainGameController.Instance.skinPanel.BallSkins.GetValueTaskFinishedSkins();
        var newStageSkins = CurvyMainGameController.Instance.skinPanel.StageSkins.GetValueTaskFinishedSkins();

        // Ball and stage skins that are still locked but already affordable, added together.
        BallzBadgeNumber = newSkins.Length + newStageSkins.Length;

        // The skins button appears from the second launch on, or once any round has been played.
        if (GameInfo.LaunchTimes > 1 || PlayerWarehouse.TotalGamePlayRounds > 0)
        {
            ballzButton.SetActive(true);

            // On a first launch after exactly one round, the badge is raised to 1 when nothing is
            // affordable.
            if (BallzBadgeNumber <= 0 && GameInfo.LaunchTimes == 1 && PlayerWarehouse.TotalGamePlayRounds == 1)
            {
                BallzBadgeNumber = 1;
            }
        }
        else
        {
            ballzButton.SetActive(false);
        }
    }

    public void OnClickSkinPanel()
    {
        // The banner is closed while the skin panel is open. The close callback recounts the badge
        // and brings the banner back.
        CurvyMainGameController.Instance.skinPanel.ShowPanel(() =>
            {
                UpdateSkinBadge();
                AdManagerExtensionAdMob.ShowAdmobBanner(AdManager.Instance, AdPosition.Bottom);
            }
        );

        AdManagerExtensionAdMob.CloseAdmobBanner(AdManager.Instance);
    }

    public void StartGame()
    {
        // In any other game state, both clicks and the auto start do nothing.
        if (GameController.Instance.State == GameController.GameState.PrepareThings)
        {
            startedGames++;
            this.enabled = false;

            // Unity destroys the object at the end of the frame, so the rest of this method still
            // runs.
            Destroy(gameObject);
            PlayerWarehouse.TotalGamePlayRounds++;

            // Only the first round of the first launch goes through the tips panel, which calls
            // Play when it closes.
            if (startedGames == 1 && GameInfo.LaunchTimes == 1)
            {
                TipsPanel.GetPanel(tipsPanelPrefab, GetComponentInParent<Canvas>()).ShowPanel(CurvyMainGameController.Instance.Play);
            }
            else
            {
                CurvyMainGameController.Instance.Play();
            }
        }
    }
}
