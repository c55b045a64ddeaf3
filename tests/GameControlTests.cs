/*
 * Tests the level's GameControl through the Play helpers. Each test loads the level with chosen
 * PlayerPrefs, then advances whole frames or clicks at screen points. It then reads controller
 * fields, PlayerPrefs, drawn GUI text or the Play Games platform. Every test begins with Load,
 * which resets the engine's static state, so tests do not leak into each other. Frame counts
 * matter, because traffic, cash achievements and camera catch-up appear only after enough frames.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Play;

public class GameControlTests
{
    [Fact]
    public void StartTurnsOnTheChosenBikeAndResetsTheRun()
    {
        // Bike_Num 2 picks the third of three bikes, and the nonzero run counters show that Load's
        // first frame zeroes them.
        var c = Load(("Bike_Num", 2), ("Zombie", 4), ("PunchCount", 3), ("HitsCount", 9), ("GameStart", 1));
        Assert.Equal(new[] { false, false, true }, c.bikes_.Select(b => b.active));
        Assert.Same(c.bikes_[2].transform, c.cam_.target);
        // The default of -1 tells a key reset to 0 apart from one that was deleted.
        foreach (string key in new[] { "Zombie", "PunchCount", "HitsCount", "GameStart" })
            Assert.Equal(0, PlayerPrefs.GetInt(key, -1));
    }

    /// <summary>
    /// Maps 1 to 6 give fixed targets and an unlisted map, 7 here, gives 0; HitsCount stays unset,
    /// so choosing the map writes no hit count.
    /// </summary>
    [Theory]
    [InlineData(1, 70)]
    [InlineData(2, 100)]
    [InlineData(3, 125)]
    [InlineData(4, 150)]
    [InlineData(5, 175)]
    [InlineData(6, 200)]
    [InlineData(7, 0)]
    public void MissionTargetComesFromTheMap(int map, int target)
    {
        Assert.Equal(target, Load(("selectedMap", map)).missionTarget);
        Assert.False(PlayerPrefs.HasKey("HitsCount"));
    }

    [Fact]
    public void StartButtonBeginsPlayAndTraffic()
    {
        var c = Load();
        // Before start the mission popup shows "Mission 0", and ten frames spawn no traffic, so
        // opponents wait for the start button.
        Assert.True(Drawn("\"Mission 0\""));
        Frames(10);
        Assert.DoesNotContain(Engine.level, g => g.name == "opponent_car(Clone)");
        // The point (700, 500) lies on the start button at the default screen size;
        // ClickOnTheScaledButtonPressesIt shows it missing at 1920x1200.
        Click(700, 500);
        Assert.Equal(1, PlayerPrefs.GetInt("GameStart"));
        Assert.False(Drawn("\"Mission 0\""));
        Frames(1);
        Assert.True(c.gamePlay);
        Assert.False(c.heliWork.active);
        // The spawned clone must sit in one of three lanes at x -3.5, 0 or 3.5, keep its w_l child
        // and refer back to this controller.
        var copy = GameObject.Find("opponent_car(Clone)").GetComponent<Opponent_AI>();
        Assert.Contains(copy.transform.position.x, new[] { -3.5f, 0, 3.5f });
        Assert.Contains(copy.w_l, copy.transform.children);
        Assert.Same(c, copy.game_control);
    }

    /// <summary>
    /// Only selectedMode 0 with mission 5, 9 or 10 turns the helicopter on; mission 4, or mode 1
    /// with mission 5, leaves it off.
    /// </summary>
    [Theory]
    [InlineData(0, 5, true)]
    [InlineData(0, 9, true)]
    [InlineData(0, 10, true)]
    [InlineData(0, 4, false)]
    [InlineData(1, 5, false)]
    public void HeliWorkOnlyForChallengeMissions5_9_10(int mode, int mission, bool heli)
    {
        var c = Load(("selectedMode", mode), ("selectedMissioin", mission));
        Click(600, 570);
        Assert.Equal(1, PlayerPrefs.GetInt("GameStart"));
        Assert.Equal(heli, c.heliWork.active);
    }

    [Fact]
    public void PickupsAndHitsReachTheHud()
    {
        var c = Load();
        // SendMessage calls the handlers by name, and coinColleted sent twice gives Coins : 2.
        foreach (string m in new[] { "coinColleted", "coinColleted", "CheckPointCounter", "blueShieldPointCounter", "ZombieHitCounter", "HeliHitCounter" })
            c.gameObject.SendMessage(m);
        Frames(1);
        Assert.True(Drawn("Coins : 2") && Drawn("Check Points : 1") && Drawn("Shields : 1"));
        // A zombie hit writes straight to the Zombie pref, while a heli hit only raises
        // heliHitCoins, and none of these pickups wins mission 0.
        Assert.Equal(1, PlayerPrefs.GetInt("Zombie"));
        Assert.Equal(1, c.heliHitCoins);
        Assert.False(c.gameWin);
    }

    [Fact]
    public void MissionWonIsShownAndRecorded()
    {
        // Mission 1 is won by a single checkpoint: the win stops time, sets HitsCount to 100,
        // draws the complete text and stores Achivment1Cleared.
        var c = Load(("selectedMissioin", 1));
        c.CheckPointCounter();
        Frames(1);
        Assert.True(c.gameWin);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(100, PlayerPrefs.GetInt("HitsCount"));
        Assert.True(Drawn("Mission 1 Complete"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achivment1Cleared"));
    }

    /// <summary>
    /// Columns are the mission, then the coin, shield, heli and zombie counts set on the
    /// controller, then the HitsCount and PunchCount prefs, then whether one frame wins and which
    /// AchivmentNCleared it sets. Mission 3, for example, wins with 3 coins and 3 hits, but loses
    /// with 2 coins even though PunchCount is 3.
    /// </summary>
    [Theory]
    [InlineData(2, 5, 0, 0, 0, 0, 2, true, 0)]
    [InlineData(3, 3, 0, 0, 0, 3, 0, true, 2)]
    [InlineData(3, 2, 0, 0, 0, 3, 3, false, 0)]
    [InlineData(4, 0, 3, 0, 0, 0, 5, true, 0)]
    [InlineData(5, 0, 0, 1, 0, 5, 0, true, 3)]
    [InlineData(6, 0, 0, 0, 0, 5, 4, false, 0)]
    [InlineData(7, 0, 0, 0, 0, 7, 7, true, 4)]
    [InlineData(8, 0, 0, 0, 2, 0, 5, true, 0)]
    [InlineData(9, 0, 0, 0, 2, 10, 10, true, 5)]
    [InlineData(10, 0, 0, 1, 0, 10, 10, false, 0)]
    public void ChallengeMissionRules(int mission, int coins, int shields, int heli, int zombie, int hits, int punch, bool win, int achievement)
    {
        var c = Load(("selectedMissioin", mission));
        c.countCoins = coins;
        c.blueShieldCount = shields;
        c.heliHitCoins = heli;
        c.zombieHitCoins = zombie;
        PlayerPrefs.SetInt("HitsCount", hits);
        PlayerPrefs.SetInt("PunchCount", punch);
        Frames(1);
        Assert.Equal(win, c.gameWin);
        // An achievement of 0 means the row checks none, as on every losing row and on some
        // winning ones.
        if (achievement > 0)
            Assert.Equal(1, PlayerPrefs.GetInt("Achivment" + achievement + "Cleared"));
    }

    /// <summary>
    /// In these rows a win comes when checkpointCount matches the mission number (3 of 3, 5 of 5),
    /// and there is none at 2 of 3 or at 3 checkpoints for mission 2.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 2, false)]
    [InlineData(1, 3, 3, true)]
    [InlineData(2, 5, 5, true)]
    [InlineData(2, 2, 3, false)]
    public void TrainingNeedsTheMissionsCheckpointCount(int mode, int mission, int checkpoints, bool win)
    {
        var c = Load(("selectedMode", mode), ("selectedMissioin", mission));
        c.checkpointCount = checkpoints;
        Frames(1);
        Assert.Equal(win, c.gameWin);
    }

    [Fact]
    public void NoWinWhilePausedOrOverAndOnlyOnce()
    {
        // One checkpoint would win mission 1, but a paused frame and a frame after GameOver both
        // skip the win; ResetFunction clears the loss, so the next frame wins.
        var c = Load(("selectedMissioin", 1));
        c.checkpointCount = 1;
        c.PauseButton();
        Frames(1);
        Assert.False(c.gameWin);
        c.ResumeButton();
        c.GameOver();
        Frames(1);
        Assert.False(c.gameWin);
        c.ResetFunction();
        Frames(1);
        Assert.True(c.gameWin);
        // Once the mission is won, later frames leave HitsCount alone instead of writing 100
        // again.
        PlayerPrefs.SetInt("HitsCount", 5);
        Frames(1);
        Assert.Equal(5, PlayerPrefs.GetInt("HitsCount"));
    }

    [Fact]
    public void CashAchievementIsReportedOncePerLoadAndNeverAgainOnceStored()
    {
        // The 200 frames cover the sign-in that MainGuiTests sees at about frame 150, before Cash
        // is raised.
        Load();
        Frames(200);
        PlayerPrefs.SetInt("Cash", 3200);
        Frames(1);
        Assert.Equal(100.0, ((PlayGamesPlatform)Social.Active).achievements["CggIwvbc4hUQAhAB"]);
        Assert.Equal(1, PlayerPrefs.GetInt("AchivmentUnloacked2"));
        // Raising Cash to 5200 in the same load reports nothing more.
        PlayerPrefs.SetInt("Cash", 5200);
        Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("AchivmentUnloacked3"));
        PlayerPrefs.SetInt("Cash", 3200);
        // Reloading with Cash still at 3200 leaves OnceUnlockAchived false, because
        // AchivmentUnloacked2 is already stored.
        Engine.Load(Level.Name);
        Frames(1);
        Assert.False(Control.OnceUnlockAchived);
    }

    /// <summary>
    /// Cash of 1200, 3200, 5200, 7200 and 10200 each unlock exactly one numbered achievement, while
    /// 1000 and 1500 unlock none.
    /// </summary>
    [Theory]
    [InlineData(1200, 1)]
    [InlineData(3200, 2)]
    [InlineData(5200, 3)]
    [InlineData(7200, 4)]
    [InlineData(10200, 5)]
    [InlineData(1000, 0)]
    [InlineData(1500, 0)]
    public void CashBands(int cash, int achievement)
    {
        Load();
        Frames(200);
        PlayerPrefs.SetInt("Cash", cash);
        Frames(1);
        for (int n = 1; n <= 5; n++)
            Assert.Equal(n == achievement ? 1 : 0, PlayerPrefs.GetInt("AchivmentUnloacked" + n));
    }

    [Fact]
    public void EscapeAndTheButtonsPauseAndResumeButNotAfterALoss()
    {
        var c = Load();
        // Engine.key is read as the key pressed in the next frame, and Escape toggles pause_ with
        // timeScale between 0 and 1.
        Engine.key = KeyCode.Escape;
        Frames(1);
        Assert.True(c.pause_);
        Assert.Equal(0, Time.timeScale);
        Engine.key = KeyCode.Escape;
        Frames(1);
        Assert.False(c.pause_);
        Assert.Equal(1, Time.timeScale);
        // SendMessage runs PauseButton at once with no frame, so timeScale is already 0.
        c.gameObject.SendMessage("PauseButton");
        Assert.Equal(0, Time.timeScale);
        c.gameObject.SendMessage("ResumeButton");
        // After GameOver, Escape no longer pauses and time keeps running.
        c.GameOver();
        Engine.key = KeyCode.Escape;
        Frames(1);
        Assert.False(c.pause_);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RetryReloadsTheLevelAndMenuLoadsBikeSelect()
    {
        var c = Load();
        // Retry from pause must restore timeScale 1 and reload the same level, which brings a new
        // controller.
        c.PauseButton();
        c.RetryButton();
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Level.Name, Application.loadedLevelName);
        Assert.NotSame(c, Control);
        Control.PauseButton();
        // MainMenu also restores time, loads bike_select and leaves the level with no objects.
        Control.MainMenu();
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("bike_select", Application.loadedLevelName);
        Assert.Empty(Engine.level);
    }

    [Fact]
    public void GameOverPopupShowsTheScoreAndItsButtonsLoad()
    {
        var c = Load();
        // A bike at z 3000 shows a score and a fresh high score of 15 km.
        c.bikes_[0].transform.position = new Vector3(0, 0, 3000);
        c.GameOver();
        Frames(1);
        Assert.True(Drawn("Score      : 15 km") && Drawn("High Score : 15 km"));
        // Game over also brakes the opponent car's wheels at 100 and stops its audio.
        Assert.Equal(100, Car.wheels_[3].brakeTorque);
        Assert.False(Car.audio.isPlaying);
        // The point (700, 620) reloads the level, and (500, 620) on the next popup loads Main.
        Click(700, 620);
        Assert.NotSame(c, Control);
        Frames(1);
        Control.GameOver();
        Click(500, 620);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(1000, 10)]
    [InlineData(3000, 15)]
    public void OnlyAHigherScoreIsKept(float z, float kept)
    {
        var c = Load();
        PlayerPrefs.SetFloat("HighScore", 10);
        c.bikes_[0].transform.position = new Vector3(0, 0, z);
        c.GameOver();
        Frames(1);
        Assert.Equal(kept, PlayerPrefs.GetFloat("HighScore"));
    }

    [Fact]
    public void LeaderboardPopupShowsTheHighScoreAndYesOrNoCloseIt()
    {
        var c = Load();
        PlayerPrefs.SetFloat("HighScore", 12);
        // Setting play_signin opens the leaderboard popup with the stored high score; clicks at
        // (460, 500) and at (830, 605) each close it.
        c.play_signin = true;
        Frames(1);
        Assert.True(Drawn("\"12 km\""));
        Click(460, 500);
        Assert.False(c.play_signin);
        c.play_signin = true;
        Click(830, 605);
        Assert.False(c.play_signin);
    }

    [Fact]
    public void ClickOnTheScaledButtonPressesIt()
    {
        Load();
        // At 1920x1200 the GUI scales, so (700, 500) misses and (1050, 750), 1.5 times that point,
        // presses start.
        Screen.width = 1920;
        Screen.height = 1200;
        Click(700, 500);
        Assert.Equal(0, PlayerPrefs.GetInt("GameStart"));
        Click(1050, 750);
        Assert.Equal(1, PlayerPrefs.GetInt("GameStart"));
    }

    [Fact]
    public void CameraFollowsTheBike()
    {
        var c = Load();
        // After 200 frames the camera settles about 10 units behind a bike at z 500.
        c.bikes_[0].transform.position = new Vector3(0, 0, 500);
        Frames(200);
        Assert.InRange(c.cam_.transform.position.z, 489, 491);
    }
}
