// Does the engine's part: builds the scenes in code, runs the frames, turns commands into input
// and shows the screen as a line of text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.FormattableString;

public static class Host
{
    public const float Frame = 0.01f;

    // Each button of the loaded scene with the method that its scene binds to a click.
    private static readonly Dictionary<ButtonManager, Action> buttons = new Dictionary<ButtonManager, Action>();
    private static bool quit;

    private static GameManager gameManager;
    private static TextMeshProUGUI label;
    private static Image page;
    private static AudioSource[] sources;
    private static GameObject lights, red, stains, message, torch, panel, end;
    private static CanvasGroup[] fades;
    private static Transform player, view;

    /// <summary>
    /// Maps the button names the scripts read to keys (Input.GetButton throws for a name with no
    /// key here), then adds one scene loader per build in the order Menu, Game, GameOver, Win.
    /// Screen treats build index 1, the second loader added, as the game scene.
    /// </summary>
    static Host()
    {
        Input.buttons["Interact"] = KeyCode.E;
        Input.buttons["Torch"] = KeyCode.C;
        Input.buttons["Run"] = KeyCode.LeftShift;
        foreach (Action build in new Action[] { Menu, Game, GameOver, Win })
        {
            // Each loader first empties buttons, so the dictionary holds only the loaded scene's
            // buttons. The foreach variable is captured fresh on each pass, so each lambda keeps
            // its own build method.
            SceneManager.scenesInBuild.Add(() => { buttons.Clear(); build(); });
        }
        // The flag makes Frames stop at its next check, and Run then answers "quit", which ends
        // Program's read loop.
        Application.quitting += () => quit = true;
    }

    // The program's start: the menu scene loads.
    public static void Start()
    {
        quit = false;
        // Time keeps timeScale across scene loads, so it is reset here.
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
        // One frame runs so that the menu's behaviours get their Start call before the first
        // command.
        Frames(1);
    }

