/*
 * Runs one round of the game: it prepares the stage and players, starts play, raises the speed,
 * ends the round and records scores. Start hides the HUD and the game-over panel, subscribes to
 * GameController events and calls PrepareGameSprites. That sets the state to Inited and builds the
 * circular road, then after 0.6 s loads the stage and player prefabs. The state moves to
 * PrepareThings once the views generator finishes its initial positions. Play acts only in
 * PrepareThings. GameOver stops movement and calls GameController.GameOver, and the resulting
 * state change to Over is handled here to update records and show the game-over panel. The chosen
 * player and stage names persist through PlayerSettingRW.
 */
using UnityEngine;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;

public class CurvyMainGameController : MonoBehaviour
{
    public static string DreamloTopScoreLeaderboardId = "YOUR_DREAMLO_LEADERBOARD_ID";
    public static string TopScoreLeaderboardId        = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";

    [SerializeField]
    string playerPrefabResourcesPath = "Prefabs/Players/";

    [SerializeField]
    string stagePrefabResourcesPath = "Prefabs/Stages/";

    [SerializeField]
    public float initPlayerSpeed = 20;

    [SerializeField]
    float maxPlayerSpeed = 30;

    [SerializeField]
    float upPlayerSpeedStep = 0.1f;

    [SerializeField]
    Vector3 gameGravity = Vector3.zero;

    /// <summary>
    /// Looks the component up on GameController.Instance's object every time, so this component
    /// must sit on that same GameObject.
    /// </summary>
    public static CurvyMainGameController Instance
    {
        get
        {
            return GameController.Instance.GetComponent<CurvyMainGameController>();
        }
    }

    /// <summary>
    /// Static, so a prefab loaded once stays cached across scene reloads. PrepareStage and
    /// PreparePlayer load from Resources only while it is null.
    /// </summary>
    static GameObject cachedPlayerPrefab;
    static GameObject cachedStagePrefab;

    [SerializeField]
    string defaultPlayerName;

    [SerializeField]
    string defaultStageName;

    public static string CachedPlayerName
    {
        get 
        {
            return PlayerSettingRW.GetPlayerString("CachedPlayerName");
        }
        set
        {
            PlayerSettingRW.SetPlayerValue("CachedPlayerName", value);
        }
    }

    public static string CachedStageName
    {
        get 
        {
            return PlayerSettingRW.GetPlayerString("CachedStageName");
        }
        set
        {
            PlayerSettingRW.SetPlayerValue("CachedStageName", value);
        }
    }

    public HomePanel homePanel;
    public GameHUD gameHUD;
    public SkinPanel skinPanel;
    public AlertPanel alertPanel;
    public UnlockAlert unlockAlert;
    public GameOverPanel gameOverPanel;
    public GameObject mainCamera;
    public CurvySpline roadPath;
    public ViewsGeneratorManager viewsGenerators;

    [Header("Player")]
    public SplineController playerSplineController;
    /// <summary>
    /// The setter clamps to maxPlayerSpeed and pushes the result to every player. With step 0.1 and
    /// max 30, going up from 29.95 gives 30.05, which is stored as 30.
    /// </summary>
    public float PlayerSplineSpeed
    {
        set
        {
            playerSplineController.Speed = Mathf.Min(value, maxPlayerSpeed);
            UpdatePlayersSpeed();
        }
        get
        {
            return playerSplineController.Speed;
        }
    }

    private PlayerBase[] players;

    void Awake()
    {
        // Falls back to the inspector defaults so the Resources paths built later always have a
        // name.
        if(string.IsNullOrEmpty(CachedPlayerName))
        {
            CachedPlayerName = defaultPlayerName;
        }

        if(string.IsNullOrEmpty(CachedStageName))
        {
            CachedStageName = defaultStageName;
        }
    }

    void Start()
    {
        gameHUD.gameObject.SetActive(false);
        gameOverPanel.gameObject.SetActive(false);
        homePanel.gameObject.SetActive(true);

        skinPanel.onLockedSkinItemClick += OnLockedSkinItemClick;
        skinPanel.ClosePanel();

        unlockAlert.gameObject.SetActive(false);

        // Gravity stays zero until Play applies gameGravity.
        Physics.gravity = Vector3.zero;

        GameController.Instance.onGameStateChanged += GameController_Instance_onGameStateChanged;
        GameController.Instance.onPlayerReady += GameController_Instance_onPlayerReady;

        PrepareGameSprites();
    }

    public void Play()
    {
        if(GameController.Instance.State == GameController.GameState.PrepareThings)
        {
            Physics.gravity = gameGravity;
            this.DelayInvoke(0.5f, delegate() 
                {
                    foreach (PlayerBase player in players)
                    {
                        player.BroadcastMessage("OnGameStart", SendMessageOptions.DontRequireReceiver);
                    }
                    GameController.Instance.StartGame();

                    // Set after StartGame. The setter calls UpdatePlayersSpeed, which starts view
                    // generation when the speed is above zero.
                    PlayerSplineSpeed = initPlayerSpeed;

                    gameHUD.gameObject.SetActive(true);
                });
        }
    }

    /// <summary>
    /// players must already be filled by PreparePlayer. Start or stop is issued once per player, so
    /// twice with the two balls.
    /// </summary>
    void UpdatePlayersSpeed()
    {
        foreach (PlayerBase player in players)
        {
            var playerMovement = player.GetComponent<Playermovement>();
            playerMovement.PlayerSplineSpeed = PlayerSplineSpeed;

            if(PlayerSplineSpeed > 0)
            {
                Instance.viewsGenerators.StartGenerateViews();
            }
            else
            {
                Instance.viewsGenerators.StopGenerateViews();
            }
        }
    }

