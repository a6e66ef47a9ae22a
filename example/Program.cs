// The host: it plays the part of Unity's player for this game on the engine stand-in (stubs/). It registers the
// Home and Stage scenes, built here in code as their scene files would hold them (missing art is a blank
// placeholder Sprite), loads Home, and runs the commands typed on standard input at 60 frames a second.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using YOLO;
using static Musician;

/// <summary>
/// Turns each line of standard input into one Host action. A bad or unknown command prints Usage,
/// and the loop goes on with the next line.
/// </summary>
public static class Program
{
    private const string Usage = "commands: wait SECONDS | key KEYCODE | click X Y [BUTTON] | drag X1 Y1 X2 Y2 | show";

    public static void Main()
    {
        // Both scenes must be registered before LoadScene, which logs an error and loads nothing
        // for a name that is not registered.
        Scenes.Register();
        SceneManager.LoadScene("Home");
        string line;
        // The loop ends at end of input, or before the next line is read once a frame has set
        // Player.Quit.
        while (!Player.Quit && (line = Console.ReadLine()) != null)
        {
            // Only spaces separate words, and a run of them counts as one. A blank line gives no
            // words, so FirstOrDefault yields null and the null case skips it.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Numbers are parsed with the invariant culture, so "0.5" reads as a half on any
            // machine. A word that is not a number throws FormatException, and a missing word
            // throws IndexOutOfRangeException; the catch below answers both.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null: break;
                    case "wait": Host.Wait(Number(1)); break;
                    // Takes the KeyCode's name, such as Return or DownArrow, and throws
                    // ArgumentException for a name it does not know.
                    case "key": Host.Key(Enum.Parse<KeyCode>(words[1])); break;
                    // The optional fourth word picks the mouse button, 0 when absent. "click 2 1
                    // 1" presses button 1 at (2, 1), and a fractional button number is cut down by
                    // the cast.
                    case "click": Host.Click(Number(1), Number(2), words.Length > 3 ? (int)Number(3) : 0); break;
                    case "drag": Host.Drag(Number(1), Number(2), Number(3), Number(4)); break;
                    case "show": Host.Show(); break;
                    default: Console.WriteLine(Usage); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Only input errors are answered with Usage. Any other exception escapes from the
                // game's code and ends the program.
                Console.WriteLine(Usage);
            }
        }
    }
}

/// <summary>What a player does: wait, press a key, click, drag, look.</summary>
public static class Host
{
    /// <summary>
    /// Runs one frame per sixtieth of a second, rounded. "wait 0.5" runs 30 frames, "wait 0.01"
    /// rounds 0.6 up to 1 frame, and zero or a negative time runs none. The loop stops early once a
    /// frame sets Player.Quit.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60) && !Player.Quit; i++) Player.Frame();
    }

    public static void Key(KeyCode key)
    {
        // The key counts as pressed for this one frame only, because Frame clears keysDown when it
        // ends.
        Player.PressKey(key);
        Player.Frame();
    }

    /// <summary>
    /// Press and release fall on separate frames. The first frame sees GetMouseButtonDown and
    /// OnMouseDown, and the second gets OnMouseUp, because Frame clears buttonsDown.
    /// </summary>
    public static void Click(float x, float y, int button = 0)
    {
        Player.MoveMouse(x, y);
        Player.PressMouse(button);
        Player.Frame();
        Player.ReleaseMouse(button);
        Player.Frame();
    }

    /// <summary>
    /// Takes 13 frames: the press, ten equal steps with OnMouseDrag each, one settling frame, and
    /// the release. "drag 0 0 10 -5" visits (1, -0.5), (2, -1) and so on up to (10, -5).
    /// </summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Player.MoveMouse(x1, y1);
        Player.PressMouse(0);
        Player.Frame();
        for (int i = 1; i <= 10; i++)
        {
            Player.MoveMouse(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
            Player.Frame();
        }
        // One more frame at the end point, so that the triggers see where the drag ended.
        Player.Frame();
        Player.ReleaseMouse(0);
        // This frame delivers OnMouseUp to the object that took OnMouseDown at the start point,
        // even if the mouse is no longer over it.
        Player.Frame();
    }

    /// <summary>
    /// Lists only components on objects that are active in the hierarchy, in creation order. A
    /// missing sprite prints as none, and newlines in a text print as " / ", so each text stays on
    /// one output line.
    /// </summary>
    public static void Show()
    {
        foreach (var r in Player.Find<SpriteRenderer>())
        {
            Console.WriteLine($"sprite {r.name} at {r.transform.position}: {r.sprite?.name ?? "none"}, order {r.sortingOrder} {r.color}");
        }
        foreach (var t in Player.Find<Text>()) Console.WriteLine($"text {t.name}: {t.text?.Replace("\n", " / ")} {t.color}");
        foreach (var i in Player.Find<Image>()) Console.WriteLine($"image {i.name}: {i.sprite?.name ?? "none"} {i.color}");
        // Prints one line per entry of RuntimeManager.Instances: its path, then each parameter
        // with two decimals.
        foreach (var e in RuntimeManager.Instances)
        {
            Console.WriteLine($"music {e.path}: " + string.Join(", ", e.parameters.Select(p => $"{p.Key} {p.Value:F2}")));
        }
    }
}