    // Runs one command and returns the screen after it.
    public static string Run(string command)
    {
        // Empty words are dropped, so "walk  1 0 50" with a doubled space still gives four words.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault();
        // Each word after the verb is parsed as an invariant-culture float. A word that is not a
        // number becomes NaN, which every branch below rejects, so "wait x" is an unknown command.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        // A button is found only if the command has exactly two words and the named button is
        // active in the hierarchy. The Resume button under the hidden pause panel is therefore not
        // found until the panel shows.
        ButtonManager button = buttons.Keys.FirstOrDefault(b => words.Length == 2 && b.gameObject.name == words[1] && b.gameObject.activeInHierarchy);
        // The key name matches ignoring case, so "key escape" gives KeyCode.Escape. The key counts
        // as down for one frame only, because RunFrame clears keysDown at the frame's end.
        if (verb == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key))
        {
            Input.keysDown.Add(key);
            Frames(1);
        }
        else if (verb == "mouse" && numbers.Length == 2 && !numbers.Any(float.IsNaN))
        {
            // The two numbers feed the Mouse X and Mouse Y axes for a single frame, with no
            // walking.
            Frames(1, 0, 0, numbers[0], numbers[1]);
        }
        else if ((verb == "walk" || verb == "run") && numbers.Length == 3 && !numbers.Any(float.IsNaN))
        {
            if (verb == "run")
            {
                // LeftShift is the key the static constructor gave the Run button. It is held for
                // every frame of the move, and the Clear below releases it.
                Input.keysHeld.Add(KeyCode.LeftShift);
            }
            // walk h v n runs n frames with Horizontal at h and Vertical at v. The count is
            // truncated, so 2.9 gives 2 frames, and a negative count gives none.
            Frames((int)numbers[2], numbers[0], numbers[1]);
            Input.keysHeld.Clear();
        }
        else if (verb == "wait" && numbers.Length == 1 && !float.IsNaN(numbers[0]))
        {
            // Seconds become frames of Frame unscaled seconds each, so wait 0.5 runs
            // Math.Round(0.5 / 0.01) = 50 frames even while timeScale is 0.
            Frames((int)Math.Round(numbers[0] / Frame));
        }
        else if (button != null && (verb == "click" || verb == "hover" || verb == "leave"))
        {
            (verb == "click" ? buttons[button] : verb == "hover" ? button.OnMouseEnterCustom : button.OnMouseExitCustom)();
            // click calls the method bound when the scene was built, and hover or leave call the
            // button's own enter or exit handler. One frame then runs so that Updates and
            // coroutines react.
            Frames(1);
        }
        else
        {
            // No frame runs, so nothing in the scene changes.
            return "unknown command: " + command;
        }
        // quit is read after the frames, so clicking Quit answers "quit" instead of a screen.
        return quit ? "quit" : Screen();
    }

    /// <summary>
    /// Outside the game scene, the screen is the build index followed by each button's text colour,
    /// for example "scene=0 Play=(r,g,b) Quit=(r,g,b)". The win scene adds no buttons, so it shows
    /// just "scene=3". Inside the game scene, the screen is a line of key=value fields read from
    /// the objects that Game kept.
    /// </summary>
    public static string Screen()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        if (scene != 1)
        {
            return "scene=" + scene + string.Concat(buttons.Keys.Select(b => " " + b.gameObject.name + "=" + Rgb(b.GetComponentInChildren<TextMeshProUGUI>().color)));
        }
        // steps and done run in parallel: steps[i] is printed when done[i] is true, so their
        // orders must match.
        string[] steps = { "records", "torch", "page", "message", "painting", "key", "door" };
        bool[] done = { gameManager.MedicalRecordsRead, gameManager.HasTorch, gameManager.PageRead, gameManager.MessageOnTheWallRead, gameManager.PaintingInspected, gameManager.HasExitKey, gameManager.DoorIsOpen };
        string playing = string.Join(",", sources.Where(s => s.isPlaying).Select(s => s.clip.name));
        // When no FadeOut component is found, the first fade field reads "gone" instead of that
        // group's alpha.
        FadeOut overlay = UnityEngine.Object.FindObjectOfType<FadeOut>();
        // look is the player's world forward and gives yaw. For example, a forward of (1,0,0)
        // gives atan2(1,0) = 90, and -90 wraps to 270 through the +360 and %360. tilt is the
        // camera's forward relative to the player and gives pitch as asin of minus y, so a tilt y
        // of -0.5 reads pitch 30.
        Vector3 look = player.rotation * Vector3.forward;
        Vector3 tilt = view.localRotation * Vector3.forward;
        // Invariant keeps a dot as the decimal sign. The label and page read "-" while their
        // objects are inactive. The fade field lists alphas in the order FadeOut, FadeInBlack,
        // FadeInRed.
        return Invariant($"scene=1 label={(label.gameObject.activeSelf ? "\"" + label.text + "\"" : "-")} page={(page.gameObject.activeSelf ? page.sprite.name : "-")}")
            + Invariant($" audio={(playing == "" ? "-" : playing)} lights={On(lights.activeSelf && lights.GetComponentsInChildren<Light>().All(l => l.enabled))}")
            + Invariant($" red={On(red.activeSelf)} stains={On(stains.activeSelf)} message={On(message.activeSelf)} torch={On(torch.activeSelf)} panel={On(panel.activeSelf)} end={On(end.activeSelf)}")
            + Invariant($" fade={(overlay == null ? "gone" : Invariant($"{fades[0].alpha:0.00}"))},{fades[1].alpha:0.00},{fades[2].alpha:0.00} time={Time.timeScale} cursor={Cursor.lockState}")
            + Invariant($" steps={(done.Contains(true) ? string.Join(",", steps.Where((s, i) => done[i])) : "-")} pos=({player.position.x:0.00},{player.position.y:0.00},{player.position.z:0.00})")
            + Invariant($" yaw={((int)Math.Round(Math.Atan2(look.x, look.z) * 180 / Math.PI) + 360) % 360} pitch={(int)Math.Round(Math.Asin(-tilt.y) * 180 / Math.PI)}");
    }

    /// <summary>
    /// All four axes are set before every frame, so values from an earlier command never linger and
    /// GetAxis never meets an unset name. The loop stops as soon as quit is set, so frames after a
    /// Quit click are skipped.
    /// </summary>
    private static void Frames(int count, float horizontal = 0, float vertical = 0, float mouseX = 0, float mouseY = 0)
    {
        for (int i = 0; i < count && !quit; i++)
        {
            Input.axes["Horizontal"] = horizontal;
            Input.axes["Vertical"] = vertical;
            Input.axes["Mouse X"] = mouseX;
            Input.axes["Mouse Y"] = mouseY;
            PlayerLoop.RunFrame(Frame);
        }
    }

    private static void Menu()
    {
        Button(null, "Play", b => b.LoadGame);
        Button(null, "Quit", b => b.QuitGame);
    }

    private static void GameOver()
    {
        Button(null, "Retry", b => b.LoadGame);
        Button(null, "Menu", b => b.PressedKeyToMenu);
    }

    /// <summary>
    /// The image's ButtonManager is marked IsWinImage but is not added to buttons, so click, hover
    /// and leave never find it.
    /// </summary>
    private static void Win()
    {
        GameObject image = new GameObject("WinImage");
        image.AddComponent<Image>();
        Set(image.AddComponent<ButtonManager>(), "IsWinImage", true);
    }

    private static void Game()
    {
        GameObject manager = new GameObject("GameManager");
        gameManager = manager.AddComponent<GameManager>();
        UIManager uiManager = manager.AddComponent<UIManager>();
        // sources[0] and sources[1] become audioSource and audioSourceSecond. sources[2] feeds
        // audioSourceBattitoAfterPainting and gets its 60-second clip here.
        sources = new[] { manager.AddComponent<AudioSource>(), manager.AddComponent<AudioSource>(), manager.AddComponent<AudioSource>() };
        sources[2].clip = Clip("battito", 60);
        // Each non-public AudioClip field of GameManager gets a blank clip named after the field
        // without "Clip". For example, gameFinishClip gets "gameFinish", lasting 3 seconds, and
        // every other clip lasts 2.
        foreach (FieldInfo field in typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(gameManager, Clip(field.Name.Replace("Clip", ""), field.Name == "gameFinishClip" ? 3 : 2));
        }

        // The camera is built first, so the look turns before the player's raycast in each frame.
        GameObject eyes = new GameObject("Camera");
        GameObject body = new GameObject("Player");
        player = body.transform;
        view = eyes.transform;
        // The camera is a child of the player, so turning the player carries the view, while
        // Screen reads pitch from the camera's local rotation alone.
        view.parent = player;
        body.AddComponent<CharacterController>();
        body.AddComponent<PlayerMovement>();
        torch = Child(body, "TorchLight");
        torch.AddComponent<Light>();
        torch.SetActive(false);
        eyes.AddComponent<Camera>();
        Set(eyes.AddComponent<MouseLook>(), "mouseSensitivity", 100f, "characterTransform", player);

        // Objects stand 30 degrees apart on the ring. Torch at 30 sits at (0.75, 0, 1.30), Door at
        // 210 at (-0.75, 0, -1.30), and Wall at 270 at (-1.50, 0, 0).
        Ring("MedicalRecords", 0).AddComponent<MedicalRecords>();
        Ring("Torch", 30).AddComponent<Torch>();
        Ring("Switch", 60).AddComponent<Switch>();
        Ring("Page", 90).AddComponent<Page>();
        message = Ring("MessageOnTheWall", 120);
        message.AddComponent<MessageOnTheWall>();
        message.SetActive(false);
        Ring("Painting", 150).AddComponent<Painting>();
        Ring("Key", 180).AddComponent<Key>();
        Ring("Door", 210).AddComponent<Door>();
        Ring("Wall", 270);

        lights = new GameObject("Lights");
        Child(lights, "Light1").AddComponent<Light>();
        Child(lights, "Light2").AddComponent<Light>();
        Set(body.AddComponent<PlayerActions>(), "torch", torch, "lights", lights);
        // The lamps are in the order of the luce fields set below: two on, then two off. lamps[2]
        // also serves as red for the screen.
        GameObject[] lamps = { new GameObject("luce1On"), new GameObject("luce2On"), new GameObject("luce1Off"), new GameObject("luce2Off") };
        red = lamps[2];
        stains = new GameObject("BloodStains");
        label = new GameObject("InteractLabel").AddComponent<TextMeshProUGUI>();
        page = new GameObject("PageToLook").AddComponent<Image>();
        Image background = new GameObject("BackgroundPage").AddComponent<Image>();
        panel = new GameObject("PausePanel");
        Button(panel, "Resume", b => b.Resume);
        Button(panel, "Restart", b => b.LoadGame);
        // The order FadeOut, FadeInBlack, FadeInRed is the order Screen prints. FadeOut starts
        // opaque at 1, and the two fade-ins start clear at 0.
        fades = new[] { Fade<FadeOut>("FadeOut", 1), Fade<FadeIn>("FadeInBlack", 0), Fade<FadeIn>("FadeInRed", 0) };
        end = new GameObject("END");
        // Hiding comes after every object exists. The off lamps, the UI images, the label, the
        // pause panel with its buttons, both fade-ins and END all start inactive.
        foreach (GameObject hidden in new[] { lamps[2], lamps[3], stains, label.gameObject, page.gameObject, background.gameObject, panel, fades[1].gameObject, fades[2].gameObject, end })
        {
            hidden.SetActive(false);
        }

        // The managers' fields are filled before any frame runs, so the scripts' Start calls, made
        // in the first frame, see them set.
        Set(uiManager, "InteractLabel", label, "pageSprite", Sprite("page"), "medicalRecordsSprite", Sprite("medicalRecords"),
            "paintingSprite", Sprite("painting"), "pageToLook", page, "backgroundPage", background);
        Set(gameManager, "uiManager", uiManager, "pausePanel", panel, "audioSource", sources[0], "audioSourceSecond", sources[1],
            "audioSourceBattitoAfterPainting", sources[2], "luce1On", lamps[0], "luce2On", lamps[1], "luce1Off", lamps[2], "luce2Off", lamps[3],
            "lights", lights, "fadeInBlack", fades[1].gameObject, "fadeInRed", fades[2].gameObject, "END", end, "messageOnTheWall", message, "bloodStains", stains);
    }

    // Sets serialized fields by name, as the scene file would: name, value, name, value...
    private static void Set(object target, params object[] fields)
    {
        // Names and values are read in pairs. An odd count throws at the last name, and a name
        // with no non-public instance field on the target's own type makes GetField return null,
        // so SetValue throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // A null parent leaves the object at the root, as with the menu and game-over buttons.
        child.transform.parent = parent?.transform;
        return child;
    }

    // An object on the ring of radius 1.5, turned clockwise from +z.
    private static GameObject Ring(string name, float turn)
    {
        GameObject thing = new GameObject(name);
        // The point (0, 0, 1.5) is turned about y, so a turn of 90 gives (1.5, 0, 0). Each object
        // gets a 0.3-radius sphere that raycasts can hit.
        thing.transform.localPosition = Quaternion.AngleAxis(turn, Vector3.up) * new Vector3(0, 0, 1.5f);
        thing.AddComponent<SphereCollider>().radius = 0.3f;
        return thing;
    }

    private static void Button(GameObject parent, string name, Func<ButtonManager, Action> click)
    {
        GameObject button = Child(parent, name);
        Child(button, "Text").AddComponent<TextMeshProUGUI>();
        ButtonManager manager = button.AddComponent<ButtonManager>();
        // The lambda receives the new ButtonManager and returns one of its methods as a delegate
        // bound to that instance, so Run calls that very button's method.
        buttons[manager] = click(manager);
    }

    private static CanvasGroup Fade<T>(string name, float alpha) where T : MonoBehaviour, new()
    {
        CanvasGroup group = new GameObject(name).AddComponent<CanvasGroup>();
        group.alpha = alpha;
        // The fade script's group field is set to its own CanvasGroup, which Screen also reads
        // through fades.
        Set(group.gameObject.AddComponent<T>(), "group", group);
        return group;
    }

    // Blank art and audio: a sprite is a name, a clip a name and a length.
    private static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    private static AudioClip Clip(string name, int seconds)
    {
        // At 1000 samples per second with seconds × 1000 samples, the clip's length is exactly
        // seconds.
        return AudioClip.Create(name, seconds * 1000, 1, 1000, false);
    }

    private static string On(bool on)
    {
        return on ? "on" : "off";
    }

    private static string Rgb(Color color)
    {
        // The colour prints with three decimals and leaves out alpha.
        return Invariant($"({color.r:0.000},{color.g:0.000},{color.b:0.000})");
    }
}
