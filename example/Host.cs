// The host: plays the engine's part for the game. It builds each scene's objects as Unity would from the scene
// files, runs frames, turns typed commands into input, and tells what happened and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Drives the game through Engine: start hands buildScene to Engine and queues the menu scene.
/// buildScene picks a scene's objects from its name alone. run parses one typed command and turns
/// it into presses, keys, flag changes or messages, each followed by a few frames. It then reports
/// every event Engine recorded during the call, with runs of identical events folded into one line.
/// All shared state lives in Engine's static lists, so show reports what the last frame's GUI pass
/// left there.
/// </summary>
public static class Host
{
    /// <summary>
    /// The callback must be set before any scene loads. LoadLevel only marks the level pending, and
    /// Engine calls buildScene when it loads that level at the end of a frame.
    /// </summary>
    public static void start()
    {
        Engine.buildScene = buildScene;
        Application.LoadLevel("intro_level");
    }

    /// <summary>
    /// Names are tested in order, and one that fits none builds nothing. intro_level gives the
    /// menu, OBB_DOWNLOAD0 to 2 a downloader, steam_intro or steam_final a cutscene, and farwest_07
    /// a level; OBB_DOWNLOAD3 falls through every test.
    /// </summary>
    public static void buildScene(string name)
    {
        Match download = Regex.Match(name, "^OBB_DOWNLOAD([0-2])$");
        if (name == "intro_level")
        {
            GameObject camera = mainCamera();
            camera.AddComponent<MainMenu>();
            camera.AddComponent<InAppPayments>();
            new GameObject("DailyRewards").AddComponent<DailyRewards>();
        }
        else if (download.Success)
        {
            GameObject downloader = new GameObject("Downloader");
            if (download.Groups[1].Value == "0") downloader.AddComponent<DownloadObb0>();
            else if (download.Groups[1].Value == "1") downloader.AddComponent<DownloadObb1>();
            else downloader.AddComponent<DownloadObb2>();
        }
        else if (name.EndsWith("intro") || name.EndsWith("final"))
            new GameObject("Cutscene").AddComponent<Cutscene>().final = name.EndsWith("final");
        else if (Regex.IsMatch(name, "[0-9][0-9]$"))
        {
            GameObject camera = mainCamera();
            WorldUpdater world = camera.AddComponent<WorldUpdater>();
            world.minClicks = 2;
            world.tutorial = string.Empty;
            camera.AddComponent<SolutionRecorder>();
            camera.AddComponent<InAppPayments>();
            // The names Train1 and Train2 are what the arrive and derail commands look up.
            train("Train1", 1);
            train("Train2", 0);
            new GameObject("Car").tag = "car";
            new GameObject("CollisionZone").AddComponent<InminentCollision>();
        }
    }

