// The engine host's part: starts the game as Unity would load its first scene, then reads the
// player's commands from standard input and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Folder for the saved data and the clock file; the default "save" is replaced by the value
    /// that follows a --data argument.
    /// </summary>
    static string s_DataPath = "save";

    public static int Main(string[] args)
    {
        // Stops one short of the end so that each --data has a value after it; a trailing --data
        // is ignored, and if it appears more than once the last value wins.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                s_DataPath = args[i + 1];
            }
        }
        // Fixes the culture for formatting that doesn't name one; the numbers read and written
        // below still pass InvariantCulture explicitly.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");

        Player.Reset(s_DataPath);
        // The clock file holds the game's Unix time after the last command of an earlier run.
        string clockFile = Path.Combine(s_DataPath, "clock");
        if (File.Exists(clockFile))
        {
            // Takes the larger of the current and the saved time, so the game clock never runs
            // backwards between runs: with a saved 1000.5 and a current 900, the game continues
            // from 1000.5.
            Player.unixTime = Math.Max(Player.unixTime, double.Parse(File.ReadAllText(clockFile), CultureInfo.InvariantCulture));
        }
        // The game starts the way a first scene would, from a GameMgr placed on a new object.
        new GameObject("GameMgr").AddComponent<GameMgr>();
        // Advances one frame's worth of time, so the new GameMgr gets a frame before the first
        // command is read.
        Player.Run(1f / Player.FramesPerSecond);

        string line;
        // Reads until end of input; a null line, or a quit command handled in Run, ends the
        // program.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed, so a script
            // can carry its own notes.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Echoes each accepted command before its output, so a transcript shows which output
            // belongs to which command.
            Console.WriteLine("> " + line);
            try
            {
                // RemoveEmptyEntries means repeated spaces don't produce empty words; a false
                // result from Run means quit.
                if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // Any exception from a command, such as a missing or badly formed number, is
                // printed, and the loop goes on with the next line.
                Console.WriteLine("error: " + e);
            }
            // The clock is saved after every command, including one that threw; after quit, the
            // break skips this write.
            File.WriteAllText(clockFile, Player.unixTime.ToString(CultureInfo.InvariantCulture));
        }
        return 0;
    }

    static bool Run(string[] words)
    {
        // Everything after the command word, joined with single spaces, or null when there is
        // none; "wait" with no number therefore hands null to float.Parse, which throws into
        // Main's catch.
        string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        switch (words[0])
        {
            case "wait":
                Player.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "idle":
                Player.Idle(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            case "click":
                Click(arg);
                break;
            case "tap":
                Tap(arg);
                break;
            case "touch":
                // A default Gesture has isOverGui false, so listeners see a touch that isn't over
                // the UI.
                EasyTouch.RaiseTouchStart(new Gesture());
                Player.Run(1f / Player.FramesPerSecond);
                break;
            case "swipe":
                // Only the horizontal part of the swipe is set: "swipe -3" gives a swipeVector of
                // (-3, 0).
                EasyTouch.RaiseSwipe(new Gesture { swipeVector = new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), 0) });
                Player.Run(1f / Player.FramesPerSecond);
                break;
            case "pinch":
                // Reads words[1] and words[2] directly, as in "pinch in 0.5"; any second word
                // other than "in" pinches out, and missing words throw into Main's catch.
                Gesture pinch = new Gesture { deltaPinch = float.Parse(words[2], CultureInfo.InvariantCulture) };
                if (words[1] == "in")
                {
                    EasyTouch.RaisePinchIn(pinch);
                }
                else
                {
                    EasyTouch.RaisePinchOut(pinch);
                }
                Player.Run(1f / Player.FramesPerSecond);
                break;
            case "pause":
                Player.Pause();
                break;
            case "resume":
                Player.Resume();
                break;
            case "back":
                Player.PressKey(KeyCode.Escape);
                Player.Run(1f / Player.FramesPerSecond);
                break;
            case "add":
                // Finds the type by its full name in every loaded assembly and keeps the first
                // match.
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(arg)).FirstOrDefault(t => t != null);
                if (type == null)
                {
                    Console.WriteLine("refused: no type " + arg);
                    break;
                }
                new GameObject(type.Name).AddComponent(type);
                Player.Run(1f / Player.FramesPerSecond);
                break;
            case "quit":
                Player.Quit();
                // Returning false is what ends Main's read loop.
                return false;
            default:
                Console.WriteLine("refused: unknown command " + words[0]);
                break;
        }
        return true;
    }

    static void Click(string path)
    {
        // A path is a panel name, optionally followed by / and a child path under that panel.
        Transform found = FindUI(path);
        Button button = found == null ? null : found.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("refused: no button at " + path);
        }
        else if (!button.Click())
        {
            // A false result from Click is reported as the button being hidden or disabled.
            Console.WriteLine("refused: " + path + " is hidden or disabled");
        }
    }

    static Transform FindUI(string path)
    {
        // Splits only at the first slash: "HomePanel/Bottom/Btn" gives "HomePanel" and
        // "Bottom/Btn", and Transform.Find follows the rest of the path.
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.openPanels)
        {
            // The first open panel with that name is used; null comes back when no panel matches
            // or Find finds no child.
            if (panel.name == parts[0])
            {
                return parts.Length == 1 ? panel.transform : panel.transform.Find(parts[1]);
            }
        }
        return null;
    }

    static void Tap(string path)
    {
        // Tap paths are relative to the GameplayRoot, not to a panel.
        GameplayRoot root = UnityEngine.Object.FindObjectOfType<GameplayRoot>();
        Transform found = root == null ? null : root.transform.Find(path);
        if (found == null || !found.gameObject.activeInHierarchy)
        {
            Console.WriteLine("refused: nothing to tap at " + path);
        }
        else if (!Player.SendMessage(found.gameObject, "OnMouseUp"))
        {
            Console.WriteLine("refused: " + path + " does not answer a tap");
        }
    }

    static void Show()
    {
        foreach (AbstractPanel panel in TMonoSingleton<UIMgr>.S.openPanels)
        {
            Console.WriteLine("[" + panel.name + "]");
            // The panel name starts the path, so the printed paths can be passed straight to
            // click.
            ShowUI(panel.transform, panel.name);
        }
        ShowWorld();
    }

    static void ShowUI(Transform node, string path)
    {
        // An inactive node skips its whole subtree, so nothing hidden is printed.
        if (!node.gameObject.activeInHierarchy)
        {
            return;
        }
        Text text = node.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
        {
            // The colour is printed only when alpha, red or blue is below 0.99; green is not
            // tested.
            string color = text.color.a < 0.99f || text.color.r < 0.99f || text.color.b < 0.99f ? " " + text.color : string.Empty;
            Console.WriteLine("  " + path + ": \"" + text.text + "\"" + color);
        }
        Button button = node.GetComponent<Button>();
        if (button != null)
        {
            // A button prints as disabled when either the component is disabled or it isn't
            // interactable.
            Console.WriteLine("  " + path + " [button" + (button.enabled && button.interactable ? "]" : ", disabled]"));
        }
        Image image = node.GetComponent<Image>();
        // Only a partly filled image is printed; a full one at 1 prints nothing.
        if (image != null && image.enabled && image.fillAmount < 1)
        {
            Console.WriteLine("  " + path + " (fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + ")");
        }
        GearImage gear = node.GetComponent<GearImage>();
        if (gear != null)
        {
            // Expects the gear's body image at child 0 and its teeth under child 1; the tooth
            // sprite is taken from the first tooth, or "-" when there are none.
            Transform teeth = node.GetChild(1);
            string toothSprite = teeth.childCount > 0 ? teeth.GetChild(0).GetComponent<Image>().sprite.name : "-";
            Console.WriteLine("  " + path + ": gear image " + node.GetChild(0).GetComponent<Image>().sprite.name + ", " + teeth.childCount
                + " teeth " + toothSprite + ", turned " + node.eulerAngles.z.ToString("0", CultureInfo.InvariantCulture) + "°");
        }
        Toggle toggle = node.GetComponent<Toggle>();
        if (toggle != null)
        {
            Console.WriteLine("  " + path + " [toggle " + (toggle.isOn ? "on]" : "off]"));
        }
        for (int i = 0; i < node.childCount; i++)
        {
            // Each child's path is its parent's path plus a slash and its own name.
            ShowUI(node.GetChild(i), path + "/" + node.GetChild(i).name);
        }
    }

    static void ShowWorld()
    {
        GameplayRoot root = UnityEngine.Object.FindObjectOfType<GameplayRoot>();
        if (root == null)
        {
            Console.WriteLine("world: none");
            return;
        }
        Transform gearRoot = root.transform.Find("GearRoot");
        List<string> gears = new List<string>();
        for (int i = 0; i < gearRoot.childCount; i++)
        {
            Transform gear = gearRoot.GetChild(i);
            // Each child of GearRoot is one gear, and its children are its teeth: a body "gear1"
            // with 12 teeth "t1" at (0, 1.5) turned 90 prints as "gear1 12xt1 at (0,1.5) 90°".
            string tooth = gear.childCount > 0 ? gear.GetChild(0).GetComponent<SpriteRenderer>().sprite.name : "-";
            gears.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1}x{2} at ({3:0.##},{4:0.##}) {5:0}°",
                gear.GetComponent<SpriteRenderer>().sprite.name, gear.childCount, tooth, gear.position.x, gear.position.y, gear.eulerAngles.z));
        }
        // A LevelUpStar is also found as a Stone, so it is left out here and counted on its own on
        // the next line.
        int stones = root.GetComponentsInChildren<Stone>().Count(s => !(s is LevelUpStar));
        int levelUpStars = root.GetComponentsInChildren<LevelUpStar>().Length;
        int stars = root.GetComponentsInChildren<Star>().Length;
        Camera camera = root.GetComponentInChildren<Camera>();
        Console.WriteLine("world: " + gearRoot.childCount + " gears [" + string.Join("; ", gears) + "]");
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "world: stones {0}, level-up stars {1}, stars {2}, camera size {3:0.00} at ({4:0.00},{5:0.00}), gravity {6:0.##}, conveyor {7:0.##}, wave {8:0.###}",
            stones, levelUpStars, stars, camera.orthographicSize, camera.transform.position.x, camera.transform.position.y,
            -Physics2D.gravity.y, root.GetComponentInChildren<SurfaceEffector2D>().speed, TSingleton<SimulationValueControl>.S.gearWaveHeight.value));
        SpriteRenderer[] backgrounds = root.transform.Find("Background").GetComponentsInChildren<SpriteRenderer>();
        // A background with no sprite prints as "-"; the scale shown is the x scale only.
        Console.WriteLine("world: background " + string.Join(", ", backgrounds.Select(b => (b.sprite == null ? "-" : b.sprite.name)
            + " alpha " + b.color.a.ToString("0.00", CultureInfo.InvariantCulture) + " scale " + b.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture))));
    }
}
