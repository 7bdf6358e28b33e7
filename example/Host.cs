// The start: does Unity's part and no more. It loads the level named on the command line, builds the game
// scene from the real classes as the inspector would, then reads one host event a line from standard
// input and prints one line of state after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Null whenever the active scene is not "Game"; State then prints only the common part.
    /// </summary>
    public static GameControll Game;
    /// <summary>
    /// Rebuilt only when the game scene loads; after another load they point at objects the engine
    /// has already dropped.
    /// </summary>
    public static GameObject Player, Mate, Animal, Prey, Terrain;

    static Host()
    {
        // The static constructor runs before any use of Host, so Build is attached before the
        // first Load and also runs on loads the game starts itself, such as a restart.
        SceneManager.sceneLoaded += Build;
    }

    public static void Main(string[] args)
    {
        // A name that levels.csv lacks makes the lookup return null, so this throws outside the
        // loop and ends the run.
        Load(args.Length > 0 ? args[0] : "Level 1");
        string line;
        // Each event's state line follows any lines the game printed while handling it.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Do(line));
            }
            catch (Exception e)
            {
                // A failing event, such as one with a missing word, is reported and the loop goes
                // on to the next line.
                Console.WriteLine("cannot " + line + ": " + e.Message);
            }
        }
    }

    public static void Load(string levelName)
    {
        // MadLevel sets the current level name and its arguments first, and Build runs inside this
        // call, so Game is ready when it returns.
        MadLevel.LoadLevelByName(levelName);
    }

    // The levels share one game scene; the other scenes (menus, level select) have nothing to run here.
    static void Build(Scene scene, LoadSceneMode mode)
    {
        Game = null;
        if (scene.name != "Game")
        {
            return;
        }
        Player = new GameObject("Camel") { tag = "Player" };
        Player.AddComponent<Collider>();
        Player.AddComponent<Animation>();
        Player.AddComponent<SkinnedMeshRenderer>();
        Player.AddComponent<StatusC>();
        Player.AddComponent<CharacterMotorC>();
        Player.AddComponent<AttackTriggerC>();
        Player.AddComponent<PlayerAnimationC>();
        Player.AddComponent<PlayerInputControllerC>();

        Mate = new GameObject("Mate");
        // The tests measure distances from here: the camel at (800, 0, 25) is 15 away, and at
        // (800, 0, 30.1) it is 9.9 away.
        Mate.transform.position = new Vector3(800, 0, 40);
        Mate.AddComponent<Animation>();
        Mate.AddComponent<MateFind>().Camel = Player.transform;

        Animal = new GameObject("Cow");
        Animal.AddComponent<Rigidbody>().isKinematic = true;
        Animal.AddComponent<AudioSource>();
        RigidActive drag = Animal.AddComponent<RigidActive>();
        drag.Point_1 = new GameObject("Point_1").transform;
        drag.Point_1.position = new Vector3(0, 1, 2);
        drag.Particle_Generate = new GameObject("Particle");
        drag.Sound_Play = new AudioClip();
        drag.Score = 10;

        Prey = new GameObject("Prey");
        Prey.transform.parent = Player.transform;
        Prey.AddComponent<Rigidbody>().isKinematic = true;
        Prey.AddComponent<deathdrag>().Camel = Player;

        Terrain = new GameObject("Terrain") { tag = "Terrain" };

        GameObject controller = new GameObject("GameControll");
        controller.AddComponent<AudioSource>().clip = new AudioClip();
        Game = controller.AddComponent<GameControll>();
        // Each public Text or Canvas field of GameControll gets its own object named after the
        // field, so no label or window is left null and State can name a shown window.
        foreach (FieldInfo field in typeof(GameControll).GetFields())
        {
            if (field.FieldType == typeof(Text))
            {
                field.SetValue(Game, new GameObject(field.Name).AddComponent<Text>());
            }
            if (field.FieldType == typeof(Canvas))
            {
                field.SetValue(Game, new GameObject(field.Name).AddComponent<Canvas>());
            }
        }
        Game.Camel = Player;
        Game.Player_On = Player;
        Game.CamelMale = Player.transform;
        Game.MateToFind = Mate.transform;
        // Index 0 and 1 are the skins the set-up test expects on the player's renderer for
        // inappurchase.count 0 and 1.
        Game.Camelmaterial = new[] { new Material { name = "Default skin" }, new Material { name = "Bought skin" } };
        Game.sound_touch = new AudioClip();
        Game.AnimalInfo = Objects("AnimalInfo", 17);
        Game.LevelToOpen = Objects("LevelToOpen", 10);
        Game.LeveltextStatment = Objects("LeveltextStatment", 10);
        Game.Player_Position = Objects("Player_Position", 10);
        for (int k = 0; k < 10; k++)
        {
            // Start k lies at x = 100k + 100, so Level 3 (k = 2) puts the player at (300, 0, 0);
            // distinct points show which one was used.
            Game.Player_Position[k].transform.position = new Vector3(100 * k + 100, 0, 0);
        }
        Game.MainCamera = new GameObject("MainCamera");
        Game.miniMap = new GameObject("miniMap");
        Game.Cfpp = new GameObject("Cfpp");
        Game.healthScriptP = new GameObject("HealthBar");
        Game.healthScriptP.AddComponent<HealthBarC>();
        Game.PanelPause = Panel("PanelPause");
        // Half a second is 30 frames at 60 frames a second; the pause test expects time to freeze
        // between 26 and 36 frames after Escape.
        Game.PanelPause.AddComponent<Animation>().clip = new AnimationClip { length = 0.5f };
        Game.PanelSuccess = Panel("PanelSuccess");
        Game.PanelFail = Panel("PanelFail");
        Game.QuestCanvas = Panel("QuestCanvas");
    }

    static GameObject[] Objects(string name, int count)
    {
        return Enumerable.Range(0, count).Select(k => new GameObject(name + k)).ToArray();
    }

    static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.AddComponent<Animator>();
        return panel;
    }

    // One host event: frames N, click NAME, key NAME, button NAME, axis NAME VALUE, set FIELD VALUE,
    // move X Y Z, touch, land.
    public static string Do(string line)
    {
        // A doubled space yields an empty word, so that event fails to parse.
        string[] word = line.Split(' ');
        switch (word[0])
        {
            case "frames":
                for (int n = int.Parse(word[1]); n > 0; n--)
                {
                    Engine.Step();
                }
                break;
            case "click":
                // Only public methods without parameters can be clicked, and the call runs at
                // once, between frames.
                typeof(GameControll).GetMethod(word[1]).Invoke(Game, null);
                break;
            case "key":
                // The key stays pressed until Engine.Step clears it at the end of the next frame.
                Input.pressedKeys.Add(Enum.Parse<KeyCode>(word[1]));
                break;
            case "button":
                Input.pressedButtons.Add(word[1]);
                break;
            case "axis":
                // Unlike keys, an axis keeps its value until it is set again.
                Input.axes[word[1]] = Number(word[2]);
                break;
            case "set":
                FieldInfo field = typeof(GameControll).GetField(word[1]);
                // The text is converted to the field's own type with invariant culture; a value
                // that cannot be converted throws.
                field.SetValue(Game, Convert.ChangeType(word[2], field.FieldType, CultureInfo.InvariantCulture));
                break;
            case "move":
                Player.transform.position = new Vector3(Number(word[1]), Number(word[2]), Number(word[3]));
                break;
            case "touch":
                // The animal's behaviours receive OnTriggerEnter with the player's collider.
                Animal.SendMessage("OnTriggerEnter", Player.GetComponent<Collider>());
                break;
            case "land":
                Prey.SendMessage("OnCollisionEnter", new Collision(Terrain));
                break;
            default:
                return "unknown command: " + line;
        }
        return State();
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public static string State()
    {
        // This part needs no game scene: the scene name, every interstitial placement asked for so
        // far, the last URL opened and whether the current level is completed.
        string common = FormattableString.Invariant($"scene={SceneManager.GetActiveScene().name} ads=[{string.Join(",", ConsoliAds.Instance.interstitials)}] url={Application.openedURL} completed={MadLevelProfile.IsCompleted(MadLevel.currentLevelName)}");
        if (Game == null)
        {
            return common;
        }
        // Enabled windows among start, success, fail and pause, by object name, which Build made
        // the field name, then Cfpp if it is active.
        string shown = string.Join(",", new[] { Game.StartCanvas, Game.SuccessWind, Game.FailWind, Game.PauseWind }.Where(c => c.enabled).Select(c => c.gameObject.name).Concat(Game.Cfpp.activeSelf ? new[] { "Cfpp" } : new string[0]));
        Rigidbody prey = Prey.GetComponent<Rigidbody>();
        return FormattableString.Invariant($"time={Game.Timetxt.text} score={Game.LevelScore.text} shown=[{shown}] pause={Game.PanelPause.GetComponent<Animator>().state} success={Game.PanelSuccess.GetComponent<Animator>().state} fail={Game.PanelFail.GetComponent<Animator>().state} quest={Game.QuestCanvas.GetComponent<Animator>().state} timeScale={Time.timeScale} mana={Player.GetComponent<StatusC>().mana} speed={Player.GetComponent<CharacterMotorC>().movement.maxForwardSpeed} player={Playing(Player)} at {Player.transform.position} mate={Playing(Mate)} at {Mate.transform.position} animal={Animal.GetComponent<Rigidbody>().velocity} prey kinematic={prey.isKinematic} held={Prey.transform.parent != null} ") + common;
    }

    static string Playing(GameObject actor)
    {
        // The first of these three clips that is playing, or "-" when none is.
        return new[] { "Attack Head", "Fight Idle", "Rest Lying" }.FirstOrDefault(actor.GetComponent<Animation>().IsPlaying) ?? "-";
    }
}
