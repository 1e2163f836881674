/*
 * Runs the whole game through its scene, stepped frames and text commands, then checks what it
 * shows, stores and prints. The constructor captures console output, points PlayerPrefs at a
 * temporary file, empties it and launches. Helpers then start play, end games, fetch balls and
 * drop generator pieces onto them, and Count searches the captured text for lines that the engine
 * stubs and the game write. Launch clears the private statics that would otherwise carry over
 * between runs. Tests share those statics and the console, so the assembly attribute keeps xunit
 * from running them side by side.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the game as the example joins it: the scene it builds, frames stepped, input
/// given; each starts from cleared PlayerPrefs on a first launch.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Reaches the private static fields that Launch and the warehouse test reset by reflection.
    /// </summary>
    const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic;
    /// <summary>
    /// Holds everything written to the console, including every Debug.Log line, from the first
    /// launch of this test on.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Refreshed by every Launch, since each scene load brings a new controller.
    /// </summary>
    CurvyMainGameController main;

    public GameTests()
    {
        // Set before the first launch, so lines logged while launching, such as the first-launch
        // analytics line, are captured too.
        Console.SetOut(output);
        // A temporary file keeps test runs from touching a prefs file in the working directory.
        // DeleteAll then empties both memory and file, so every test begins as a first launch,
        // with LaunchTimes of 1.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        PlayerPrefs.DeleteAll();
        Launch();
    }

    /// <summary>
    /// A new run of the program: what one run holds in memory is dropped, PlayerPrefs is read
    /// again from its file, the scene loads and the home screen gets ready.
    /// </summary>
    void Launch()
    {
        HomePanel.startedGames = 0;
        typeof(BTGameDelegate).GetField("launched", Statics).SetValue(null, false);
        typeof(CurvyMainGameController).GetField("cachedPlayerPrefab", Statics).SetValue(null, null);
        typeof(CurvyMainGameController).GetField("cachedStagePrefab", Statics).SetValue(null, null);
        typeof(PlayerWarehouse).GetField("_unlockedSkinItems", Statics).SetValue(null, null);
        // With the cached dictionary gone, the next PlayerPrefs read loads the file again, as a
        // new process would. Every set already saved to it, so stored values carry over.
        typeof(PlayerPrefs).GetField("values", Statics).SetValue(null, null);
        GameScene.Load();
        Engine.Run(1.5f);
        // Taken only after the run, once the freshly loaded scene has set its controller.
        main = CurvyMainGameController.Instance;
    }

    static void Command(string line)
    {
        // Program.Run gives null for a command it carried out; any other result fails the test
        // with that result shown.
        Assert.Null(Program.Run(line.Split(' ')));
    }

    void Play()
    {
        Command("start");
        // On a first game this press gets past the tips panel, and 0.8 s is then enough to reach
        // Gaming.
        Command("press");
        Engine.Run(0.8f);
        Assert.Equal(GameController.GameState.Gaming, GameController.Instance.State);
    }

    void EndGame(int score)
    {
        main.gameHUD.AddScore(score);
        main.GameOver();
        // The game-over panel shows only after a delay. GameOverStopsBalls... sees it hidden right
        // after GameOver and shown after 1.3 s.
        Engine.Run(1.3f);
    }

    BinaryPlayer Ball(bool isMain)
    {
        // Inactive balls are searched too, so this works after game over. First throws if no ball
        // has the asked role.
        return main.playerSplineController.GetComponentsInChildren<BinaryPlayer>(true).First(b => b.isMainPlayer == isMain);
    }

    /// <summary>
    /// A copy of a generator's piece where the balls are now: 0 gates with the main colour on the
    /// main ball's side, 1 the swapped gates, 2 a jumper.
    /// </summary>
    GameObject PieceAtBalls(int index)
    {
        var piece = UnityEngine.Object.Instantiate(main.viewsGenerators.GetComponentsInChildren<ViewGeneratorConfig>()[index].prefab);
        // Lets the copy's components set themselves up as a spawned piece would. Children without
        // an OnReset handler raise no error.
        piece.BroadcastMessage("OnReset", SendMessageOptions.DontRequireReceiver);
        // Placing and turning the piece to match the spline controller puts it on the balls, so
        // the next step makes them touch.
        piece.transform.position = main.playerSplineController.transform.position;
        piece.transform.eulerAngles = main.playerSplineController.transform.eulerAngles;
        return piece;
    }

    int Count(string text)
    {
        // Split gives one more part than there are matches. For example, "a x b x" split on "x"
        // gives three parts, which counts as 2.
        return output.ToString().Split(text).Length - 1;
    }

    [Fact]
    public void LaunchIsCountedFirstTurnsAudioOnSixthAsksRatingAdMutesMusic()
    {
        Assert.Equal(1, GameInfo.LaunchTimes);
        Assert.True(AudioManager.IsSoundOn && AudioManager.IsMusicOn);
        var music = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(a => a.name == "BGM");
        Assert.True(music.isPlaying);
        var mutedDuringAd = false;
        // Records the mute state at the moment the ad shows, because by the time ShowAndClose
        // returns the music is unmuted again.
        AdManager.Instance.GetInsertTypeAdHub().onInsertTypeAdShown += (hub, ad) => mutedDuringAd = music.mute;
        AdManager.Instance.GetInsertTypeAdHub().ShowAndClose(null);
        Assert.True(mutedDuringAd && !music.mute);

        GameScene.Load();
        // Five more launches make six in all, yet the first-launch event and the rate prompt each
        // appear just once in the whole log.
        for (int i = 2; i <= 6; i++)
        {
            Launch();
        }
        Assert.Equal(6, GameInfo.LaunchTimes);
        Assert.Equal(1, Count("analytics: FirstLaunch"));
        Assert.Equal(1, Count("rate prompt: " + GameAppConfig.RateAlertMessage));
    }

    [Fact]
    public void HomeScreenClosesTheRoadPlacesBallsFadesFogAndRunsSpawnersAhead()
    {
        var points = main.roadPath.ControlPoints;
        Assert.Equal(20, points.Length);
        // The road is closed: the 20th point repeats the first, and the 19th lies 100 back along
        // z.
        Assert.Equal(points[0], points[19]);
        Assert.Equal(points[0].z - 100, points[18].z);
        var road = main.roadPath.transform.Find("RoadMesh").GetComponent<Renderer>();
        Assert.True(road.enabled);
        Assert.Equal("StageDay", road.material.name);
        Assert.Equal(1.5f, Ball(true).transform.localPosition.x);
        Assert.Equal(-1.5f, Ball(false).transform.localPosition.x);
        // Fog height and spawner lead are checked as ranges because both are set at run time
        // rather than fixed.
        Assert.InRange(main.mainCamera.GetComponent<GlobalFog>().height, 5, 20);
        Assert.InRange(Vector3.Distance(main.viewsGenerators.transform.position, main.playerSplineController.transform.position), 60, 80);
        Assert.Equal(GameController.GameState.PrepareThings, GameController.Instance.State);
        Assert.Contains("banner: shown at Bottom", output.ToString());
        // Hidden here with no stars; SkinsPanelRebuilds... shows it with 50 stars.
        Assert.False(GameScene.Find<HomePanel>().ballzButton.activeSelf);

        // A raised start point with a second point in place: the rest follow on around the circle.
        GameScene.Load();
        var spline = CurvyMainGameController.Instance.roadPath;
        spline.GetComponentsInChildren<FluffyUnderware.Curvy.CurvySplineSegment>()[0].transform.localPosition = new Vector3(0, 4, 0);
        // Point 1 sits 18 degrees around a circle of radius 100 whose start is at the origin: x =
        // 100 - 100 cos 18 ≈ 4.9, z = 100 sin 18 ≈ 30.9.
        spline.Add().transform.localPosition = new Vector3(100 - 100 * Mathf.Cos(18 * Mathf.Deg2Rad), 4, 100 * Mathf.Sin(18 * Mathf.Deg2Rad));
        Engine.Run(1.5f);
        points = spline.ControlPoints;
        // 20 steps of 18 degrees make a full circle. For i = 1 this gives sin 162 = 30.9, for i =
        // 5 sin 90 = 100, and for i = 17 sin(-126) ≈ -80.9, each checked to one decimal place.
        Assert.All(Enumerable.Range(1, 17), i => Assert.Equal(100 * Math.Sin((180 - 18 * i) * Math.PI / 180), points[i].z, 1));
    }

    [Fact]
    public void FirstGameShowsTipsUntilAKeyThenPlays()
    {
        Command("start");
        Engine.Run(1);
        Assert.NotNull(GameScene.Find<TipsPanel>());
        // Without a tap the game waits in PrepareThings behind the tips, even after a full second.
        Assert.Equal(GameController.GameState.PrepareThings, GameController.Instance.State);
        Command("tap");
        Assert.Null(GameScene.Find<TipsPanel>());
        Engine.Run(0.6f);
        Assert.Equal(GameController.GameState.Gaming, GameController.Instance.State);
        Assert.Equal(20, main.PlayerSplineSpeed);
        Assert.True(main.gameHUD.gameObject.activeSelf);
        Assert.All(main.viewsGenerators.ViewGenerators, g => Assert.True(g.enabled));
    }

    [Fact]
    public void KeySwapsLanesAtMostOnceInTenStepsAndSpeedsUpToTheMaximum()
    {
        Play();
        var movement = Ball(true).GetComponent<Playermovement>();
        var spin = Ball(true).transform.eulerAngles.x;
        Command("press");
        // The first press moves the main ball from +1.5 to -1.5, raises the speed above the
        // starting 20 and turns the ball.
        Assert.Equal(-1.5f, movement.deltaXToSplineController);
        Assert.True(main.PlayerSplineSpeed > 20);
        Assert.NotEqual(spin, Ball(true).transform.eulerAngles.x);
        Engine.Run(0.1f);
        Command("press");
        // A press 0.1 s after a swap leaves the lane unchanged. One 0.3 s after the swap moves the
        // ball back.
        Assert.Equal(-1.5f, movement.deltaXToSplineController);
        // Just below the cap of 30, so the next speed-up can only reach 30 if it is clamped there.
        main.PlayerSplineSpeed = 29.95f;
        Engine.Run(0.2f);
        Command("press");
        Assert.Equal(1.5f, movement.deltaXToSplineController);
        Assert.Equal(30, main.PlayerSplineSpeed);
    }

    [Fact]
    public void SteeredBallFollowsKeysAndDragWithinItsLimit()
    {
        // Set before Launch so that the new scene builds the steered ball.
        CurvyMainGameController.CachedPlayerName = "BallSteer";
        Launch();
        Play();
        var movement = Ball(true).GetComponent<Playermovement>();
        Command("hold d 2");
        // Two seconds on D stop at 2.4, the ball's limit. The drag then brings it back to 1.2, and
        // 0.2 s on A takes it 0.5 further, to 0.7.
        Assert.Equal(2.4f, movement.deltaXToSplineController);
        Command("drag -120 0.5");
        Assert.Equal(1.2f, movement.deltaXToSplineController, 3);
        Command("hold a 0.2");
        Assert.Equal(0.7f, movement.deltaXToSplineController, 3);
    }

    [Fact]
    public void OwnColourGateScoresOncePopsAndOtherColourEndsTheGame()
    {
        Play();
        var gates = PieceAtBalls(0);
        Engine.Step();
        Assert.Equal(2, main.gameHUD.Score);
        // The gates leave and come back so that a second contact is possible, yet the score stays
        // 2, so each gate scores only once.
        gates.transform.position = new Vector3(1000, 0, 0);
        Engine.Step();
        gates.transform.position = main.playerSplineController.transform.position;
        Engine.Run(0.3f);
        Assert.Equal(2, main.gameHUD.Score);
        var gate = gates.transform.GetChild(0);
        Assert.Equal(2, gate.localScale.x);
        // A popped gate has grown to twice its size and faded to zero alpha.
        Assert.Equal(0, gate.GetComponent<Renderer>().material.GetColor("_TintColor").a);

        PieceAtBalls(2);
        Engine.Step();
        Assert.Equal(15, Ball(true).GetComponent<Rigidbody>().velocity.y);

        PieceAtBalls(1);
        Engine.Step();
        Assert.Equal(GameController.GameState.Over, GameController.Instance.State);
    }

    [Fact]
    public void SpawnersPlacePiecesApartAndReuseThoseLeftBehind()
    {
        Play();
        // Play stops once the state leaves Gaming, and 60 s lets the generators spawn and recycle
        // many pieces.
        GameController.Instance.SetGameState(GameController.GameState.PrepareThings);
        Engine.Run(60);
        var generator = main.viewsGenerators.ViewGenerators[0];
        // The pool is private, so it is read by reflection.
        var pool = (ItemPool<GameObject>)typeof(ViewsGenerator).GetField("viewsPool", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(generator);
        var pieces = pool.Items.SelectMany(list => list).ToArray();
        Assert.InRange(pieces.Length, 3, 20);
        Assert.Contains(pieces, p => !p.activeSelf);
        var active = pieces.Where(p => p.activeSelf).Select(p => p.transform).ToArray();
        Assert.All(active, a => Assert.All(active.Where(b => b != a), b => Assert.True(Vector3.Distance(a.position, b.position) >= 10)));
        var points = main.roadPath.ControlPoints;
        // The heading of each road segment in degrees. Atan2 of x over z gives 0 along +z,
        // matching Unity's yaw.
        var roadAngles = points.Select((p, i) => Math.Atan2(points[(i + 1) % 20].x - p.x, points[(i + 1) % 20].z - p.z) * 180 / Math.PI);
        // IEEERemainder brings the difference into -180..180, so 359.99 against -0.01 counts as
        // equal.
        Assert.All(active, piece => Assert.Contains(roadAngles, angle => Math.Abs(Math.IEEERemainder(angle - piece.eulerAngles.y, 360)) < 0.01));
    }

    [Fact]
    public void GameOverStopsBallsKeepsRecordsShowsPanelAndReports()
    {
        Play();
        main.gameHUD.AddScore(5);
        main.GameOver();
        Assert.False(Ball(true).enabled || Ball(false).enabled);
        Assert.Equal(0, main.PlayerSplineSpeed);
        // Best score and total are stored at once, before the panel appears.
        Assert.Equal(5, PlayerWarehouse.BestScoreRecord);
        Assert.Equal(5, PlayerWarehouse.PlayerTotalScore);
        Assert.False(main.gameOverPanel.gameObject.activeSelf);
        Engine.Run(1.3f);
        var panel = main.gameOverPanel;
        Assert.True(panel.gameObject.activeSelf && panel.newRecordLabel.activeSelf);
        Assert.Equal("5", panel.scoreText.text);
        Assert.Equal("5", panel.topScoreText.text);
        // The score reaches the board through the local social platform, which keeps every
        // reported score.
        Assert.Contains(5L, Social.Active.scores[GameAppConfig.TopScoreLeaderboardId]);
        Assert.Contains("ad: none ready", output.ToString());
    }

    [Fact]
    public void RankShareRateAndReplay()
    {
        Play();
        EndGame(7);
        Command("rank");
        Assert.Matches("leaderboard: .*\\b7\\b", output.ToString());
        Command("share");
        Command("share");
        // Sharing twice logs twice but pays 100 stars only once.
        Assert.Equal(2, Count("share: " + GameAppConfig.GetShareScoreText(7)));
        Assert.Equal(100, PlayerWarehouse.PlayerMoney);
        Command("rate");
        Engine.Run(2.1f);
        // Rating pays another 100 after the delay and marks the game as rated.
        Assert.Equal(200, PlayerWarehouse.PlayerMoney);
        Assert.True(RateShareHelper.Rated);
        Assert.Contains("open url: https://itunes.apple.com/app/id" + GameAppConfig.iOSAppId, output.ToString());

        var game = GameController.Instance;
        Command("replay");
        // Replay hides its button at once. After 1.1 s a new GameController exists and the home
        // panel is back.
        Assert.False(main.gameOverPanel.replayButton.gameObject.activeSelf);
        Engine.Run(1.1f);
        Assert.True(RateShareHelper.IsDefaultShareImageExists);
        Assert.NotSame(game, GameController.Instance);
        Assert.NotNull(GameScene.Find<HomePanel>());
    }

    [Fact]
    public void StarsUpdateTheMoneyLabelsAndTheHudCountsThem()
    {
        Play();
        main.gameHUD.AddMoney(3);
        Assert.Equal("3", main.gameHUD.transform.Find("Money").GetComponent<Text>().text);
        Assert.Equal(3, PlayerWarehouse.PlayerMoney);
        EndGame(1);
        var label = main.gameOverPanel.moneyLabel.GetComponent<Text>();
        Assert.Equal("3", label.text);
        PlayerWarehouse.PlayerMoney += 100;
        // The game-over money label follows later changes to the stored stars, not just the value
        // at game over.
        Assert.Equal("103", label.text);
    }

    [Fact]
    public void SkinsPanelRebuildsBallsChangesRoadAndUnlocksForStars()
    {
        // Set before Launch, so the home screen reads 50 stars when it builds the badge.
        PlayerWarehouse.PlayerMoney = 50;
        Launch();
        var home = GameScene.Find<HomePanel>();
        Assert.True(home.ballzButton.activeSelf);
        Assert.Equal(1, home.BallzBadgeNumber);
        Command("skins");
        // Opening the skins panel closes the banner. Closing the panel shows it again as the last
        // line logged.
        Assert.Contains("banner: closed", output.ToString());
        Command("skin BallSteer");
        Assert.Equal("BallSteer(Clone)", Ball(true).name);
        Assert.Equal("BallSteer", CurvyMainGameController.CachedPlayerName);

        var stage = main.skinPanel.stagesContent.Find("StageNight");
        Assert.True(stage.Find("LockLabel").Find("Stars").gameObject.activeSelf);
        Assert.False(stage.Find("LockLabel").Find("Free").gameObject.activeSelf);
        Command("skin StageNight");
        Assert.True(main.unlockAlert.gameObject.activeSelf);
        Command("confirm");
        // Confirming spends the 50 stars that StageNight costs here.
        Assert.Equal(0, PlayerWarehouse.PlayerMoney);
        Engine.Run(0.3f);
        // After the alert has closed, picking the now unlocked stage applies its road material.
        Command("skin StageNight");
        Assert.Equal("StageNight", main.roadPath.transform.Find("RoadMesh").GetComponent<Renderer>().material.name);

        Command("close");
        Assert.Equal(0, home.BallzBadgeNumber);
        Assert.EndsWith("banner: shown at Bottom" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void AlertShowsItemAndTextsConfirmRunsCallbackCloseDoesNot()
    {
        var alert = main.alertPanel;
        var confirmed = 0;
        alert.ShowAlert(new Texture2D(8, 8), Vector3.one, "Title", "Tips", "OK", () => confirmed++);
        Assert.Equal(new[] { "Title", "Tips", "OK" }, alert.GetComponentsInChildren<Text>().Select(t => t.text));
        // The texture becomes the sprite of the alert's single image.
        Assert.NotNull(alert.GetComponentsInChildren<Image>().Single().sprite);
        alert.OnConfirm();
        Assert.Equal(1, confirmed);
        Engine.Run(0.3f);
        Assert.False(alert.gameObject.activeSelf);
        // Closing removes the shown item, leaving no image behind, even an inactive one.
        Assert.Empty(alert.GetComponentsInChildren<Image>(true));

        alert.ShowAlert(main.viewsGenerators.GetComponentsInChildren<ViewGeneratorConfig>()[0].prefab, "Title", "Tips", "OK", () => confirmed++);
        Assert.True(alert.gameObject.activeSelf);
        alert.OnClose();
        Engine.Run(0.3f);
        Assert.False(alert.gameObject.activeSelf);
        // Close hides the alert without running the callback, so the count stays at 1.
        Assert.Equal(1, confirmed);

        var texture = new Texture2D(8, 8);
        // The confirm callback opens a second alert while the first is still closing.
        alert.ShowAlert(texture, Vector3.one, "Title", "Tips", "OK", () => alert.ShowAlert(texture, Vector3.one, "Next", "Tips", "OK", () => confirmed++));
        alert.OnConfirm();
        Engine.Run(0.3f);
        Assert.True(alert.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, alert.transform.GetChild(0).localPosition);
        // The second alert survives the first one's close: it is shown, centred and has just its
        // own image.
        Assert.Single(alert.GetComponentsInChildren<Image>());
        alert.OnConfirm();
        Assert.Equal(2, confirmed);
    }

    [Fact]
    public void GodModeUnlocksAllSkinsAddsStarsAndSharesTheApp()
    {
        // Opening the panel first builds the skin items that UnlockAllSkins is checked against.
        Command("skins");
        var god = new GameObject("GodModePanel", typeof(GodModePanel)).GetComponent<GodModePanel>();
        god.UnlockAllSkins();
        Assert.All(main.skinPanel.GetComponentsInChildren<GameSkinItemBase>(), s => Assert.Equal(GameSkinItemBase.LockState.Unlocked, s.SkinLockState));
        god.AddMoney100();
        Assert.Equal(100, PlayerWarehouse.PlayerMoney);
        god.TestShareScreenshot();
        Assert.Contains("share: " + GameAppConfig.shareText, output.ToString());
    }

    [Fact]
    public void ValuesLastFromOneRunToTheNext()
    {
        Command("skins");
        main.skinPanel.ballsContent.Find("BallPurple").GetComponent<GameSkinItemBase>().SkinLockState = GameSkinItemBase.LockState.Unlocked;
        Command("skin BallPurple");
        Command("close");
        Play();
        EndGame(4);
        PlayerWarehouse.PlayerMoney = 120;
        // A relaunch re-reads the prefs file, so every value below comes back from storage.
        Launch();
        Assert.Equal(2, GameInfo.LaunchTimes);
        Assert.Equal(4, PlayerWarehouse.BestScoreRecord);
        Assert.Equal(4, PlayerWarehouse.PlayerTotalScore);
        Assert.Equal(1, PlayerWarehouse.TotalGamePlayRounds);
        Assert.Equal(120, PlayerWarehouse.PlayerMoney);
        Assert.True(PlayerWarehouse.IsSkinUnlocked("BallPurple"));
        Assert.Equal("BallPurple(Clone)", Ball(true).name);
        Assert.True(AudioManager.IsSoundOn);
    }

    [Fact]
    public void WarehouseRecordOnlyRisesAndUnlockedSkinsAreReadBack()
    {
        PlayerWarehouse.BestScoreRecord = 9;
        // A lower score leaves the stored record unchanged.
        PlayerWarehouse.BestScoreRecord = 3;
        Assert.Equal(9, PlayerWarehouse.BestScoreRecord);
        PlayerWarehouse.UnlockItemSkin("A");
        PlayerWarehouse.UnlockItemSkin("B");
        // Clearing the cache makes IsSkinUnlocked read the stored list back.
        typeof(PlayerWarehouse).GetField("_unlockedSkinItems", Statics).SetValue(null, null);
        Assert.True(PlayerWarehouse.IsSkinUnlocked("A") && PlayerWarehouse.IsSkinUnlocked("B"));
        Assert.False(PlayerWarehouse.IsSkinUnlocked("C"));
    }

    [Fact]
    public void ItemPoolGivesOnlyFreeItemsOfTheAskedList()
    {
        var pool = new ItemPool<GameObject>(2, 4, main.viewsGenerators.ViewGenerators[0]);
        var item = new GameObject("item");
        pool.PushNewItemInstance(0, item);
        // An active item counts as in use, so it is not handed out.
        Assert.Null(pool.GetAvailableItem(0));
        item.SetActive(false);
        Assert.Same(item, pool.GetAvailableItem(0));
        // List 1 was never given an item, so it has nothing free.
        Assert.Null(pool.GetAvailableItem(1));
    }

    [Fact]
    public void RecyclerDeactivatesOnlyBeyondItsDistanceAtItsInterval()
    {
        var recycler = new GameObject("piece", typeof(RecycleDistanceItem)).GetComponent<RecycleDistanceItem>();
        recycler.recycleDistance = 10;
        recycler.theObject = new GameObject("player").transform;
        recycler.transform.position = new Vector3(9, 0, 0);
        Engine.Run(1.1f);
        Assert.True(recycler.gameObject.activeSelf);
        recycler.transform.position = new Vector3(11, 0, 0);
        Engine.Run(0.5f);
        // The distance is not checked every frame: 0.5 s after moving out of range the piece is
        // still active, and by 1 s it is off.
        Assert.True(recycler.gameObject.activeSelf);
        Engine.Run(0.5f);
        Assert.False(recycler.gameObject.activeSelf);
    }

    [Fact]
    public void SkinsAreUnlockedWhenFreeOrBoughtAndTheBadgeCountsAffordableOnes()
    {
        var home = GameScene.Find<HomePanel>();
        var purple = main.skinPanel.ballsContent.Find("BallPurple").GetComponent<GameSkinItemBase>();
        Assert.Equal(GameSkinItemBase.LockState.Unlocked, main.skinPanel.ballsContent.Find("BallSteer").GetComponent<GameSkinItemBase>().SkinLockState);
        Assert.Equal(GameSkinItemBase.LockState.Locked, purple.SkinLockState);
        PlayerWarehouse.TotalGamePlayRounds = 1;
        // The badge is read after the skins panel opens and closes, so each case goes through that
        // round trip.
        Command("skins");
        Command("close");
        Assert.Equal(1, home.BallzBadgeNumber);
        PlayerWarehouse.PlayerMoney = 100;
        Command("skins");
        Command("close");
        // With 100 stars the locked purple ball is affordable and adds one to the badge. Unlocking
        // it takes that one away.
        Assert.Equal(2, home.BallzBadgeNumber);
        purple.SkinLockState = GameSkinItemBase.LockState.Unlocked;
        Command("skins");
        Command("close");
        Assert.Equal(1, home.BallzBadgeNumber);
    }

    [Fact]
    public void GameOverWithoutRecordOrAfterRatingPaysNoReward()
    {
        PlayerWarehouse.BestScoreRecord = 10;
        RateShareHelper.Rated = true;
        Play();
        EndGame(3);
        var panel = main.gameOverPanel;
        Assert.False(panel.newRecordLabel.activeSelf || panel.shareRewardMark.activeSelf || panel.rateRewardMark.activeSelf);
        // A score below the record is not reported to any board.
        Assert.DoesNotContain(Social.Active.scores.Values, scores => scores.Contains(3));
        Command("share");
        Command("rate");
        Engine.Run(2.1f);
        // With no new record and the game already rated, sharing and rating pay nothing.
        Assert.Equal(0, PlayerWarehouse.PlayerMoney);
    }
}
