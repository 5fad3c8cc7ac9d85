// The engine's part, since engine scenes are not written: builds the six scenes of the build settings
// in code, with the game's own components and their [SerializeField] fields set by name, then plays
// the game from typed lines. Every game rule stays in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Each name is a battle button and, with its first letter in lower case, the stem of the
    /// UIManager fields and the OnClick handler it is wired to: "Gibberish" gives _gibberishButton,
    /// _gibberishP, _gibberishE and OnClickGibberish.
    /// </summary>
    static readonly string[] Jokes = { "Dark", "Smart", "Gibberish", "Dad", "Nsfw" };

    // Per battle level: the enemy's health, attack, defense, experience award and weakness.
    static readonly (int health, int attack, int defense, int experience, string weakness)[] Enemies =
        { (100, 10, 5, 100, "Dad"), (150, 20, 10, 150, "Smart"), (200, 30, 15, 200, "Dark") };

    /// <summary>
    /// Builds and settles scene 0, then plays one typed line at a time.
    /// </summary>
    public static void Main()
    {
        Start();
        // The quitting check runs before ReadLine, so once Quit or Esc has ended the game no
        // further line is read; end of input also stops the loop.
        for (string line; !Application.isQuitting && (line = Console.ReadLine()) != null;)
            Play(line);
    }

    /// <summary>
    /// Reset destroys every object, kept ones too, and clears isQuitting, so the tests can call
    /// this again after a quit.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        // LoadScene calls builder, so builder must be set before the first load.
        SceneManager.builder = Build;
        SceneManager.LoadScene(0);
        RunUntilIdle(null);
    }

    /// <summary>
    /// One typed line: the name of a button in the loaded scene (case aside), or Esc. Then game time
    /// runs until nothing waits, and the buttons that can be clicked are listed.
    /// </summary>
    public static void Play(string line)
    {
        // Trimming lets a line with stray spaces still match a button name.
        line = line.Trim();
        if (line.Equals("Esc", StringComparison.OrdinalIgnoreCase))
        {
            // The key counts only in the first frame, because RunUntilIdle clears it after that
            // frame.
            RunUntilIdle(KeyCode.Escape);
            return;
        }
        // The search covers hidden objects too and takes the first object with this name that has
        // a Button, so objects of the same name without one, such as a text label, are passed
        // over.
        var button = Engine.Objects.Where(o => o.name.Equals(line, StringComparison.OrdinalIgnoreCase))
            .Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        // Unknown names and refused clicks (a locked, hidden or destroyed button) both end up
        // here.
        if (button == null || !button.Click())
            Engine.output.WriteLine($"{line}: no such button can be clicked now");
        // Game time still runs after a failed click, so waiting coroutines go on.
        RunUntilIdle(null);
    }

    /// <summary>
    /// Runs half-second frames while Step reports that a coroutine or an unrun Start is still
    /// waiting. After a quit it prints nothing.
    /// </summary>
    static void RunUntilIdle(KeyCode? pressed)
    {
        while (Engine.Step(0.5f, pressed) && !Application.isQuitting) pressed = null;
        if (Application.isQuitting) return;
        // The property pattern also fails on null, so objects without a Button are skipped.
        var buttons = Engine.Objects.Where(o => o.activeSelf && o.GetComponent<Button>() is { interactable: true });
        Engine.output.WriteLine("Buttons: " + string.Join(", ", buttons.Select(o => o.name)) + " (or Esc)");
    }

    /// <summary>
    /// LoadScene calls this with the build index. 0 is the main menu, 1 level select, 2 credits,
    /// and 3 to 5 the battles.
    /// </summary>
    static void Build(int buildIndex)
    {
        switch (buildIndex)
        {
            case 0:
                // The tag lets tests and other code find it with FindWithTag. Scene 0 adds a new
                // one on every load.
                new GameObject("StatManager") { tag = "StatManager" }.AddComponent<PlayerStatManager>();
                new GameObject("Music").AddComponent<Music>();
                var menu = new GameObject("Menu").AddComponent<MainMenu>();
                AddButton("Play", menu.OnPlayClick);
                AddButton("Credits", menu.OnCreditsClick);
                AddButton("Quit", menu.OnQuitClick);
                break;
            case 1:
                var select = new GameObject("Level Select").AddComponent<LevelSelection>();
                // Level 2 and Level 3 start locked and the "Game Beaten" text starts hidden. The
                // level-select logic decides what to unlock or show.
                Set(select, ("_levelStat", AddText("Level")), ("_expStat", AddText("Experience Needed")),
                    ("_healthStat", AddText("Health")), ("_attackStat", AddText("Attack")), ("_defenseStat", AddText("Defense")),
                    ("_expSlider", Add<Slider>("Experience")), ("_gameBeatText", AddText("Game Beaten", "You beat the game!", false)),
                    ("_level2", AddButton("Level 2", select.Level2, false)), ("_level3", AddButton("Level 3", select.Level3, false)));
                AddButton("Main Menu", select.OnMainMenuClick);
                AddButton("Level 1", select.Level1);
                break;
            case 2:
                AddText("Credits", "Thanks for playing!");
                // The credits scene makes its own MainMenu only to handle the return click.
                AddButton("Main Menu", new GameObject("Menu").AddComponent<MainMenu>().OnMainMenuClick);
                break;
            default:
                // Build index 3 uses Enemies[0], which is 100 health, 10 attack, 5 defense, 100
                // experience and the "Dad" weakness. Indexes above 5 have no entry.
                BuildBattle(Enemies[buildIndex - 3]);
                break;
        }
    }

    /// <summary>
    /// Both prefabs are made with prefab: true, so they stay out of the loaded scene.
    /// Object.Instantiate copies their components' field values when a clone is made.
    /// </summary>
    static void BuildBattle((int health, int attack, int defense, int experience, string weakness) enemy)
    {
        var playerPrefab = new GameObject("Player", prefab: true);
        playerPrefab.AddComponent<Animator>();
        var enemyPrefab = new GameObject("Enemy", prefab: true);
        enemyPrefab.AddComponent<Animator>();
        // Current health starts equal to maximum health.
        Set(enemyPrefab.AddComponent<Stats>(), ("_maxHealth", enemy.health), ("_currentHealth", enemy.health),
            ("_attack", enemy.attack), ("_defense", enemy.defense), ("_experienceAward", enemy.experience),
            ("_weaknesses", new List<string> { enemy.weakness }));

        // The UIManager is made first so it can be passed to BattleSystem as _canvas. Its own
        // fields are set afterwards.
        var ui = new GameObject("Canvas").AddComponent<UIManager>();
        Set(new GameObject("BattleSystem").AddComponent<BattleSystem>(), ("_playerPrefab", playerPrefab),
            ("_enemyPrefab", enemyPrefab), ("_playerBattleStation", Add<Transform>("Player Station")),
            ("_enemyBattleStation", Add<Transform>("Enemy Station")), ("_canvas", ui));
        Set(ui, ("_playerHealthBar", AddHealthBar("Player Health")), ("_enemyHealthBar", AddHealthBar("Enemy Health")),
            ("_battleStartText", AddText("Battle Start", "A joke battle begins!", false)),
            ("_playerTurnText", AddText("Your Turn", "Your turn!", false)),
            ("_enemyTurnText", AddText("Enemy Turn", "Enemy's turn!", false)),
            ("_wonText", AddText("Won", "You won!", false)), ("_lostText", AddText("Lost", "You lost...", false)),
            ("_battleInfoText", AddText("Battle Info")));
        foreach (var joke in Jokes)
        {
            // The fields are _darkButton, _darkP (the player's joke image), _darkE (the enemy's), and so on.
            string field = "_" + char.ToLower(joke[0]) + joke.Substring(1);
            // Binds the UIManager method named "OnClick" plus the joke name, for example
            // OnClickDad, to this ui instance.
            var click = (Action)Delegate.CreateDelegate(typeof(Action), ui, "OnClick" + joke);
            // Joke buttons start locked and both joke images start hidden.
            Set(ui, (field + "Button", AddButton(joke, click, false)),
                (field + "P", Add<Image>("Your " + joke + " Joke", false)), (field + "E", Add<Image>("Enemy " + joke + " Joke", false)));
        }
    }

    /// <summary>
    /// Full health maps to green at key 1, half health to yellow at 0.5 and none to red at 0. The
    /// fill image lives on its own object, named with " Fill" after the bar's name.
    /// </summary>
    static GameObject AddHealthBar(string name)
    {
        var bar = new GameObject(name);
        bar.AddComponent<Slider>();
        var gradient = new Gradient { colorKeys = new[] {
            new GradientColorKey(Color.red, 0), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.green, 1) } };
        Set(bar.AddComponent<HealthBar>(), ("_gradient", gradient), ("_fill", Add<Image>(name + " Fill")));
        return bar;
    }

    /// <summary>
    /// The active state is set before the component is added. Each helper call makes a separate
    /// GameObject.
    /// </summary>
    static T Add<T>(string name, bool active = true) where T : Component, new()
    {
        var obj = new GameObject(name);
        obj.SetActive(active);
        return obj.AddComponent<T>();
    }

    static TextMeshProUGUI AddText(string name, string text = "", bool active = true)
    {
        var label = Add<TextMeshProUGUI>(name, active);
        label.text = text;
        return label;
    }

    static Button AddButton(string name, Action onClick, bool interactable = true)
    {
        // Buttons are always created active, and locking is done only through interactable.
        var button = Add<Button>(name);
        button.onClick = onClick;
        button.interactable = interactable;
        return button;
    }

    // Sets serialized fields by name, as Unity's scene loader does.
    static void Set(object target, params (string field, object value)[] fields)
    {
        // GetField searches the runtime type for public and private instance fields. A misspelt
        // name returns null, so SetValue throws.
        foreach (var (field, value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, value);
    }
}