    static GameObject mainCamera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        return camera;
    }

    static void train(string name, int color)
    {
        GameObject train = new GameObject(name);
        train.tag = "Player";
        train.AddComponent<TrainMovement>().color = color;
    }

    // A cutscene plays for two seconds; its end loads the level (intro) or what follows the era (final).
    public class Cutscene : MonoBehaviour
    {
        public bool final;
        private float start;
        private bool ended;

        public virtual void Start() { start = Time.realtimeSinceStartup; }

        public virtual void Update()
        {
            // Real time rises 1/30 s a frame whatever timeScale is, so the cutscene ends after
            // about 60 frames. The ended flag keeps the load from being asked for twice.
            if (ended || Time.realtimeSinceStartup - start < 2) return;
            ended = true;
            if (final) MainMenu.loadNextLevel(); else MainMenu.loadLevel();
        }
    }

    static void frames(int n)
    {
        for (int i = 0; i < n && !Engine.quit; i++) Engine.frame();
    }

    static void click(float x, float y)
    {
        // Input lasts one frame and is cleared at its end. The second frame runs without input and
        // starts whatever the click brought, such as a newly loaded scene.
        Engine.press(x, y, true, true);
        frames(2);
    }

    // A train in the scene that is still active: a removed one neither arrives nor derails.
    static TrainMovement trainMovement(string number)
    {
        GameObject train = GameObject.Find("Train" + number);
        return train != null ? train.GetComponent<TrainMovement>() : null;
    }

    // Runs one command and returns what it printed: the events it caused, or the screen for `show`.
    public static string run(string line)
    {
        int first = Engine.events.Count;
        // Only the first space splits here, so press, key and type get the whole rest. args splits
        // on every space, and the empty piece left by doubled spaces fails float.Parse.
        string[] a = line.Trim().Split(new[] { ' ' }, 2);
        string[] args = a.Length > 1 ? a[1].Split(' ') : new string[0];
        Func<int, float> number = i => float.Parse(args[i], CultureInfo.InvariantCulture);
        StringBuilder output = new StringBuilder();
        try
        {
            switch (a[0])
            {
                case "": break;
                // Seconds become frames at 30 a second, so wait 0.1 runs 3 frames.
                case "wait": frames((int)Math.Round(number(0) * 30)); break;
                case "click": click(number(0), number(1)); break;
                case "press":
                    // The buttons come from the last frame's OnGUI, and a missing name leaves the
                    // default pair with a null Key. A found button is clicked at its centre:
                    // 100,200 80x40 gives 140,220.
                    KeyValuePair<string, Rect> button = Engine.buttons.FirstOrDefault(b => b.Key == a[1]);
                    if (button.Key == null) output.AppendLine("no button " + a[1] + " on the screen");
                    else click(button.Value.x + button.Value.width / 2, button.Value.y + button.Value.height / 2);
                    break;
                case "drag":
                    for (int i = 0; i <= 10; i++)
                    {
                        // Eleven points run from start to end in tenths, one frame each: 0,0 to
                        // 100,50 steps by 10,5. Only the first is a fresh press and none is a GUI
                        // click, so no button fires.
                        Engine.press(number(0) + (number(2) - number(0)) * i / 10, number(1) + (number(3) - number(1)) * i / 10, i == 0, false);
                        Engine.frame();
                    }
                    frames(1);
                    break;
                case "key":
                    Engine.key((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    frames(2);
                    break;
                case "type": Android.Phone.type(a.Length > 1 ? a[1] : string.Empty); frames(2); break;
                case "arrive":
                case "derail":
                    TrainMovement train = trainMovement(args[0]);
                    if (train == null) { output.AppendLine("no train " + args[0] + " in this scene"); break; }
                    if (a[0] == "derail") train.descarrilado = 1;
                    else { train.finalizado = true; train.finalizado_ok = args.Length > 1 && args[1] == "ok"; }
                    frames(1);
                    break;
                case "collide":
                    GameObject zone = GameObject.Find("CollisionZone");
                    if (zone == null) { output.AppendLine("nothing to collide with in this scene"); break; }
                    zone.SendMessage("OnTriggerEnter", new GameObject("TrainAudios").AddComponent<Collider>());
                    frames(1);
                    break;
                case "show": show(output); break;
                case "quit": PlayerPrefs.Save(); Engine.quit = true; break;
                default: output.AppendLine("commands: wait S, click X Y, press ART, drag X1 Y1 X2 Y2, key escape|home|menu, type TEXT, arrive N ok|wrong, derail N, collide, show, quit"); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            output.AppendLine("can't read `" + line + "`: " + e.Message);
        }
        for (int i = first; i < Engine.events.Count; i++)
        {
            int repeats = 1;
            // Equal neighbours fold into one line, so three sound x events give sound x (x3).
            // Events are reported even when the command failed.
            while (i + 1 < Engine.events.Count && Engine.events[i + 1] == Engine.events[i]) { i++; repeats++; }
            output.AppendLine(Engine.events[i] + (repeats > 1 ? " (x" + repeats + ")" : string.Empty));
        }
        return output.ToString();
    }

    static void show(StringBuilder output)
    {
        output.AppendLine("scene " + Application.loadedLevelName);
        foreach (string label in Engine.labels) output.AppendLine("label " + label);
        if (Engine.pictures.Count > 0) output.AppendLine("art " + string.Join(", ", Engine.pictures));
        foreach (KeyValuePair<string, Rect> b in Engine.buttons)
            output.AppendLine(string.Format(CultureInfo.InvariantCulture, "button {0} at {1:0},{2:0} {3:0}x{4:0}", b.Key == string.Empty ? "(no art)" : b.Key, b.Value.x, b.Value.y, b.Value.width, b.Value.height));
    }
}
