// Tests of what the game does, through the scene that the start (example/) builds, then the rules
// it rests on. The engine's state is static, so these tests stay in one class and run one at a time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Loads the level and runs one frame, so each behaviour's Start has run before the test looks.
    /// </summary>
    static GameControll Level(string levelName)
    {
        Host.Load(levelName);
        Frames(1);
        return Host.Game;
    }

    static void Frames(int count)
    {
        Host.Do("frames " + count);
    }

    static string State(GameObject panel)
    {
        return panel.GetComponent<Animator>().state;
    }

    /// <summary>
    /// True only while the health bar and the player's attack, animation and input behaviours are
    /// all enabled; the tests expect false once a win, time-out or death shows.
    /// </summary>
    static bool ControlsOn()
    {
        return Host.Game.healthScriptP.GetComponent<HealthBarC>().enabled && Host.Player.GetComponent<AttackTriggerC>().enabled && Host.Player.GetComponent<PlayerAnimationC>().enabled && Host.Player.GetComponent<PlayerInputControllerC>().enabled;
    }

    static string[] Active(IEnumerable<GameObject> objects)
    {
        return objects.Where(o => o.activeSelf).Select(o => o.name).ToArray();
    }

    [Theory]
    [InlineData("Level 3", 0, "05:00", "AnimalInfo3")]
    [InlineData("Level 8", 1, "02:00", "AnimalInfo12")]
    public void LevelSetUp(string levelName, int skin, string limit, string animal)
    {
        // The skin is chosen while the level loads, then count goes back to 0 so later tests get
        // the default skin.
        inappurchase.count = skin;
        GameControll game = Level(levelName);
        inappurchase.count = 0;
        // "Level 3".Substring(6) is "3", so k = 2 indexes the third start point, unlock object and
        // statement object.
        int k = int.Parse(levelName.Substring(6)) - 1;
        Assert.Equal(game.Player_Position[k].transform.position, Host.Player.transform.position);
        Assert.Equal(new[] { animal, "LevelToOpen" + k, "LeveltextStatment" + k }, Active(game.AnimalInfo.Concat(game.LevelToOpen).Concat(game.LeveltextStatment)));
        Assert.Same(game.Camelmaterial[skin], Host.Player.GetComponent<SkinnedMeshRenderer>().material);
        Assert.False(game.SuccessWind.enabled || game.FailWind.enabled || game.PauseWind.enabled || game.StartCanvas.enabled);
        Assert.Equal("00:00", game.Timetxt.text);
        // 180 frames are three seconds at 60 a second; the start window shows by then, and Ok sets
        // the clock to the level's limit.
        Frames(180);
        Assert.True(game.StartCanvas.enabled);
        Host.Do("click Ok");
        Frames(1);
        Assert.Equal(limit, game.Timetxt.text);
    }

    [Fact]
    public void UnknownLevelTurnsNothingOnAndNeverCompletes()
    {
        Level("Level 1");
        // The arguments are overwritten before the restart rebuilds the scene, which then starts
        // with "A11" in place of Level 1's own.
        MadLevel.arguments = "A11";
        Host.Do("click Restart");
        GameControll game = Host.Game;
        Frames(1);
        Assert.Empty(Active(game.AnimalInfo.Concat(game.LevelToOpen).Concat(game.LeveltextStatment)));
        // Neither Level 1's target of one cow nor standing on the mate's spot, Level 8's goal,
        // wins, even after five seconds.
        Host.Do("set Cow_Count 1");
        Host.Do("move 800 0 40");
        Frames(300);
        Assert.False(game.MainCamera.activeSelf || game.SuccessWind.enabled);
    }

    [Fact]
    public void OkStartsTheCountdownWithAnInterstitialOnEveryThirdPress()
    {
        GameControll game = Level("Level 1");
        // The press counter is static and survives earlier tests, so it is reset by reflection
        // first.
        typeof(GameControll).GetField("okPresses", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        bool[] asked = Enumerable.Range(0, 7).Select(press =>
        {
            int before = ConsoliAds.Instance.interstitials.Count;
            Host.Do("click Ok");
            return ConsoliAds.Instance.interstitials.Count > before;
        }).ToArray();
        // Presses 1, 4 and 7 ask for an interstitial at placement 0: every third press, counting
        // from the first.
        Assert.Equal(new[] { true, false, false, true, false, false, true }, asked);
        Assert.Equal(0, ConsoliAds.Instance.interstitials.Last());
        Assert.False(game.StartCanvas.enabled);
        Assert.True(game.Cfpp.activeSelf);
        // 90 frames are 1.5 s, so 300 s leaves 298.5, shown as 04:58 because the seconds are
        // floored.
        Frames(90);
        Assert.Equal("04:58", game.Timetxt.text);
    }

    [Fact]
    public void ClockShowsMinutesAndSecondsAndHoursOnlyWhenThereAreAny()
    {
        GameControll game = Level("Level 1");
        // 3725 s is 1 h 2 min 5 s; 59.5 loses its fraction; 125.7 is 2 min 5.7 s, shown as 02:05.
        Assert.Equal("01:02:05", game.convertToHHMMSS(3725));
        Assert.Equal("00:59", game.convertToHHMMSS(59.5f));
        Assert.Equal("02:05", game.convertToHHMMSS(125.7f));
    }

    [Fact]
    public void TimeOutFailsTheLevelOnce()
    {
        GameControll game = Level("Level 8");
        Host.Do("click Ok");
        // Level 8's limit of 120 s is 7200 frames, so 7150 frames fall before it and 7250 after.
        Frames(7150);
        Assert.False(game.FailWind.enabled);
        Frames(100);
        Assert.True(game.FailWind.enabled);
        Assert.Equal("Up", State(game.PanelFail));
        Assert.Equal("00:00", game.Timetxt.text);
        Assert.False(ControlsOn());
        Assert.True(game.Cfpp.activeSelf);
        HealthBarC healthBar = game.healthScriptP.GetComponent<HealthBarC>();
        // The health bar is turned back on to check that the fail handling runs once: three
        // seconds later it is still on, and Cfpp is off.
        healthBar.enabled = true;
        Frames(180);
        Assert.False(game.Cfpp.activeSelf);
        Assert.True(healthBar.enabled);
    }

    [Fact]
    public void SprintDrainsManaOnlyWhileMovingAndRegainsItUpTo50()
    {
        Level("Level 1");
        StatusC status = Host.Player.GetComponent<StatusC>();
        CharacterMotorC.Movement movement = Host.Player.GetComponent<CharacterMotorC>().movement;
        // Jump toggles sprint with a one-frame press; a horizontal axis of 0.1 alone drains no
        // mana over ten frames.
        Host.Do("button Jump");
        Host.Do("axis Horizontal 0.1");
        Frames(10);
        Assert.Equal(50f, status.mana);
        // After one frame with vertical -0.2, mana is 0.004 lower and both speeds are 15.
        Host.Do("axis Vertical -0.2");
        Frames(1);
        Host.Do("axis Vertical 0");
        Host.Do("axis Horizontal 0");
        Assert.Equal(49.996f, status.mana, 4);
        Assert.Equal(15f, movement.maxForwardSpeed);
        Assert.Equal(15f, movement.maxSidewaysSpeed);
        // A second Jump ends sprint: the speeds fall back to 10 and five frames raise mana by
        // 0.04.
        Host.Do("button Jump");
        Frames(5);
        Assert.Equal(50.036f, status.mana, 4);
        Assert.Equal(10f, movement.maxForwardSpeed);
        Assert.Equal(10f, movement.maxSidewaysSpeed);
        // With 0.003 mana, a Jump and full forward input leave the speed at 10.
        status.mana = 0.003f;
        Host.Do("button Jump");
        Host.Do("axis Vertical 1");
        Frames(1);
        Assert.Equal(10f, movement.maxForwardSpeed);
    }

    [Fact]
    public void QuestPanelTogglesLeftAndRight()
    {
        GameControll game = Level("Level 1");
        Host.Do("click animplay");
        Frames(1);
        Assert.Equal("Left", State(game.QuestCanvas));
        Host.Do("click animplay");
        Frames(1);
        Assert.Equal("Right", State(game.QuestCanvas));
    }

    [Fact]
    public void WinRewardsTheScoreAndMarksTheLevelCompleted()
    {
        MadLevelProfile.SetCompleted("Level 1", false);
        GameControll game = Level("Level 1");
        Host.Do("click Ok");
        // TotalScore is read after the touch, so only the win's reward is measured.
        Host.Do("touch");
        int saved = PlayerPrefs.GetInt("TotalScore");
        // One cow is Level 1's target; a frame later the win shows and the controls are off.
        Host.Do("set Cow_Count 1");
        Frames(1);
        Assert.True(game.MainCamera.activeSelf);
        Assert.Equal("Down", State(game.PanelSuccess));
        Assert.False(ControlsOn());
        Assert.True(Host.Player.GetComponent<Animation>().IsPlaying("Attack Head"));
        string clock = game.Timetxt.text;
        // For 170 frames the clock stays frozen and nothing is paid; by 190 frames the 210 reward
        // is saved and the level is completed, and the success window shows by 220.
        Frames(170);
        Assert.Equal(clock, game.Timetxt.text);
        Assert.Equal(saved, PlayerPrefs.GetInt("TotalScore"));
        Frames(20);
        Assert.Equal(saved + 210, PlayerPrefs.GetInt("TotalScore"));
        Assert.True(MadLevelProfile.IsCompleted("Level 1"));
        Assert.False(game.SuccessWind.enabled);
        Frames(30);
        Assert.True(game.SuccessWind.enabled);
    }

    // Each count is NAME LABEL TARGET; the last one is tried one short and one over before it is reached.
    [Theory]
    [InlineData("Level 1", "Cow_Count CowleveL1 1")]
    [InlineData("Level 2", "Fox_Count FoxLevel2 2 Goat_Count GoatLevel2 2")]
    [InlineData("Level 3", "Human_Count HumanLevel3 3")]
    [InlineData("Level 4", "Buffallo_Count BullLevel4 2 Horse_Count HorseLevel4 2")]
    [InlineData("Level 5", "GermanShepherd GermanLevel5 2 Dachshund_Count Dachschundlevel5 2")]
    [InlineData("Level 6", "Wolf_Count WolfLevel6 2 Pig_Count PigLevel6 3")]
    [InlineData("Level 7", "Goat_Count GoatLevel7 3 Sheep_Count SheepLevel7 3")]
    [InlineData("Level 9", "Cow_Count CowLevel9 3 Bull_Count BullLevel9 3")]
    [InlineData("Level 10", "Horse_Count HorseLevel10 3 Wolf_Count WolfLevel10 3")]
    public void EachLevelWinsOnlyAtItsExactTargets(string levelName, string targets)
    {
        GameControll game = Level(levelName);
        string[] word = targets.Split(' ');
        // For "Fox_Count FoxLevel2 2 Goat_Count GoatLevel2 2", last = 3 and target = 2: Fox_Count
        // is set to 2, then Goat_Count is tried as 1, 3 and 2.
        int last = word.Length - 3;
        int target = int.Parse(word[last + 2]);
        for (int k = 0; k < last; k += 3)
        {
            Host.Do("set " + word[k] + " " + word[k + 2]);
        }
        foreach (int count in new[] { target - 1, target + 1, target })
        {
            // This is checked before each set, so neither one short nor one over may have won.
            Assert.False(game.MainCamera.activeSelf);
            Host.Do("set " + word[last] + " " + count);
            Frames(1);
        }
        Assert.True(game.MainCamera.activeSelf);
        for (int k = 0; k < word.Length; k += 3)
        {
            Assert.Equal(word[k + 2], ((Text)typeof(GameControll).GetField(word[k + 1]).GetValue(game)).text);
        }
    }

    [Fact]
    public void Level8WinsWithin10UnitsOfTheMateAndNeverTimesOutAfter()
    {
        GameControll game = Level("Level 8");
        Host.Do("click Ok");
        // The mate is at z = 40, so z = 29.9 is 10.1 away and z = 30.1 is 9.9 away.
        Host.Do("move 800 0 29.9");
        Frames(1);
        Assert.False(game.MainCamera.activeSelf);
        Host.Do("move 800 0 30.1");
        Frames(1);
        Assert.True(game.MainCamera.activeSelf);
        // 121 s more passes Level 8's 120 s limit, yet a won level does not fail.
        Frames(121 * 60);
        Assert.False(game.FailWind.enabled);
    }

    [Fact]
    public void DeathShowsTheFailPanel()
    {
        GameControll game = Level("Level 1");
        Host.Do("set PlayerDead true");
        Frames(1);
        Assert.Equal("Up", State(game.PanelFail));
        Assert.True(game.FailWind.enabled);
        Assert.False(ControlsOn());
    }

    [Fact]
    public void PauseFreezesTimeAfterItsClipAndResumeBringsTheControlsBack()
    {
        GameControll game = Level("Level 1");
        HealthBarC healthBar = game.healthScriptP.GetComponent<HealthBarC>();
        // The start window shows after 180 frames and Ok hides it, so Escape meets no other
        // canvas.
        Frames(180);
        Host.Do("click Ok");
        Host.Do("key Escape");
        Frames(1);
        Assert.True(game.PauseWind.enabled);
        Assert.Equal("Right", State(game.PanelPause));
        Assert.False(game.Cfpp.activeSelf || game.miniMap.activeSelf || healthBar.enabled);
        // Half a second of clip is 30 frames: time still runs 26 frames after Escape and has
        // stopped at 36.
        Frames(25);
        Assert.Equal(1f, Time.timeScale);
        Frames(10);
        Assert.Equal(0f, Time.timeScale);
        // Resume restores time at once; the window closes and the controls return within 31
        // frames.
        Host.Do("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Frames(31);
        Assert.False(game.PauseWind.enabled);
        Assert.True(game.Cfpp.activeSelf && game.miniMap.activeSelf && healthBar.enabled);
    }

    [Theory]
    [InlineData("StartCanvas")]
    [InlineData("SuccessWind")]
    [InlineData("FailWind")]
    public void PauseIsRefusedWhileAnotherCanvasShows(string canvas)
    {
        GameControll game = Level("Level 1");
        ((Canvas)typeof(GameControll).GetField(canvas).GetValue(game)).enabled = true;
        Host.Do("click PauseButton");
        Assert.False(game.PauseWind.enabled);
    }

    [Fact]
    public void LeavingTheLevel()
    {
        GameControll game = Level("Level 1");
        Application.openedURL = null;
        Host.Do("click RateUrl");
        Assert.StartsWith("https://", Application.openedURL);
        Host.Do("click Restart");
        // Restart asks for placement 2 and builds a new controller; Nextlevel asks for placement 1
        // and raises the success panel.
        Assert.Equal(2, ConsoliAds.Instance.interstitials.Last());
        Assert.NotSame(game, Host.Game);
        Host.Do("click Nextlevel");
        Assert.Equal(1, ConsoliAds.Instance.interstitials.Last());
        Assert.Equal("Up", State(Host.Game.PanelSuccess));
        // Just over three seconds later, the level select scene is active.
        Frames(181);
        Assert.Equal("Madlevel", SceneManager.GetActiveScene().name);
        Level("Level 1");
        Host.Do("click HomeButton");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelSelectPrefersMainLevelElseTheGroupsFirstOtherLevel()
    {
        Level("Level 4");
        Host.Do("click LoadLevelSelectScreen");
        Assert.Equal("Madlevel", SceneManager.GetActiveScene().name);
        // An Other level named MainLevel, after every other level and with groupId left at 0, is
        // added to the shared configuration and removed before the assert, so a failing check
        // cannot leave it for other tests.
        MadLevelConfiguration.Level mainLevel = new MadLevelConfiguration.Level { name = "MainLevel", sceneName = "MainLevel", type = MadLevel.Type.Other, order = 99 };
        MadLevel.activeConfiguration.levels.Add(mainLevel);
        Level("Level 4");
        Host.Do("click LoadLevelSelectScreen");
        MadLevel.activeConfiguration.levels.Remove(mainLevel);
        Assert.Equal("MainLevel", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ScoreLabelsShowTheTotalAndTheRewardedVideoAdds200()
    {
        GameControll game = Level("Level 1");
        int saved = PlayerPrefs.GetInt("TotalScore");
        // watchVideo followed by ifVideoNotWatched leaves the total alone; ifVideoWatched adds
        // 200, and after a frame all four score labels show the new total.
        Host.Do("click watchVideo");
        Host.Do("click ifVideoNotWatched");
        Assert.Equal(saved, PlayerPrefs.GetInt("TotalScore"));
        Host.Do("click ifVideoWatched");
        Frames(1);
        Assert.All(new[] { game.LevelScore, game.FailScore, game.PauseScore, game.MenuScore }, label => Assert.Equal((saved + 200).ToString(), label.text));
    }

    [Fact]
    public void MateFightsOnlyWhileTheCamelIsUnder15UnitsAway()
    {
        Level("Level 1");
        Animation mate = Host.Mate.GetComponent<Animation>();
        // The mate is at (800, 0, 40): 15 units away it rests, 14 away it fights.
        Host.Do("move 800 0 25");
        Frames(1);
        Assert.True(mate.IsPlaying("Rest Lying"));
        Host.Do("move 800 0 26");
        Frames(1);
        Assert.True(mate.IsPlaying("Fight Idle"));
    }

    [Fact]
    public void TouchingAnAnimalScoresAndPushesItAlongThePlayersFacing()
    {
        Level("Level 1");
        // Turned 90 degrees about y, the player faces (1, 0, 0), so the push lands on x and the
        // velocity is (150, 75, 0).
        Host.Player.transform.Rotate(0, 90, 0);
        Host.Do("touch");
        Rigidbody body = Host.Animal.GetComponent<Rigidbody>();
        Assert.Equal(10, GameControll.LevelScoreOnCollision);
        Assert.False(body.isKinematic);
        Frames(1);
        Assert.Equal("(150, 75, 0)", body.velocity.ToString());
        Assert.Equal(Host.Animal.GetComponent<RigidActive>().Point_1.position, GameObject.Find("Particle(Clone)").transform.position);
        Frames(10);
        // Ten frames later the velocity is unchanged, so the push was applied once; the particle
        // copy is gone by 201 frames after the touch.
        Assert.Equal("(150, 75, 0)", body.velocity.ToString());
        Frames(190);
        Assert.Null(GameObject.Find("Particle(Clone)"));
    }

    [Fact]
    public void PreyIsReleasedByTheAttackAndFreezesOnTheTerrain()
    {
        Level("Level 1");
        Rigidbody body = Host.Prey.GetComponent<Rigidbody>();
        Assert.True(body.isKinematic);
        Host.Player.GetComponent<Animation>().Play("Attack Head");
        // Two frames of Attack Head release the prey, which is no longer kinematic and moves at
        // (0, 0, 100), along the unturned player's facing.
        Frames(2);
        Assert.False(body.isKinematic);
        Assert.Equal("(0, 0, 100)", body.velocity.ToString());
        // After the clip stops, the velocity is unchanged, so the release pushes only once.
        Host.Player.GetComponent<Animation>().Stop("Attack Head");
        Frames(1);
        Assert.Equal("(0, 0, 100)", body.velocity.ToString());
        // Landing on the object tagged Terrain makes the prey kinematic again and detaches it from
        // the player.
        Host.Do("land");
        Assert.True(body.isKinematic);
        Assert.Null(Host.Prey.transform.parent);
    }

    [Fact]
    public void ContactsWithOtherTagsDoNothing()
    {
        Level("Level 1");
        // A trigger from the Terrain-tagged object and a collision with the untagged animal leave
        // the animal kinematic, the score at 0 and the prey held.
        Host.Animal.SendMessage("OnTriggerEnter", Host.Terrain.AddComponent<Collider>());
        Host.Prey.SendMessage("OnCollisionEnter", new Collision(Host.Animal));
        Frames(1);
        Assert.True(Host.Animal.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, GameControll.LevelScoreOnCollision);
        Assert.NotNull(Host.Prey.transform.parent);
    }
}
