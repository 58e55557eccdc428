/*
 * Drives the game from text commands. Main loads preferences from prefs.txt as key=value lines,
 * opens the main scene, passes each console line to Run until input ends or a line is quit, then
 * writes the preferences back. Open registers Build as the scene builder and loads it through
 * Engine, which clears every object before calling Build, so each Open rebuilds the scene from
 * nothing. Build first creates inactive templates that scripts clone, then the live player,
 * managers and UI, and wires their fields together. Run turns commands into input state, frame
 * steps, clicks, slider changes and focus or pause messages, and Look prints the active hierarchy.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Created once for the process and never rebuilt by Open, so levels set through the volume
    /// slider stay in it across scene loads; the look command prints its name and value pairs.
    /// </summary>
    static readonly AudioMixer mixer = new AudioMixer();
    /// <summary>
    /// Twelve sprites named Bird1 to Bird12, handed to LogicHandler as player_sprites, so index 0
    /// holds Bird1 and index 2 holds Bird3.
    /// </summary>
    static readonly Sprite[] birds = Enumerable.Range(1, 12).Select(i => new Sprite { name = "Bird" + i }).ToArray();

    public static void Main()
    {
        // Preferences are read before Open so the scene's scripts find them when they wake and
        // start; each line splits at '=' into a key and a float value.
        if (File.Exists("prefs.txt"))
            foreach (var pair in File.ReadAllLines("prefs.txt").Select(l => l.Split('='))) PlayerPrefs.values[pair[0]] = float.Parse(pair[1]);
        Open();
        // Stops when input ends, where ReadLine returns null, or at a line that is exactly quit;
        // either way the preferences are saved afterwards.
        for (string line; (line = Console.ReadLine()) != null && line != "quit";) Run(line);
        File.WriteAllLines("prefs.txt", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value));
    }

    public static void Open()
    {
        // Engine.Load looks the scene up by this name, clears all objects and coroutines, and then
        // calls Build.
        Engine.scenes["Scenes/Main"] = Build;
        Engine.Load("Scenes/Main");
    }

    public static void Run(string line)
    {
        var a = line.Split(' ');
        switch (a[0])
        {
            case "press":
                // Press only sets input state: scripts see it during the next Step, and Step
                // clears buttonDown and buttonUp at its end, so a press counts only when wait or
                // click follows. With the camera at 0, screen y 800 maps to world y (800 - 480) /
                // 96, about 3.33.
                Input.mousePosition = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0);
                Input.buttonDown = true;
                break;
            case "release":
                Input.buttonUp = true;
                break;
            case "wait":
                for (int i = 0; i < int.Parse(a[1]); i++) Engine.Step();
                break;
            case "click":
                // Find skips inactive objects, so a button inside a hidden panel is reported as
                // not shown.
                var button = Find<Button>(a[1]);
                if (button == null) Console.WriteLine("No button " + a[1] + " is shown.");
                else
                {
                    // The handler runs at once, and one frame is then stepped so a scene load it
                    // queued, or state it left for Update, takes effect.
                    button.onClick();
                    Engine.Step();
                }
                break;
            case "volume":
                // The slider's setter calls onValueChanged only when the new value differs from
                // the current one.
                Find<Slider>("Volume").value = float.Parse(a[1]);
                break;
            case "focus":
                // Only scripts that have started and are active and enabled receive the message,
                // with true for on and false for any other word.
                Engine.Send("OnApplicationFocus", a[1] == "on");
                break;
            case "pause":
                Engine.Send("OnApplicationPause", a[1] == "on");
                break;
            case "look":
                foreach (var o in Engine.objects.Where(o => o.transform.parent == null)) Look(o.transform, "");
                Console.WriteLine("timeScale=" + Time.timeScale + " mixer: " + mixer);
                break;
            default:
                Console.WriteLine("Commands: press X Y, release, wait N, click NAME, volume V, focus on|off, pause on|off, look, quit");
                break;
        }
    }

    /// <summary>
    /// Takes the first active object with the name; if that object has no T the result is null,
    /// even when a later object of the same name has one.
    /// </summary>
    public static T Find<T>(string name) => Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault();

    static void Look(Transform t, string indent)
    {
        // An inactive object hides its whole subtree, since its children are never visited.
        if (!t.gameObject.activeInHierarchy) return;
        // Skip(1) drops the Transform, which the GameObject constructor always adds first; only
        // components whose type lives in the same assembly as Component are described.
        var parts = t.gameObject.components.Skip(1).Where(c => c.GetType().Assembly == typeof(Component).Assembly).Select(Describe);
        Console.WriteLine(indent + t.gameObject.name + " " + t.position + string.Concat(parts));
        foreach (var child in t.children) Look(child, indent + "  ");
    }

    static string Describe(Component c)
    {
        var type = c.GetType();
        // Public instance fields include inherited ones such as enabled, while DeclaredOnly limits
        // properties to those the type itself declares, which leaves out gameObject and transform.
        var fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, get: (Func<object, object>)f.GetValue));
        var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(p => (p.Name, get: (Func<object, object>)p.GetValue));
        // A fresh instance gives each member's default, and only members whose shown value differs
        // from it are printed; the Score text, for example, prints " | Text text=0".
        var blank = Activator.CreateInstance(type);
        var set = fields.Concat(properties).Select(m => (m.Name, value: Show(m.get(c)), first: Show(m.get(blank)))).Where(m => m.value != m.first);
        return " | " + type.Name + string.Concat(set.Select(m => " " + m.Name + "=" + m.value));
    }

    /// <summary>
    /// Delegates show as null on both sides and so never print; floats keep at most two decimals
    /// (0.8313726 gives 0.83); collections other than strings join their items with spaces.
    /// </summary>
    static string Show(object value) => value is Delegate ? null : value is float f ? f.ToString("0.##") : value is IEnumerable e && value is not string ? string.Join(" ", e.Cast<object>()) : value?.ToString();

    static GameObject Make(string name, Transform parent = null, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(0, y, 0);
        return o;
    }

    static T Add<T>(string name, Transform parent = null, float y = 0) where T : Component => Make(name, parent, y).AddComponent<T>();

    static void Circle(GameObject o, float radius, bool trigger)
    {
        // Two circles touch when their centres are closer than the sum of their radii, at least
        // one is a trigger and one of the two objects has a Rigidbody2D.
        var circle = o.AddComponent<Collider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
    }

    static Button Click(string name, Transform parent, Action click, float y = 0)
    {
        var button = Add<Button>(name, parent, y);
        button.onClick = click;
        return button;
    }

    static PlayerController Bird(float y, GameObject explosion)
    {
        // The player carries the Rigidbody2D, so its solid 0.3 circle meets the trigger circles of
        // branches (0.5) and coins (1.2); a coin is reached once the centres are less than 1.5
        // apart.
        var o = Make("Player", null, y);
        o.tag = "Player";
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<DistanceJoint2D>().distance = 1;
        Circle(o, 0.3f, false);
        var player = o.AddComponent<PlayerController>();
        player.explosion = explosion.transform;
        return player;
    }

    static void Build()
    {
        // Templates that scripts clone: rope with its line, branch, gold holder with its coin,
        // explosion, platform and a player copy at y 0.
        var rope = Add<RopeDestroyer>("Rope").transform;
        var line = Make("Line", rope);
        line.AddComponent<LineRenderer>();
        line.AddComponent<RopeHandler>().finger_position = rope;
        var branch = Add<ObstacleHandler>("Branch").gameObject;
        Circle(branch, 0.5f, true);
        branch.AddComponent<SpriteRenderer>();
        var gold = Make("Gold");
        var coin = Add<GoldController>("Coin", gold.transform).gameObject;
        Circle(coin, 1.2f, true);
        var explosion = Add<Renderer>("Explosion").gameObject;
        explosion.AddComponent<FeatherTint>();
        var platform = Add<SpriteRenderer>("Platform").transform;
        var prefab = Bird(0, explosion).transform;
        // They are switched off inside Build, before Load wakes the active roots, so they never
        // get Awake, OnEnable or Start and stay out of Find, Look and physics.
        foreach (var o in new[] { rope.gameObject, branch, gold, explosion, platform.gameObject, prefab.gameObject }) o.SetActive(false);

        // Camera.main returns the first object with a Camera, which is this one; screen points map
        // to world points relative to its position.
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
        var player = Bird(-3, explosion);
        var ropes = Add<RopesManager>("Ropes");
        ropes.prefab = rope;
        ropes.player = player.gameObject;
        player.rope = ropes.transform;
        var logic = Add<LogicHandler>("Logic");
        logic.audio = logic.gameObject.AddComponent<AudioSource>();
        var obstacles = Add<ObstacleManager>("Obstacles");
        var golds = Add<GoldHandler>("GoldHandler");
        golds.audio = golds.gameObject.AddComponent<AudioSource>();
        var ads = Add<AdHandler>("AdHandler");
        player.adHandler = ads;
        var ui = Add<UIManager>("UI");
        var score = Add<Text>("Score", ui.transform, 4);
        score.text = "0";
        score.gameObject.AddComponent<Animator>();
        var goldText = Add<Text>("GoldText", ui.transform, 4);

        var death = Add<DeathPanelController>("DeathPanel", ui.transform);
        ui.panel = death.gameObject.AddComponent<Image>();
        ui.best = Add<Text>("Best", death.transform, 1);
        death.ad_button = Click("Revive", death.transform, ads.showRewardedAd);
        death.retry = Click("Retry", death.transform, logic.restart, -1);

        ui.DownButtonPanel = Add<Image>("DownButtonPanel", ui.transform, -4);
        Click("Shop", ui.DownButtonPanel.transform, () => logic.setOnShop(true));
        Click("Settings", ui.DownButtonPanel.transform, ui.displaySettingsPanel);
        ui.pausedPanel = Add<Image>("PausedPanel", ui.transform);
        Click("Resume", ui.pausedPanel.transform, logic.unPause);
        ui.settingsPanel = Add<Animator>("SettingsPanel", ui.transform).gameObject;
        Click("CloseSettings", ui.settingsPanel.transform, ui.shutSettingsPanel);
        var slider = Add<Slider>("Volume", ui.settingsPanel.transform);
        var volume = slider.gameObject.AddComponent<MasterVolumeController>();
        volume.audio = mixer;
        // The volume command reaches the controller through this delegate, by way of the
        // Slider.value setter.
        slider.onValueChanged = volume.setMusicLvl;
        ui.newBirdBanner = Add<Animator>("NewBirdBanner", ui.transform).gameObject;
        ui.newBirdImage = Add<Image>("NewBirdImage", ui.newBirdBanner.transform);

        var shop = Add<BirdButtonHandler>("ShopPanel", ui.transform);
        shop.gameObject.AddComponent<Animator>();
        shop.handler = logic;
        // Each lambda captures its own n, so button Bird1 calls setBird(1) and Bird12 calls
        // setBird(12); the numbers start at 1, not 0.
        shop.buttons = Enumerable.Range(1, 12).Select(n => Click("Bird" + n, shop.transform, () => logic.setBird(n))).ToArray();
        foreach (var b in shop.buttons)
        {
            b.gameObject.AddComponent<Image>();
            b.gameObject.AddComponent<Animator>();
            b.gameObject.AddComponent<BirdButtonAnimatorController>();
        }
        var buy = Click("Buy", shop.transform, golds.BuyBird, -2);
        Click("Back", shop.transform, () => logic.setOnShop(false), -3);

        // Fields are wired only after every object exists; Load wakes and starts the scripts after
        // Build returns, so Awake and Start already see these references.
        logic.player = player.gameObject;
        logic.score = score;
        logic.ui = ui;
        logic.shopPanel = shop.gameObject;
        logic.b_b_handler = shop;
        logic.player_sprites = birds;
        logic.player_prefab = prefab;
        logic.ropeHandler = ropes.transform;
        obstacles.prefab = branch.transform;
        obstacles.player = player;
        obstacles.gold = gold.transform;
        obstacles.gold_handler = golds;
        golds.display = goldText;
        golds.shop_display = Add<Text>("ShopGold", shop.transform, 3);
        golds.shop_button_text = Add<Text>("Price", buy.transform);
        golds.handler = logic;
        ads.player_prefab = prefab;
        ads.ropeHandler = ropes.transform;
        ads.death_platform = platform;
        ads.ui = ui;
        ads.handler = logic;
        ads.obshandler = obstacles;
    }
}