/// <summary>The two scenes that the code names, built as their scene files would hold them.</summary>
public static class Scenes
{
    /// <summary>
    /// Layer 2 is the layer that Player.MouseMessages leaves out of its hit test. Musicians' bodies
    /// go on layer 8.
    /// </summary>
    public const int IgnoreRaycastLayer = 2, MusicianLayer = 8;

    public static void Register()
    {
        Player.AddScene("Home", Home);
        Player.AddScene("Stage", Stage);
    }

    /// <summary>
    /// Nothing awakes while a scene builds; afterwards Load awakens the components in creation
    /// order, after sorting by execution order. So on each object, the component added first awakes
    /// first.
    /// </summary>
    private static void Home()
    {
        MainCamera();
        var transition = Make("SceneTransition");
        transition.AddComponent<Image>();
        transition.AddComponent<SceneTransitionFadeFX>();
        transition.AddComponent<SceneTransition>();
        var menu = Make("Menu");
        menu.AddComponent<MenuKeyboardInput>().Set("nextOptionKey", KeyCode.DownArrow).Set("prevOptionKey", KeyCode.UpArrow)
            .Set("submitOptionKey", KeyCode.Return);
        menu.AddComponent<Menu>();
        Option(menu, "Play", 1).AddComponent<MenuLoadSceneAction>().Set("sceneName", "Stage");
        Option(menu, "Quit", -1).AddComponent<MenuQuitAction>();
    }

    /// <summary>
    /// The three state components sit on the Stage object beside Stage. The spots and the info
    /// panel are created before MusicianManager and Stage get their references to them.
    /// </summary>
    private static void Stage()
    {
        MainCamera();
        var transition = Make("SceneTransition");
        transition.AddComponent<SceneTransitionNoFX>();
        transition.AddComponent<SceneTransition>();

        var stage = Make("Stage").AddComponent<Stage>();
        stage.gameObject.AddComponent<StageDaysState>();
        stage.gameObject.AddComponent<StagePreparingState>();
        stage.gameObject.AddComponent<StageConcertState>();
        stage.Set("musicEvent", "event:/Concert");
        stage.dayNumber = Add<Text>("Day");
        stage.Data.title = Add<Text>("Title");
        stage.Data.subtitle = Add<Text>("Subtitle");
        // At 60 frames a second, a day lasts 3 frames, and a result lasts 2 seconds, which is 120
        // frames.
        stage.Data.dayDuration = 0.05f;
        stage.Data.musicianWaitingPosition = new Vector2(0, -5);
        stage.Data.resultDuration = 2;

        // Front row at y -2, back row at y 1; a spot's neighbours are beside it and diagonally across.
        var spots = new[] { Spot(stage, -4, -2, Order.Row1), Spot(stage, 0, -2, Order.Row1), Spot(stage, 4, -2, Order.Row1),
            Spot(stage, -2, 1, Order.Row2), Spot(stage, 2, 1, Order.Row2) };
        // close[i] holds the indexes in spots of spot i's neighbours, and every pair appears both
        // ways. Spot 1, the front middle at (0, -2), touches the two other front spots and both
        // back spots.
        int[][] close = { new[] { 1, 3 }, new[] { 0, 2, 3, 4 }, new[] { 1, 4 }, new[] { 0, 1, 4 }, new[] { 1, 2, 3 } };
        // This must run after all five spots exist, because each list points at other spots. The
        // band has four musicians for these five spots.
        for (int i = 0; i < spots.Length; i++) spots[i].closeStagePositions = close[i].Select(j => spots[j]).ToArray();

        var manager = Add<MusicianManager>("MusicianManager");
        manager.stage = stage;
        manager.Set("musicianOutPosition", new Vector2(-20, -20));
        manager.allMusicians = new List<Musician> { Band("Vera", Instrument.Violin), Band("Pia", Instrument.Piano),
            Band("Duke", Instrument.Drums), Band("Clara", Instrument.Clarinet) };
        var info = Make("MusicianInfo");
        // Set returns its target, so the three private fields can be chained onto the new
        // MusicianInfo.
        manager.musicianInfo = info.AddComponent<MusicianInfo>().Set("nickname", Add<Text>("Nickname", info))
            .Set("photo", Add<Image>("Photo", info)).Set("rules", Add<Text>("Rules", info));
        // The panel is turned off while the scene builds, so its MusicianInfo does not awake or
        // run Update until Show activates it.
        info.SetActive(false);
        stage.musicianManager = manager;

        var people = Add<People>("People", null, 0, -4);
        people.gameObject.AddComponent<SpriteRenderer>().sprite = Art("people");
        stage.people = new[] { people };

        stage.ruleSet = new[]
        {
            Concert("First concert", "The violin and the piano are friends.\nThe drummer is shy.",
                Wants(Instrument.Violin, Rule.Behaviour.Love, Rule.Target.Instrument, Instrument.Piano, "Vera: I play beside the piano."),
                Wants(Instrument.Drums, Rule.Behaviour.Love, Rule.Target.Order, Order.Row2, "Duke: I play in the back row.")),
            Concert("Last concert", "The clarinet can't stand percussion.",
                Wants(Instrument.Clarinet, Rule.Behaviour.Hate, Rule.Target.Family, Family.Percussion, "Clara: keep percussion away from me."),
                Wants(Instrument.Piano, Rule.Behaviour.Love, Rule.Target.Order, Order.Row1, "Pia: I play in the front row.")),
        };

        // Under Unity's rules these calls keep a feet sensor's contacts with a musician's body and
        // with another sensor out of collisions.
        Physics2D.IgnoreLayerCollision(IgnoreRaycastLayer, MusicianLayer);
        Physics2D.IgnoreLayerCollision(IgnoreRaycastLayer, IgnoreRaycastLayer);
    }

    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // The parent is set before the local position, because the parent setter keeps the world
        // position. Positions are therefore always relative to the parent.
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component =>
        Make(name, parent, x, y).AddComponent<T>();