    public void UpPlayersSpeed()
    {
        PlayerSplineSpeed += upPlayerSpeedStep;
    }

    void OnDestroy()
    {
        // GameController may already be gone when this object is destroyed.
        if(GameController.Instance != null)
        {
            GameController.Instance.onGameStateChanged -= GameController_Instance_onGameStateChanged;
            GameController.Instance.onPlayerReady -= GameController_Instance_onPlayerReady;
        }
    }

    private void OnLockedSkinItemClick(SkinPanel sender, GameSkinItemBase skinItem)
    {
        unlockAlert.ShowAlert(skinItem);
    }

    private void GameController_Instance_onPlayerReady(GameController sender, PlayerBase player)
    {
        
    }

    private void GameController_Instance_onGameStateChanged(GameController sender, GameController.GameState oldState, GameController.GameState currentState)
    {
        if(currentState == GameController.GameState.Over)
        {
            bool newRecord = false;
            // The score is compared here to learn whether it is a record. The BestScoreRecord
            // setter also ignores values that are not greater.
            if(gameHUD.Score > PlayerWarehouse.BestScoreRecord)
            {
                PlayerWarehouse.BestScoreRecord = gameHUD.Score;
                newRecord = true;
            }

            PlayerWarehouse.PlayerTotalScore += gameHUD.Score;

            // The panel appears after 1 s, while score reporting happens immediately below.
            this.DelayInvoke(1.0f, delegate() 
                {
                    gameOverPanel.ShowPanel(newRecord);    
                });

            TryReportScore (newRecord);
        }
    }

    void TryReportScore (bool newRecord)
    {
        try 
        {
            // Reports only for a new record with an active social platform. Exceptions are logged
            // so the game-over flow continues.
            if ((Social.Active != null) && newRecord) 
            {
                DreamloSocialPlatform.Instance.ReportScore (gameHUD.Score, GameAppConfig.DreamloTopScoreLeaderboardId, null);
                Social.Active.ReportScore (gameHUD.Score, GameAppConfig.TopScoreLeaderboardId,
                    delegate (bool suc) 
                {						
                });
            }
        }
        catch (System.Exception e) 
        {
            Debug.LogException (e);
        }
    }

    public void GameOver()
    {
        // Assigning the controller directly bypasses the PlayerSplineSpeed setter, so view
        // generation is stopped explicitly and the players' own speed is left as it was.
        playerSplineController.Speed = 0;
        viewsGenerators.StopGenerateViews();
        foreach (PlayerBase player in players)
        {
            player.BroadcastMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
        }
        GameController.Instance.GameOver();
    }

    public void PrepareStage(GameObject newSkinPrefab = null)
    {
        // A passed prefab replaces the cache and its name is persisted. Otherwise the cached
        // prefab is used, or one is loaded by the stored name.
        if(newSkinPrefab != null)
        {
            cachedStagePrefab = newSkinPrefab;
            CachedStageName = newSkinPrefab.name;
        }

        if(cachedStagePrefab == null)
        {
            cachedStagePrefab = Resources.Load<GameObject>(stagePrefabResourcesPath + CachedStageName);
        }

        // The stage prefab must carry a RoadConfig, whose material is applied to the road.
        roadPath.GetComponent<CurvyPointGenerator>().SetRoadMaterial(cachedStagePrefab.GetComponent<RoadConfig>().roadMaterial);
    }

    public void PreparePlayer(GameObject newPlayerPrefab = null)
    {
        if(newPlayerPrefab != null)
        {
            cachedPlayerPrefab = newPlayerPrefab;
            CachedPlayerName = newPlayerPrefab.name;
        }

        if(cachedPlayerPrefab == null)
        {
            cachedPlayerPrefab = Resources.Load<GameObject>(playerPrefabResourcesPath + CachedPlayerName);
        }

        // Players from an earlier call are destroyed before the new pair is created.
        if(players != null && players.Length > 0)
        {
            foreach (PlayerBase player in players)
            {
                Destroy (player.gameObject);
            } 
        }

        // create the main ball
        var p1 = Instantiate<GameObject> (cachedPlayerPrefab, playerSplineController.transform).GetComponent<PlayerBase> (); 
        // Both balls come from the same prefab. Only the first is marked main and registered with
        // GameController as the ready player.
        p1.GetComponent<BinaryPlayer> ().isMainPlayer = true;
        p1.BroadcastMessage("OnSpawn");
        GameController.Instance.RegistPlayer (p1);
        GameController.Instance.SetPlayerReady ();

        //create the sub ball
        var p2 = Instantiate<GameObject> (cachedPlayerPrefab, playerSplineController.transform).GetComponent<PlayerBase> ();
        p2.GetComponent<BinaryPlayer>().isMainPlayer = false;
        p2.BroadcastMessage("OnSpawn");

        players = new PlayerBase[]{ p1, p2 };
    }

    public void PrepareGameSprites()
    {
        GameController.Instance.SetGameState(GameController.GameState.Inited);

        roadPath.GetComponent<CurvyPointGenerator>().GenerateCircleRoad();

        mainCamera.GetComponent<FadeInFog>().Reset();
        // The stage and players are created 0.6 s after the road is generated and the fog is
        // reset, and the fog fade starts in the same callback.
        this.DelayInvoke(0.6f, delegate() 
            {
                PrepareStage();
                PreparePlayer();

                viewsGenerators.InitGeneratePosition(100f, 0.8f, delegate() 
                    {
                        GameController.Instance.SetGameState(GameController.GameState.PrepareThings);
                    });

                roadPath.GetComponent<CurvyPointGenerator>().ShowRoad();
                mainCamera.GetComponent<FadeInFog>().StartFadeIn();
            });
    }
}
