/*
 * Drives the scene from text: Main loads it, lets 1.5 seconds pass and prints Describe, then
 * echoes and runs each command line until end of input or quit. Run checks that the needed screen
 * is present, then either feeds input through Input.touches, Input.anyKeyDown or Input.heldKeys
 * around engine steps, or calls the panel method a button would. A null result from Run means the
 * command ran, and the new state is printed instead.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The program's start: loads the game's scene on the engine stand-in, then reads one command a
/// line from standard input, runs it and prints what a player would see.
/// </summary>
public static class Program
{
    const string Help = "commands: wait [s] | tap | press | hold a|d [s] | drag <px> [s] | start | skins | skin <name> | close"
        + " | confirm | cancel | rank | share | rate | replay | help | quit";

    public static void Main()
    {
        // Invariant culture makes Describe's numbers print with a dot whatever the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? PlayerPrefs.path;
        Console.WriteLine(Help);
        GameScene.Load();
        Engine.Run(1.5f);
        Console.WriteLine(Describe());

        string line;
        // quit is matched after trimming; end of input also stops the loop.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            // Repeated spaces are dropped; a blank line yields no words and prints nothing beyond
            // its echo.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Console.WriteLine(Run(words) ?? Describe());
            }
        }
    }

    static float Seconds(string[] words, int index, float otherwise)
    {
        // A missing argument gives the default, e.g. "hold d" holds for 0.5 while "hold d 2" holds
        // for 2; text that is not a number makes float.Parse throw.
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : otherwise;
    }

    /// <summary>
    /// Runs one command; returns a message when it could not.
    /// </summary>
    public static string Run(string[] words)
    {
        var main = CurvyMainGameController.Instance;
        // Find includes inactive children, so home is null only when no HomePanel exists; alert
        // and skin are searched among active objects only.
        var home = GameScene.Find<HomePanel>();
        var panel = main.gameOverPanel;
        var alert = GameScene.Canvas.GetComponentsInChildren<AlertPanel>().FirstOrDefault();
        var skin = GameScene.Canvas.GetComponentsInChildren<SkinItem>().FirstOrDefault(s => words.Length > 1 && s.name == words[1]);
        // Each screen command is refused unless its screen is there: start and skins need the home
        // panel, the game-over buttons an active game-over panel, confirm and cancel an open
        // alert, skin a visible cell of that name, close an open skin panel.
        if ((words[0] == "start" || words[0] == "skins") && home == null
            || "rank share rate replay".Contains(words[0]) && !panel.gameObject.activeSelf
            || (words[0] == "confirm" || words[0] == "cancel") && alert == null
            || (words[0] == "skin" && skin == null) || (words[0] == "close" && !main.skinPanel.gameObject.activeSelf))
        {
            return "not on screen now";
        }
        switch (words[0])
        {
            case "wait":
                Engine.Run(Seconds(words, 1, 1));
                break;
            case "tap":
                // A tap is one Began touch at (320, 500) for a single step, then removed.
                Input.touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(320, 500), deltaTime = Time.deltaTime });
                Engine.Step();
                Input.touches.Clear();
                break;
            case "press":
                Input.anyKeyDown = true;
                Engine.Step();
                break;
            case "hold":
                Input.heldKeys.Add(words.Length > 1 && words[1] == "d" ? KeyCode.D : KeyCode.A);
                Engine.Run(Seconds(words, 2, 0.5f));
                Input.heldKeys.Clear();
                break;
            case "drag":
                Drag(Seconds(words, 1, 100), Seconds(words, 2, 0.5f));
                break;
            case "start":
                home.StartGame();
                break;
            case "skins":
                home.OnClickSkinPanel();
                break;
            case "skin":
                skin.OnClick();
                break;
            case "close":
                main.skinPanel.ClosePanel();
                break;
            case "confirm":
                alert.OnConfirm();
                break;
            case "cancel":
                alert.OnClose();
                break;
            case "rank":
                panel.OnClickRank();
                break;
            case "share":
                panel.OnClickShare();
                break;
            case "rate":
                panel.OnClickRate();
                break;
            case "replay":
                panel.OnClickReplay();
                break;
            default:
                // Unknown commands, help included, return the help text without stepping.
                return Help;
        }
        // One extra step so the command's effect shows in the description printed next.
        Engine.Step();
        return null;
    }

    static void Drag(float pixels, float seconds)
    {
        // At least one frame, which also keeps pixels / frames from dividing by zero when seconds
        // is shorter than a frame.
        var frames = Math.Max(1, (int)(seconds / Time.deltaTime));
        var touch = new Touch { phase = TouchPhase.Began, position = new Vector2(320, 500), deltaTime = Time.deltaTime };
        // frames + 1 steps: one Began, then Moved steps each shifting x by pixels / frames.
        // Example: 100 px over 0.5 s at deltaTime 0.02 gives 25 frames and 26 steps, moving x from
        // 320 to 420 by 4 px.
        for (int i = 0; i <= frames; i++)
        {
            Input.touches.Add(touch);
            Engine.Step();
            Input.touches.Clear();
            touch.phase = TouchPhase.Moved;
            touch.position.x += pixels / frames;
        }
    }

    /// <summary>
    /// The game's state, the balls and the gate ahead, and each open panel with its texts.
    /// </summary>
    public static string Describe()
    {
        var main = CurvyMainGameController.Instance;
        var road = main.playerSplineController.transform;
        // The format always shows a sign, so 1.5 prints +1.50, -1.5 prints -1.50 and 0 prints
        // +0.00.
        var ballsText = string.Join(" ", road.GetComponentsInChildren<BinaryPlayer>().Select(b =>
            string.Format("{0} {1:+0.00;-0.00}{2}", b.isMainPlayer ? "main" : "sub", b.transform.localPosition.x, b.enabled ? "" : " (hidden)")));
        var text = string.Format("state {0} | score {1} | best {2} | stars {3} | speed {4:0.0} | balls {5}{6}",
            GameController.Instance.State, main.gameHUD.Score, PlayerWarehouse.BestScoreRecord, PlayerWarehouse.PlayerMoney,
            main.PlayerSplineSpeed, ballsText, GateAhead(road));
        // Only direct children of the canvas count as panels; each active one lists its texts and
        // skin cells, each cell as its price in stars or as unlocked.
        foreach (Transform panel in Enumerable.Range(0, GameScene.Canvas.childCount).Select(GameScene.Canvas.GetChild))
        {
            if (panel.gameObject.activeSelf)
            {
                var texts = panel.GetComponentsInChildren<Text>().Select(t => t.name + " " + t.text).Concat(
                    panel.GetComponentsInChildren<GameSkinItemBase>().Select(s => s.name + " " + (s.SkinLockState == GameSkinItemBase.LockState.Locked ? s.price + " stars" : "unlocked")));
                text += "\n  [" + panel.name + "] " + string.Join(" | ", texts);
            }
        }
        return text;
    }

    /// <summary>
    /// The nearest gate pair ahead of the balls: how far, and on which side the main ball's colour
    /// stands (+ is the main ball's starting lane).
    /// </summary>
    static string GateAhead(Transform road)
    {
        // For a pure yaw, forward (sin, 0, cos) and right (cos, 0, -sin) are the road's rotated z
        // and x axes; at yaw 0 they are (0,0,1) and (1,0,0).
        var yaw = road.eulerAngles.y * Mathf.Deg2Rad;
        var forward = new Vector3(Mathf.Sin(yaw), 0, Mathf.Cos(yaw));
        var right = new Vector3(Mathf.Cos(yaw), 0, -Mathf.Sin(yaw));
        Func<Vector3, Vector3, float> dot = (a, b) => a.x * b.x + a.y * b.y + a.z * b.z;
        // Only main-colour gates with an enabled collider count; each is projected on right and
        // forward from the road, those with ahead <= 0 are dropped, and the nearest remains.
        var gate = UnityEngine.Object.FindObjectsOfType<BlockColorDoor>().Where(g => g.isMainPlayerColor && g.GetComponent<Collider>().enabled)
            .Select(g => new { side = dot(g.transform.position - road.position, right), ahead = dot(g.transform.position - road.position, forward) })
            .Where(g => g.ahead > 0).OrderBy(g => g.ahead).FirstOrDefault();
        return gate == null ? "" : string.Format(" | gate in {0:0}: main colour {1}", gate.ahead, gate.side > 0 ? "+" : "-");
    }
}