    /// <summary>
    /// A sprite here carries only its name, which Show prints.
    /// </summary>
    private static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Camera.main finds the camera by the MainCamera tag, so the tag is needed.
    /// </summary>
    private static void MainCamera() => Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";

    private static GameObject Option(GameObject menu, string text, float y)
    {
        var option = Make(text, menu, 0, y);
        option.AddComponent<Text>().text = text;
        option.AddComponent<MenuTextOption>();
        return option;
    }

    private static StagePosition Spot(Stage stage, float x, float y, Order order)
    {
        // Each spot is a child of the Stage object at the origin, so its local x and y are also
        // its world position.
        var spot = Add<StagePosition>($"Spot {x} {y}", stage.gameObject, x, y);
        spot.musicianOrder = order;
        spot.gameObject.AddComponent<SpriteRenderer>().sprite = Art("spot");
        spot.gameObject.AddComponent<CircleCollider2D>();
        return spot;
    }

    /// <summary>A musician, hidden until spawned: the mouse's collider on its own layer, its sprite, and a position sensor at its feet.</summary>
    private static Musician Band(string nickname, Instrument instrument)
    {
        var root = Make(nickname);
        root.layer = MusicianLayer;
        root.AddComponent<CircleCollider2D>().radius = 0.8f;
        Add<SpriteRenderer>("Sprite", root);
        // The feet sit 1 below the root and move with it, since a child's world position adds the
        // parent's.
        var feet = Make("Feet", root, 0, -1);
        feet.tag = "PositionSensor";
        // Layer 2 keeps the feet out of the mouse hit test. A click then lands on the root's 0.8
        // collider and its Musician, not on the 0.3 sensor.
        feet.layer = IgnoreRaycastLayer;
        feet.AddComponent<CircleCollider2D>().radius = 0.3f;
        feet.AddComponent<MusicianStagePositionSensor>();
        var musician = root.AddComponent<Musician>();
        musician.Data.nickname = nickname;
        musician.Data.instrument = instrument;
        foreach (var look in new[] { "idle", "playing", "angry", "dragged", "photo" })
        {
            // "data." reaches into the object held by the musician's data field. Each look gets a
            // sprite named like "Vera idle".
            musician.Set("data." + look, Art($"{nickname} {look}"));
        }
        // The musician is inactive from the start of the build, so Load does not awaken it. Its
        // Awake waits until it is first activated.
        root.SetActive(false);
        return musician;
    }

    private static RuleSet Concert(string title, string subtitle, params Rule[] rules)
    {
        var ruleSet = ScriptableObject.CreateInstance<RuleSet>();
        ruleSet.title = new[] { title };
        // Each newline makes a separate subtitle line, and StagePreparingState joins them back
        // with "\n".
        ruleSet.subtitle = subtitle.Split('\n');
        ruleSet.rules = rules;
        return ruleSet;
    }

    private static Rule Wants(Instrument instrument, Rule.Behaviour behaviour, Rule.Target target, object value, string text)
    {
        var rule = ScriptableObject.CreateInstance<Rule>();
        rule.instrument = instrument;
        rule.behaviour = behaviour;
        rule.target = target;
        rule.text = new[] { text };
        // The value goes into the field named after the target, for example targetOrder for
        // Rule.Target.Order. Set stores the value as it is when its type fits the field; otherwise
        // it parses an enum of the field's type from the value's name.
        return rule.Set("target" + target, value);
    }
}
