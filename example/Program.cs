// The start: plays the host's part that the engine plays in the game. It builds the two scenes in
// code, with blank placeholders for art, runs frames of 1/60 s and passes on a player's presses,
// read from standard input one a line, then prints what a player would see change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Start registers both scenes and asks for scene 0, and its trailing "wait 0" runs the one frame
// in which Engine.Frame performs the pending load. The menu therefore exists before the first
// input line is read.
Host.Start();
// The loop reads until ReadLine gives null at the end of input. Each line is one command followed
// by at least one frame.
for (string line; (line = Console.ReadLine()) != null;)
{
    // When input comes from a file or a pipe, no terminal echoes the command. Printing it with ">
    // " keeps each command next to the changes it caused.
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    Host.Run(line);
}

public static class Host
{
    /// <summary>
    /// This is the number of levels. LevelButtons makes buttons "1" to "5" plus locked twins for 2
    /// to 5, and Gameplay makes one hint for each level, Hint1 to Hint5.
    /// </summary>
    public const int LevelCount = 5;
    /// <summary>
    /// These are the wheels the enter and exit commands have placed in the bay. Step sends
    /// OnTriggerStay for each of them every frame, and Scene clears the set because a load destroys
    /// the old wheel objects.
    /// </summary>
    static readonly HashSet<GameObject> inside = new HashSet<GameObject>();
    /// <summary>
    /// This is the snapshot that Run diffs against. Scene overwrites it right after building, so
    /// after a load the diff is against the freshly built scene, not the old one.
    /// </summary>
    static Dictionary<string, string> before = new Dictionary<string, string>();

    /// <summary>Registers the build's scenes, menu 0 and gameplay 1, and loads the menu.</summary>
    public static void Start()
    {
        // Clearing first lets Start be called again, as the tests do, without the list growing.
        // Index 0 is the menu and index 1 is gameplay, the numbers LoadScene takes.
        SceneManager.buildScenes.Clear();
        SceneManager.buildScenes.Add(Scene(Menu));
        SceneManager.buildScenes.Add(Scene(Gameplay));
        // LoadScene only marks the scene as pending, so nothing is built until the next frame.
        SceneManager.LoadScene(0);
        Run("wait 0");
    }

    /// <summary>
    /// The wrapper runs during Engine.Frame's load, before Awake, OnEnable and Start. The fresh
    /// snapshot therefore makes the printed diff show what those scripts changed in the built
    /// scene.
    /// </summary>
    static Action Scene(Action build) => () => { inside.Clear(); build(); before = State(); };

