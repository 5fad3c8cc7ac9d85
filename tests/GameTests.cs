/*
 * Each test plays the game as a person would, through typed lines sent to Game.Play, then checks
 * the active scene index, label texts, slider values and the PlayerStatManager's fields. The
 * engine keeps its state in statics, so the constructor sends all printed output into this
 * instance's log and calls Game.Start before each test. Assertions either read live objects by
 * name or search the log for lines that Engine.Log and Game.Play write.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: every test lives in this one class, so none run in parallel.
public class GameTests
{
    /// <summary>
    /// Every printed line, including "no such button" replies, collects here for Contains checks.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Engine.output = log;
        // Game.Start resets the engine, so objects left over from an earlier test are destroyed.
        Game.Start();
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Game.Play(line);
    }

    /// <summary>
    /// Matches the exact name, including hidden objects, and throws if no object has that name.
    /// </summary>
    static T Find<T>(string name) => Engine.Objects.First(o => o.name == name).GetComponent<T>();
    static string Text(string name) => Find<TextMeshProUGUI>(name).text;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// FindWithTag matches only active objects.
    /// </summary>
    static PlayerStatManager Player => GameObject.FindWithTag("StatManager").GetComponent<PlayerStatManager>();

    // Seven jokes, the enemy's weakness every other turn, beat each level's enemy before it beats the player.
    static void Win(string level, string weakness) =>
        Run(level, weakness, "Gibberish", weakness, "Gibberish", weakness, "Gibberish", weakness);

    [Fact]
    public void MenuOpensLevelSelectAndCreditsAndComesBack()
    {
        Run("Play");
        Assert.Equal(1, Scene);
        // These are the level-one values for level, experience needed, health, attack and defense.
        Assert.Equal(new[] { "1", "100", "100", "15", "5" },
            new[] { "Level", "Experience Needed", "Health", "Attack", "Defense" }.Select(Text));
        Run("Main Menu", "Credits");
        Assert.Equal(2, Scene);
        Run("Main Menu");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void QuitButtonAndEscEndTheGame()
    {
        Run("Quit");
        Assert.True(Application.isQuitting);
        Game.Start();
        Run("Play", "Esc");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LockedLevelsCannotBeClicked()
    {
        Run("Play", "Level 2", "Level 3");
        Assert.Equal(1, Scene);
        Assert.Contains("Level 3: no such button can be clicked now", log.ToString());
    }

    [Fact]
    public void WinningLevelOneUnlocksLevelTwoAndLevelsUp()
    {
        // Dad is the level-1 weakness, so the first joke takes the enemy from 100 to 80 and the
        // counterattack takes the player from 100 to 95.
        Run("Play", "Level 1", "Dad");
        Assert.Equal(80, Find<Slider>("Enemy Health").value);
        Assert.Contains("It's super effective!", log.ToString());
        Assert.Equal(95, Find<Slider>("Player Health").value);
        // These expected values record the later damage: a second Dad removes 5, then Smart
        // removes 10.
        Run("Dad");
        Assert.Equal(75, Find<Slider>("Enemy Health").value);
        Run("Smart");
        Assert.Equal(65, Find<Slider>("Enemy Health").value);
        Run("Dad", "Smart", "Dad", "Smart", "Dad");
        Assert.Contains("Won: shown", log.ToString());
        Assert.Equal(1, Scene);
        Assert.True(Find<Button>("Level 2").interactable);
        var player = Player;
        // The 100 experience from level 1 exactly fills the 100 needed, so the player reaches
        // level 2 with 0 experience left over.
        Assert.Equal((2, 120, 25, 10, 150, 0),
            (player.playerLevel, player.playerHealth, player.playerAttack, player.playerDefense, player.experienceNeeded, player.experience));
    }

    [Fact]
    public void LosingGivesHalfTheEnemysExperience()
    {
        Run("Play");
        Win("Level 1", "Dad");
        Run("Level 2");
        // Level 2's weakness is Smart, so twelve Dad jokes lose the battle.
        Run(Enumerable.Repeat("Dad", 12).ToArray());
        Assert.Contains("Lost: shown", log.ToString());
        Assert.Equal(1, Scene);
        // 75 is half of the level-2 enemy's 150 experience.
        Assert.Equal(75, Player.experience);
    }

    [Fact]
    public void BeatingLevelThreeShowsTheGameBeatenText()
    {
        Run("Play");
        Win("Level 1", "Dad");
        Win("Level 2", "Smart");
        Assert.False(Find<TextMeshProUGUI>("Game Beaten").gameObject.activeSelf);
        Win("Level 3", "Dark");
        Assert.True(Find<TextMeshProUGUI>("Game Beaten").gameObject.activeSelf);
    }

    [Fact]
    public void MainMenuKeepsOneStatManagerAndOneMusicWithTheStats()
    {
        Run("Play");
        Win("Level 1", "Dad");
        Run("Main Menu");
        Assert.Equal(0, Scene);
        // Scene 0 adds a StatManager and a Music object on every load, yet only one of each may
        // remain.
        Assert.Single(Engine.Objects, o => o.tag == "StatManager");
        Assert.Single(Engine.Objects, o => o.name == "Music");
        Run("Play");
        Assert.Equal("2", Text("Level"));
        Assert.True(Find<Button>("Level 2").interactable);
    }

    [Fact]
    public void ExperienceCarriesOverAcrossLevelUps()
    {
        var player = Player;
        // Each level needs 50 more experience and gives 20 more health. From level 2, 360
        // experience pays 150 and 200, leaves 10 and reaches level 4 with 160 health and 250
        // needed.
        player.GainExperience(40);
        Assert.Equal((1, 40), (player.playerLevel, player.experience));
        player.GainExperience(60);
        Assert.Equal((2, 0, 150), (player.playerLevel, player.experience, player.experienceNeeded));
        player.GainExperience(360);
        Assert.Equal((4, 10, 250, 160), (player.playerLevel, player.experience, player.experienceNeeded, player.playerHealth));
    }

    [Fact]
    public void HealthBarColourFollowsTheShareOfHealthLeft()
    {
        Run("Play", "Level 1");
        // At full health the bar should show the green key placed at 1.
        Assert.Equal(Color.green, Find<Image>("Enemy Health Fill").color);
        // These three jokes bring the enemy to 50 of 100, exactly on the yellow key at 0.5.
        Run("Dad", "Smart", "Dad");
        Assert.Equal(50, Find<Slider>("Enemy Health").value);
        Assert.Equal(Color.yellow, Find<Image>("Enemy Health Fill").color);
    }
}
