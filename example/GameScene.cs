/*
 * Builds, in code, the prefabs and the one scene the game scripts expect, filling each field they
 * read either by direct assignment or, for private serialized fields, through Set by reflection.
 * Load registers MakePrefabs and Build with Engine and then loads the scene by Name. MakePrefabs
 * fills the static prefab fields that Build later hands to the generators, skin cells and home
 * panel, so it must have run before Build. Build also publishes the scene's canvas, which Find and
 * the command loop search for panels.
 */
using System;
using System.Linq;
using System.Reflection;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part: builds the prefabs and the scene that the engine would load, with every
/// serialized field the scripts read set, and blank art.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The single key under which Build is registered and later loaded.
    /// </summary>
    public const string Name = "Main";

    /// <summary>
    /// Filled by MakePrefabs and read by Build; Build indexes balls 0 to 2 and stages 0 to 1, so
    /// the array order below matters.
    /// </summary>
    static GameObject tipsPanelPrefab;
    static GameObject[] balls, stages;
    static GameObject gates, gatesSwapped, jumper;

    /// <summary>
    /// The scene's canvas, for finding the panels to click.
    /// </summary>
    public static Transform Canvas { get; private set; }

    /// <summary>
    /// Registers the prefabs and the scene, then loads it.
    /// </summary>
    public static void Load()
    {
        // Once MakePrefabs has run, gates is non-null, so later calls skip registering again and
        // only reload the scene.
        if (gates == null)
        {
            Engine.Build(MakePrefabs);
            Engine.AddScene(Name, Build);
        }
        Engine.LoadScene(Name);
    }

    public static T Find<T>()
    {
        // Searches inactive children too, so a hidden panel is still found; returns default(T)
        // when nothing matches and fails if Build has not yet set Canvas.
        return Canvas.GetComponentsInChildren<T>(true).FirstOrDefault();
    }

    static void MakePrefabs()
    {
        // BallSwitch and BallPurple use switch mode and BallSteer does not; each ball gets a main
        // and a sub colour.
        balls = new[]
        {
            Ball("BallSwitch", true, new Color(1, 0.3f, 0.3f), new Color(0.3f, 0.5f, 1)),
            Ball("BallSteer", false, new Color(1, 0.8f, 0.2f), new Color(0.2f, 0.9f, 0.5f)),
            Ball("BallPurple", true, new Color(0.7f, 0.3f, 1), new Color(1, 1, 1))
        };
        stages = new[] { Stage("StageDay", new Color(0.6f, 0.6f, 0.6f)), Stage("StageNight", new Color(0.1f, 0.1f, 0.3f)) };
        // The same pair with the lanes swapped: the main-colour gate sits at x = -1.5 instead of
        // +1.5.
        gates = Gates("Gates", 1.5f);
        gatesSwapped = Gates("GatesSwapped", -1.5f);

        // Tag and radius are set before the prefab is registered, so the registered object already
        // carries them.
        jumper = Make("Jumper", null, typeof(Collider));
        jumper.tag = "Jumper";
        jumper.GetComponent<Collider>().radius = 2f;
        Engine.AddPrefab(jumper);

        tipsPanelPrefab = Make("TipsPanel", null, typeof(TipsPanel));
        Label(tipsPanelPrefab, "Tips", "Tap or press a key to swap the balls");
        Engine.AddPrefab(tipsPanelPrefab);
    }

    static GameObject Ball(string name, bool switchMode, Color main, Color sub)
    {
        var ball = Make(name, null, typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(AudioSource),
            typeof(BinaryPlayer), typeof(Playermovement), typeof(PlayerJump), typeof(PlayerRotate));
        ball.tag = "Player";
        var renderer = ball.GetComponent<Renderer>();
        renderer.material = Paint(name, main);

        // playerRenderer and subRenderers are private serialized fields, hence Set; the renderer
        // passed is the one painted just above, and subRenderers starts empty.
        var player = Set(ball.GetComponent<BinaryPlayer>(), "playerRenderer", renderer, "subRenderers", new Renderer[0]);
        // Chained assignment: the player and block materials of a colour are one Material object,
        // so tinting one tints both.
        player.mainPlayerMat = player.mainBlockMat = Paint(name + "Main", main);
        player.subPlayerMat = player.subBlockMat = Paint(name + "Sub", sub);

        // Set returns the component, which PlayerRotate then receives as its playermovement link,
        // so both scripts on the ball work with the same instance.
        var movement = Set(ball.GetComponent<Playermovement>(), "switchMode", switchMode, "speedUpEffect", new AudioClip(), "touchMoveHorizontalScale", 0.01f);
        Set(ball.GetComponent<PlayerRotate>(), "rotateSpeed", new Vector3(360, 0, 0), "playermovement", movement);
        // Registered under Prefabs/Players/ plus its name; defaultPlayerName in Build uses the
        // bare name BallSwitch.
        Engine.AddPrefab(ball, "Prefabs/Players/" + name);
        return ball;
    }

    static GameObject Stage(string name, Color color)
    {
        var stage = Make(name, null, typeof(RoadConfig));
        stage.GetComponent<RoadConfig>().roadMaterial = Paint(name, color);
        Engine.AddPrefab(stage, "Prefabs/Stages/" + name);
        return stage;
    }

    /// <summary>
    /// A pair of gates across the road: the main ball's colour at mainX, the other at -mainX.
    /// </summary>
    static GameObject Gates(string name, float mainX)
    {
        var pair = Make(name, null);
        // Two children per pair. Example: Gates("Gates", 1.5) puts MainGate at local x +1.5 and
        // SubGate at -1.5; GatesSwapped, with -1.5, mirrors them.
        foreach (var isMain in new[] { true, false })
        {
            var gate = Make(isMain ? "MainGate" : "SubGate", pair.transform, typeof(BlockColorDoor), typeof(Renderer), typeof(Collider), typeof(AudioSource));
            gate.transform.localPosition = new Vector3(isMain ? mainX : -mainX, 0, 0);
            // Only isMainPlayerColor tells the two gates apart; Program.GateAhead looks for this
            // flag.
            gate.GetComponent<BlockColorDoor>().isMainPlayerColor = isMain;
            // Paint makes a new Material on each call, so each gate has its own white material.
            gate.GetComponent<Renderer>().material = Paint("Gate", new Color(1, 1, 1));
            // Triggers, so the balls pass through instead of colliding.
            gate.GetComponent<Collider>().isTrigger = true;
        }
        Engine.AddPrefab(pair);
        return pair;
    }

    static void Build()
    {
        // Canvas is published first; every panel below is parented to it, and Program reads its
        // direct children as the open screens.
        var canvas = Make("Canvas", null, typeof(Canvas));
        Canvas = canvas.transform;

        var game = Make("GameController", null, typeof(GameController), typeof(CurvyMainGameController), typeof(GameAppDelegate));
        // These names must match prefabs made in MakePrefabs: BallSwitch and StageDay.
        var main = Set(game.GetComponent<CurvyMainGameController>(), "defaultPlayerName", "BallSwitch", "defaultStageName", "StageDay");

        // Fog on the camera goes from height 60 to 5 over 0.5.
        main.mainCamera = Make("Main Camera", null, typeof(GlobalFog), typeof(FadeInFog));
        var fog = main.mainCamera.GetComponent<FadeInFog>();
        fog.initFogHight = 60;
        fog.targetFogHight = 5;
        fog.duration = 0.5f;

        var road = Make("Road", null, typeof(CurvySpline), typeof(CurvyPointGenerator));
        var firstPoint = Make("CP0", road.transform, typeof(CurvySplineSegment)).transform;
        main.roadPath = road.GetComponent<CurvySpline>();
        // The spline starts with one control point, CP0, used as both startPoint and lastPoint;
        // the segment range spans -2 to 2 in x and -1 to 1 in y.
        Set(road.GetComponent<CurvyPointGenerator>(), "startPoint", firstPoint, "lastPoint", firstPoint,
            "curvySegmentRangeStart", new Vector3(-2, -1, 0), "curvySegmentRangeEnd", new Vector3(2, 1, 0),
            "roadMeshRenderer", Make("RoadMesh", road.transform, typeof(Renderer)).GetComponent<Renderer>());

        // Program.Describe reads the balls as children of this object.
        main.playerSplineController = Make("Player", null, typeof(SplineController)).GetComponent<SplineController>();
        main.playerSplineController.Spline = main.roadPath;

        var views = Make("Views", null, typeof(SplineController), typeof(ViewsGeneratorManager));
        views.GetComponent<SplineController>().Spline = main.roadPath;
        main.viewsGenerators = views.GetComponent<ViewsGeneratorManager>();
        // Gate pairs come every 0.8 to 1.6 and jumpers every 5 to 9 (the generateTimeInterval
        // range); the gate generator gets one config for each of the two gate layouts.
        Generator(views, "GateGenerator", 0.8f, 1.6f, gates, gatesSwapped);
        Generator(views, "JumperGenerator", 5f, 9f, jumper);

        main.homePanel = Make("HomePanel", canvas.transform, typeof(HomePanel)).GetComponent<HomePanel>();
        var home = main.homePanel;
        home.tipsPanelPrefab = tipsPanelPrefab;
        home.startButton = Make("StartButton", home.transform, typeof(Button));
        home.topButtons = Make("TopButtons", home.transform);
        home.bottomButtons = Make("BottomButtons", home.transform);
        home.ballzButton = Make("SkinsButton", home.bottomButtons.transform, typeof(Button));
        Label(Make("Badge", home.ballzButton.transform), "Text", "");
        // godmodeButton and godModePanel are private, hence Set; the god-mode panel sits on the
        // canvas, not inside the home panel.
        Set(home, "godmodeButton", Make("GodModeButton", home.transform, typeof(Button)).GetComponent<Button>(),
            "godModePanel", Make("GodModePanel", canvas.transform, typeof(GodModePanel)).GetComponent<GodModePanel>());

        main.gameHUD = Make("GameHUD", canvas.transform, typeof(GameHUD)).GetComponent<GameHUD>();
        // Both HUD texts are private fields and start empty.
        Set(main.gameHUD, "scoreText", Label(main.gameHUD.gameObject, "Score", ""), "moneyText", Label(main.gameHUD.gameObject, "Money", ""));

        main.gameOverPanel = Make("GameOverPanel", canvas.transform, typeof(GameOverPanel)).GetComponent<GameOverPanel>();
        var over = main.gameOverPanel;
        over.rankButton = Make("RankButton", over.transform, typeof(Button)).GetComponent<Button>();
        over.shareButton = Make("ShareButton", over.transform, typeof(Button)).GetComponent<Button>();
        over.rateButton = Make("RateButton", over.transform, typeof(Button)).GetComponent<Button>();
        over.replayButton = Make("ReplayButton", over.transform, typeof(Button)).GetComponent<Button>();
        over.scoreText = Label(over.gameObject, "Score", "");
        over.topScoreText = Label(over.gameObject, "Best", "");
        // The game-over panel holds GameObjects, not Texts, for the record label and reward marks,
        // hence .gameObject.
        over.newRecordLabel = Label(over.gameObject, "NewRecord", "New record!").gameObject;
        over.moneyLabel = Make("Stars", over.transform, typeof(Text), typeof(AudioSource), typeof(ObserveMoneyCountText));
        over.shareRewardMark = Label(over.shareButton.gameObject, "Reward", "share +100").gameObject;
        over.rateRewardMark = Label(over.rateButton.gameObject, "Reward", "rate +100").gameObject;
        over.enabledReward = true;

        main.skinPanel = Make("SkinPanel", canvas.transform, typeof(SkinPanel)).GetComponent<SkinPanel>();
        main.skinPanel.ballsContent = Make("Balls", main.skinPanel.transform, typeof(SkinCollectionView)).transform;
        main.skinPanel.stagesContent = Make("Stages", main.skinPanel.transform, typeof(SkinCollectionView)).transform;
        // Prices: BallSwitch and BallSteer free, BallPurple 100, StageDay free, StageNight 50; a
        // price of 0 makes GameSkinItemBase report the skin as unlocked.
        Skin<BallSkinItem>(main.skinPanel.ballsContent, balls[0], 0);
        Skin<BallSkinItem>(main.skinPanel.ballsContent, balls[1], 0);
        Skin<BallSkinItem>(main.skinPanel.ballsContent, balls[2], 100);
        Skin<StageSkinItem>(main.skinPanel.stagesContent, stages[0], 0);
        Skin<StageSkinItem>(main.skinPanel.stagesContent, stages[1], 50);

        main.alertPanel = Alert<AlertPanel>(canvas, "AlertPanel");
        main.unlockAlert = Alert<UnlockAlert>(canvas, "UnlockAlert");
    }

    static void Generator(GameObject views, string name, float minInterval, float maxInterval, params GameObject[] prefabs)
    {
        // One generator object per kind; each prefab becomes its own ViewGeneratorConfig with the
        // shared interval, so GateGenerator ends up with two configs and JumperGenerator with one.
        var generator = Make(name, views.transform, typeof(ViewsGenerator));
        // recycleDistance is private, hence Set.
        Set(generator.GetComponent<ViewsGenerator>(), "recycleDistance", 120f);
        foreach (var prefab in prefabs)
        {
            var config = generator.AddComponent<ViewGeneratorConfig>();
            config.prefab = prefab;
            config.minViewDistance = 10;
            config.generateTimeInterval = new RangeFloatSerializable { start = minInterval, end = maxInterval };
        }
    }

    static void Skin<T>(Transform content, GameObject prefab, int price) where T : GameSkinItemBase
    {
        // The cell is named after its prefab, which Program's skin command matches against.
        var cell = Make(prefab.name, content, typeof(SkinItem), typeof(T));
        // Set returns the component, so price lands on the same object; a priced skin gets Stars
        // as its lock info, a free one an empty string.
        Set(cell.GetComponent<T>(), "skinPrefab", prefab, "skinLockInfo", price > 0 ? "Stars" : "").price = price;
        var lockLabel = Make("LockLabel", cell.transform, typeof(LockLabelShareToSns));
        Make("Free", lockLabel.transform);
        Make("Stars", lockLabel.transform);
    }

    static T Alert<T>(GameObject canvas, string name) where T : AlertPanel
    {
        // The alert root carries the Button and the alert script; its Panel child holds an Item
        // container and the title, tips and confirm labels.
        var alert = Make(name, canvas.transform, typeof(T), typeof(Button));
        var panel = Make("Panel", alert.transform);
        Set(alert.GetComponent<T>(), "panel", panel.transform, "itemContainer", Make("Item", panel.transform).transform,
            "titleText", Label(panel, "Title", ""), "tipsText", Label(panel, "Tips", ""), "confirmText", Label(panel, "Confirm", ""));
        // Built inactive, so it stays hidden until shown; Program only finds active alerts.
        alert.SetActive(false);
        return alert.GetComponent<T>();
    }

    static Material Paint(string name, Color color)
    {
        // A fresh Material on each call, with the colour set under both _Color and _TintColor so
        // either property name yields it.
        var material = new Material(null) { name = name };
        material.SetColor("_Color", color);
        material.SetColor("_TintColor", color);
        return material;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var label = Make(name, parent.transform, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // worldPositionStays false keeps the local values as given; a null parent leaves the
        // object at the root.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Sets serialized fields, private ones too, as a scene file does: name, value, name, value...
    /// </summary>
    static T Set<T>(T target, params object[] fieldsAndValues)
    {
        // Pairs are read two at a time: even slots are field names, cast to string, and odd slots
        // their values; an odd count fails on the missing value.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            FieldInfo field = null;
            // GetField does not return private fields declared on a base class, so the loop climbs
            // BaseType until a type declares the name; if none does, type becomes null and the
            // next GetField throws.
            for (var type = target.GetType(); field == null; type = type.BaseType)
            {
                field = type.GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // The value must be assignable to the field's type, or SetValue throws.
            field.SetValue(target, fieldsAndValues[i + 1]);
        }
        return target;
    }
}