    /// <summary>Runs one command, then a frame, and prints what changed.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces are ignored, and a blank line does nothing,
        // not even run a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The snapshot is taken before the command, so the diff covers both the command and the
        // frame after it.
        before = State();
        try
        {
            switch (words[0])
            {
                // Seconds become whole 60 Hz frames, rounded: "wait 0.5" gives 30 and "wait 1.1"
                // gives 66. The Step after the switch adds one more frame, so "wait 0" is a single
                // frame.
                case "wait": for (int n = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); n > 0; n--) Step(); break;
                // With no wheel name, words[1] throws IndexOutOfRangeException, which the catch
                // below reports.
                case "enter": case "exit": Wheel(words[0], words[1]); break;
                // This overrides the machine's own network state for the rest of the run, and
                // "online" does the same in the other direction.
                case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
                // Any other word is taken as the name of a method to call, as a button click
                // would.
                default: Press(words); break;
            }
        }
        catch (Exception e) when (e is FormatException or IndexOutOfRangeException) { Console.WriteLine($"{line}: bad or missing argument"); }
        // The frame runs even after a bad argument, so every command advances time by at least one
        // frame.
        Step();
        // Only keys present now are compared, so objects gone after a scene load are never
        // reported.
        foreach (var (key, value) in State())
        {
            var old = before.GetValueOrDefault(key);
            if (old == value) continue;
            // A "+" or "-" flag prints as "- UI/HUD/message" whether it is new or changed. A new
            // value prints as "  key = value", and a changed one as "  Time.timeScale: 1 -> 0".
            Console.WriteLine(value is "+" or "-" ? $"{value} {key}" : old == null ? $"  {key} = {value}" : $"  {key}: {old} -> {value}");
        }
    }

    /// <summary>One frame, with the trigger-stay messages that physics sends for wheels in the bay.</summary>
    static void Step()
    {
        // The bay is looked up every frame because a scene load replaces it. An inactive or
        // missing bay gives null, so no message is sent.
        var bay = GameObject.Find("Bay1");
        // Only wheels still active in the hierarchy get the stay message, so hiding the Player
        // stops the messages without emptying the set. The messages go out before the frame's
        // Start and Update.
        foreach (var wheel in inside.Where(w => w.activeInHierarchy)) bay?.SendMessage("OnTriggerStay", wheel.GetComponent<Collider>());
        Engine.Frame(1 / 60f);
    }

    static void Wheel(string command, string name)
    {
        // Find skips inactive objects, so the wheel and the bay must both be showing.
        var wheel = GameObject.Find(name);
        var bay = GameObject.Find("Bay1");
        // Add and Remove return false for a repeated enter or for exiting a wheel not inside, so
        // duplicates send no trigger message.
        if (wheel?.GetComponent<Collider>() == null || bay == null) Console.WriteLine($"no wheel {name} and bay here");
        else if (command == "enter" ? inside.Add(wheel) : inside.Remove(wheel))
            bay.SendMessage(command == "enter" ? "OnTriggerEnter" : "OnTriggerExit", wheel.GetComponent<Collider>());
    }

    /// <summary>Calls the method on every active script that has it, as a button's On Click does.</summary>
    static void Press(string[] words)
    {
        // Only public instance methods declared on the script's own class count, so inherited ones
        // such as Invoke cannot be pressed. Names match case-sensitively. Every active, enabled
        // script with the method is called, in scene order.
        var scripts = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
            .Where(b => b.enabled && b.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null)
            .ToArray();
        // The optional second word names the button object, which must be active, since Find
        // ignores hidden objects.
        var button = words.Length > 1 ? GameObject.Find(words[1]) : null;
        if (scripts.Length == 0) Console.WriteLine($"no script here has {words[0]}");
        else if (words.Length > 1 && button == null) Console.WriteLine($"no button {words[1]} showing");
        else
        {
            // With no second word the selection becomes null. Otherwise the named button is
            // currentSelectedGameObject during the calls, as after a real click.
            EventSystem.current.SetSelectedGameObject(button);
            // Engine.Send is called here with no arguments.
            foreach (var script in scripts) Engine.Send(script, words[0]);
        }
    }

    /// <summary>What a player sees: objects shown, component values, PlayerPrefs and the time scale.</summary>
    static Dictionary<string, string> State()
    {
        // The keys are "Time.timeScale", "PlayerPrefs key", each object's path mapped to "+" or
        // "-" for activeSelf, and "path Type.member" for component values.
        var state = new Dictionary<string, string> { ["Time.timeScale"] = Show(Time.timeScale) };
        foreach (var (key, value) in PlayerPrefs.All) state["PlayerPrefs " + key] = Show(value);
        foreach (var go in Engine.Objects)
        {
            var path = Path(go.transform);
            state[path] = go.activeSelf ? "+" : "-";
            foreach (var c in go.GetComponents<Component>())
                foreach (var member in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Public fields are read, and of the properties only writable ones, so
                    // read-only ones such as isActiveAndEnabled and transform are skipped.
                    var value = member is FieldInfo f ? f.GetValue(c) : member is PropertyInfo p && p.CanWrite ? p.GetValue(c) : null;
                    // Null values fail the type test and are left out, as are values of other
                    // types, such as GameObject references.
                    if (value is bool or float or string or Vector3 or Quaternion or Sprite)
                        state[$"{path} {c.GetType().Name}.{member.Name}"] = Show(value);
                }
        }
        return state;
    }

    /// <summary>
    /// Floats print with at most three decimals and a dot in any culture: 0.25 gives "0.25", one
    /// third gives "0.333" and 1 gives "1".
    /// </summary>
    static string Show(object value) => value is float f ? f.ToString("0.###", CultureInfo.InvariantCulture) : value.ToString();
    /// <summary>
    /// The path joins names from the root, so Bus under Player gives "Player/Bus".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;

    /// <summary>
    /// Builders run while Engine.Loading is set, so SetActive only records the flag. Awake and
    /// OnEnable wait until the whole scene is built.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>Buttons "1" to LevelCount; Levels and LockedLevels hold those of levels 2 on.</summary>
    static (GameObject[], GameObject[]) LevelButtons(GameObject panel)
    {
        // Button "1" is left out of the returned arrays because level 1 has no locked twin.
        Make("1", panel);
        // With LevelCount 5 this gives 2 to 5. The two arrays line up by index, so Levels[0] is
        // "2" and LockedLevels[0] is "Locked2".
        var levels = Enumerable.Range(2, LevelCount - 1);
        return (levels.Select(i => Make(i.ToString(), panel)).ToArray(), levels.Select(i => Make("Locked" + i, panel)).ToArray());
    }

    static void Menu()
    {
        var ui = Make("UI_Manager").AddComponent<UI_Manager>();
        ui.gameObject.AddComponent<AudioSource>();
        // Panels built inactive stay hidden until a script shows them. Art is stood in for by
        // named Sprites and empty components.
        ui.CarsSelection = Make("CarsSelection", active: false);
        Make("Next", ui.CarsSelection);
        Make("Previous", ui.CarsSelection);
        ui.SelectButton = Make("SelectButton", ui.CarsSelection);
        ui.SelectButton.AddComponent<Image>();
        Make("Text", ui.SelectButton).AddComponent<Text>();
        ui.LockIcon = Make("LockIcon", ui.CarsSelection);
        ui.Selectb = new Sprite("select");
        ui.wachadd = new Sprite("watch ad");
        // The three result panels are kept in this order: NoInternet, AdFailed, AdUnlocked.
        ui.AdsResult = new[] { Make("NoInternet", active: false), Make("AdFailed", active: false), Make("AdUnlocked", active: false) };
        ui.Cars = Enumerable.Range(0, 5).Select(i => Make("Car" + i, active: false)).ToArray();
        ui.LevelSelection = Make("LevelSelection", active: false);
        (ui.Levels, ui.LockedLevels) = LevelButtons(ui.LevelSelection);
        ui.LoadingScreen = Make("LevelLoading", active: false);

        var hold = Make("HoldToStart").AddComponent<HoldToStart>();
        hold.img = Make("Ring", hold.gameObject).AddComponent<Image>();
        hold.start = Make("Prompt", hold.gameObject).AddComponent<CanvasGroup>();
        // The loading screen is hidden, and its Animator starts disabled. Its CarSelection field
        // is the same object as ui.CarsSelection.
        var loading = Make("LoadingScreen", active: false).AddComponent<LoadingWait>();
        loading.gameObject.AddComponent<Animator>().enabled = false;
        loading.CarSelection = ui.CarsSelection;
        hold.LoadingScreen = loading.gameObject;

        // The camera starts at x 0. Its five points lie 4 units apart along x, each with its own
        // rotation: CarPoint2 is at (8, 2, -6) with y 0.2.
        var camera = Make("CarCamera").AddComponent<smothlyfollowcam>();
        camera.gameObject.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 2, -6);
        camera.Cars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            camera.Cars[i] = Make("CarPoint" + i);
            camera.Cars[i].AddComponent<Camera>();
            camera.Cars[i].transform.position = new Vector3(4 * i, 2, -6);
            camera.Cars[i].transform.rotation = new Quaternion(0, 0.1f * i, 0, 1);
        }
    }

    static void Gameplay()
    {
        // The UI root is tagged "UI", and the HUD, Controls and Pause panels hang under it.
        var ui = Make("UI", tag: "UI");
        Make("LevelComplete", ui, false);
        var play = Make("GamePlay").AddComponent<GamePlay>();
        play.gameObject.AddComponent<AudioSource>();
        play.Controls = Make("Controls", ui);
        var hud = Make("HUD", ui);
        (play.Levels, play.LockedLevels) = LevelButtons(Make("Pause", ui, false));
        play.runBotton = Make("runBotton", hud);
        play.runBotton.AddComponent<Image>();
        play.run = new Sprite("run");
        play.stop = new Sprite("stop");
        play.message = Make("message", hud);
        // The hints Hint1 to Hint5 start hidden, and the array index is the level minus one.
        play.HelpGameObjects = Enumerable.Range(1, LevelCount).Select(i => Make("Hint" + i, hud, false)).ToArray();
        Make("refuler");
        Make("Ground1");

        var camera = Make("MainCamera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<RCC_Camera>();
        // The Player root, tagged "Player", holds Bus, tagged "bus". Each wheel's name, FL, FR, RR
        // or RL, is what enter and exit take, and its tag is "Wheel" plus that name.
        var bus = Make("Bus", Make("Player", tag: "Player"), tag: "bus");
        bus.AddComponent<Rigidbody>();
        foreach (var wheel in new[] { "FL", "FR", "RR", "RL" }) Make(wheel, bus, tag: "Wheel" + wheel).AddComponent<Collider>();

        // Bay1 carries both ParkingLot and Parking, and SendMessage delivers each trigger message
        // to both. The Progress fill starts at 0.
        var bay = Make("Bay1");
        var lot = bay.AddComponent<ParkingLot>();
        lot.progress = Make("Progress", hud).AddComponent<Image>();
        lot.progress.fillAmount = 0;
        lot.FullImage = Make("FullImage", hud, false);
        bay.AddComponent<Parking>().parkm = Make("ParkMessage", hud);
    }
}
