/*
 * Plays the game screen through Play's scripted input and checks loading and firing, scoring, the
 * win and fail screens, stars, saved progress, pause, the dugout, restart and moving on to the
 * next level or chapter. Open sets the PlayerPrefs keys the game reads for unlocked chapters and
 * levels, walks the menus, then hands over to Loaded, which waits for the first ball and makes
 * every queued ball a NormalBall so shots repeat exactly. Fire, Win and BeatBoss build on one
 * another; each shot waits, through Until's 0.1 s polling, for the next ball or the end of the
 * game. Results come from GameManager's counters, Play's output and screen list, and PlayerPrefs.
 */
using System;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>The game screen's jobs and the rules they rest on.</summary>
public class GameTests
{
    // Where to press: a pin each side; straight up, between the pins (downs one a shot, clear of the blocks);
    // 30° right, which meets the right glass (later the side boundary).
    const string AtLeftPin = "-0.8 1", AtRightPin = "0.8 1", Up = "0 1", Away = "6 -1";

    /// <summary>The pause button (GUI rect 50, 50, 75 × 100 of 1024 × 768) as the main camera sees it now.</summary>
    static string PauseButton
    {
        // Converted on each read because the camera's zoom and position change in play; Invariant
        // keeps a period as the decimal separator in the press command under any culture.
        get { var w = Camera.main.ScreenToWorldPoint(new Vector3(97, 557, 0)); return FormattableString.Invariant($"{w.x} {w.y}"); }
    }

    static GameManager GM => GameManager.instance;
    static bool Over => GM.isgameOver;

    static void Until(Play p, Func<bool> done, float seconds = 25)
    {
        // Polls in 0.1 s steps of game time, about 250 of them for the default 25 s; the last
        // check fails the test if the condition never held.
        for (float t = 0; t < seconds && !done(); t += 0.1f) p.Run("wait 0.1");
        Assert.True(done(), "still waiting after " + seconds + " s");
    }

    /// <summary>A fresh scene, opened at the level (its chapter unlocked and paged to, as the game stores them).</summary>
    static Play Open(int chapter = 1, int level = 1)
    {
        var p = new Play();
        // The keys are spelled as the game reads them: Chpater<n> = 1 unlocks the chapter, and
        // ChapterPosition pages the board 13 units left per chapter, so chapter 3 is -26.
        if (chapter > 1) PlayerPrefs.SetInt("Chpater" + chapter, 1);
        if (chapter > 1) PlayerPrefs.SetFloat("ChapterPosition", -13 * (chapter - 1));
        // A level is unlocked by its chapter and level numbers run together, so chapter 1, level
        // 14 is key "114".
        if (level > 1) PlayerPrefs.SetInt($"{chapter}{level}", 1);
        p.Run("tap Menu/Start", "tap PlayBall/Start", $"tap ChapterSelect/Board/Chapters/Chapter{chapter}/{chapter}", "wait 1",
            $"click UI Root/Scroll View/iPhone Grid/{level}");
        Loaded(p);
        return p;
    }

    /// <summary>A level (re)opened: waits until its first ball can be fired; every ball a NormalBall.</summary>
    static void Loaded(Play p)
    {
        Until(p, () => !GM.isBallGenerated);
        var balls = BaseBallGenerator.instance.baseBalls;
        // All slots are overwritten, not only the first, so later shots drawn from the array are
        // NormalBalls too.
        for (int i = 0; i < balls.Length; i++) balls[i] = Scene.Prefabs["NormalBall"];
    }

    /// <summary>Fires toward a point; waits for the next ball, or the end. Before the last ball, also for
    /// this shot's level check (4 s after its hit), which would otherwise count the last ball as spent.</summary>
    static void Fire(Play p, string at)
    {
        p.Run("press " + at, "release");
        // A shot is over when the next ball is ready to fire or the game has ended.
        Until(p, () => !GM.isBallGenerated || Over);
        if (!Over && GM.totalBalls == 1) p.Run("wait 1.6");
    }

    /// <summary>Fires the shots, then waits for LevelComplete and its stars.</summary>
    static void Win(Play p, params string[] shots)
    {
        // With no shots given it fires straight up twice, once for each of level 1's two pins.
        foreach (var shot in shots.Length > 0 ? shots : new[] { Up, Up }) Fire(p, shot);
        Until(p, () => p.Screens == "screens: Game LevelComplete");
        // The stars show after the LevelComplete screen; the wait lets them appear before Stars
        // reads them.
        p.Run("wait 1.5");
    }

    /// <summary>
    /// Counts how many of Star1 to Star3 are active.
    /// </summary>
    static int Stars(Play p) => Enumerable.Range(1, 3).Count(i => p.Find("LevelComplete/Star" + i).activeSelf);

    /// <summary>Fires at the boss (from below, allowing for the fall) whenever it stands within reach, until it dies.</summary>
    static void BeatBoss(Play p)
    {
        var boss = p.Find("BossLevel1(Clone)/BossPin").transform;
        // At most 200 tries; each Fire waits for the reload, so the boss moves between shots.
        for (int n = 0; n < 200 && !Over; n++)
        {
            if (Mathf.Abs(boss.position.x) > 3) { p.Run("wait 0.5"); continue; }   // at ±3.5, behind the walls
            float x = boss.position.x, y = boss.position.y - 0.6f, best = 0, err = float.MaxValue;
            // Tries 0.5° to 30° in 0.1° steps: t is the time to cover |x| at 18 × sin(angle), and
            // e is the gap between the path's height then (from the pivot at -3.4, minus 4.905 t²)
            // and the target; at 10° and x = 2, t = 2 / (18 × 0.1736) ≈ 0.64 s.
            for (float a = 0.5f; a <= 30; a += 0.1f)
            {
                float r = a * Mathf.Deg2Rad, t = Mathf.Abs(x) / (18 * Mathf.Sin(r));
                float e = Mathf.Abs(-3.4f + 18 * Mathf.Cos(r) * t - 4.905f * t * t - y);
                if (e < err) { err = e; best = r; }
            }
            // Presses 5 units from the pivot along the best angle, on the boss's side; the cannon
            // turns toward the press.
            Fire(p, FormattableString.Invariant($"{Mathf.Sign(x) * Mathf.Sin(best) * 5} {-3.4f + Mathf.Cos(best) * 5}"));
        }
        Until(p, () => p.Screens == "screens: Game LevelComplete");
    }

    [Fact]
    public void PlayLevel_LoadsReloadsTurnsTheCannonAndFiresAlongIt()
    {
        var p = new Play();
        p.Run("tap Menu/Start", "tap PlayBall/Start", "tap ChapterSelect/Board/Chapters/Chapter1/1", "wait 1",
            "click UI Root/Scroll View/iPhone Grid/1");
        Assert.Equal("screens: Game", p.Screens);
        // Chapter 1's level shows Background1, not Background2.
        Assert.True(p.Find("Game/Background1").activeSelf);
        Assert.False(p.Find("Game/Background2").activeSelf);
        Assert.NotNull(p.Find("Level1(Clone)/Right/Pin"));
        Assert.Contains("sound canon_reload", p.Session.Output);
        var panelBall = BaseBallGenerator.instance.panelObjects[0];
        var ready = p.Find("Game/ReadyPosition").transform.position;
        // The loaded ball slides from its panel slot to ReadyPosition and must sit exactly there
        // within 3 s.
        Until(p, () => panelBall.position == ready, 3);
        // Level 1 starts with 5 balls and 2 pins.
        Assert.Equal((5, 2), (GM.totalBalls, GM.totalPins));

        BaseBallGenerator.instance.baseBalls[0] = Scene.Prefabs["NormalBall"];
        p.Run("press " + AtLeftPin);
        var canon = p.Find("Game/Canon").transform;
        Assert.Equal(10.3f, canon.eulerAngles.z, 1);                  // atan(0.8 / 4.4) to the left
        Assert.True(p.Find("TrajectoryDot(Clone)").transform.position.x < 0);
        p.Run("press 8 -3");
        Assert.Equal(330f, canon.eulerAngles.z, 1);                   // clamped at 30° right
        p.Run("press " + AtLeftPin);
        // Release fires; 0.06 s later the ball exists and has the cannon's speed.
        var fired = p.Run("release", "wait 0.06");
        Assert.Contains("sound canon_fire", fired);
        var velocity = p.Get<Rigidbody2D>("Level1(Clone)/NormalBall(Clone)").velocity;
        Assert.Equal(-18 * Mathf.Sin(10.3f * Mathf.Deg2Rad), velocity.x, 1);   // 18 units/s along the cannon (gravity bends y only)
        Assert.True(velocity.y > 15);
        // Firing uses one ball, and the BallsLeft label follows the count.
        Assert.Equal(4, GM.totalBalls);
        Assert.Equal("4", p.Text("Game/BallsLeft"));
    }

    [Fact]
    public void Hits_PinAndGlassScore_TheBoundaryKillsTheBallAndTheNextReloads()
    {
        var p = Open();
        p.Run("press " + AtLeftPin, "release", "wait 0.4");
        // A pin hit scores 2000 and shows a floating score of the same value.
        Assert.Equal("2000", p.Text("Game/Score"));
        Assert.Equal("2000", p.Text("Level1(Clone)/FlyingScore(Clone)"));
        var pin = p.Get<SpriteRenderer>("Level1(Clone)/Left/Pin");
        // The struck pin turns to pinDead but is still shown and counted; about a second later it
        // is hidden and totalPins drops to 1.
        Assert.Equal(("pinDead", true, 2), (pin.sprite.name, pin.enabled, GM.totalPins));
        p.Run("wait 1");
        Assert.Equal((false, 1), (pin.enabled, GM.totalPins));

        var ball = p.Get<NormalBall>("Level1(Clone)/NormalBall(Clone)");
        Until(p, () => ball.isDead, 5);                               // met the bottom boundary
        Assert.Equal("NormalBallDead", ball.GetComponent<SpriteRenderer>().sprite.name);
        // Output is counted from here so the reload sound found is the one after this ball died.
        int from = p.Session.Output.Count;
        Until(p, () => !GM.isBallGenerated, 4);
        Assert.Null(p.Find("Level1(Clone)/NormalBall(Clone)"));
        Assert.Contains("sound canon_reload", p.Session.Output.Skip(from));

        p.Run("press " + Away, "release", "wait 0.5");
        Assert.Equal("2400", p.Text("Game/Score"));                   // glass: 400
        Assert.Contains("sound glass_crack", p.Session.Output);
        Assert.True(p.Get<Glass>("Level1(Clone)/Right/Blocks/GlassBody/Glass").isDead);
        Until(p, () => !GM.isBallGenerated, 8);
        p.Run("press -6 -1", "release", "wait 0.5");                 // the left glass: the crack, a second on, is heard again
        // Each glass adds 400, and each crack plays its own sound.
        Assert.Equal(("2800", 2), (p.Text("Game/Score"), p.Session.Output.Count(l => l == "sound glass_crack")));
    }

    [Fact]
    public void Win_TalliesBallsLeft_ShowsStars_SavesHighScoreAndLevelStatuses()
    {
        var p = Open();
        Fire(p, AtLeftPin);
        Fire(p, AtRightPin);
        Assert.Equal("screens: Game", p.Screens);
        Until(p, () => p.Screens == "screens: Game LevelComplete");
        Assert.Equal("34000", p.Text("Game/Score"));                  // 4000 + 3 balls left × 10000
        // The 30000 bonus tallied in steps of 500 plays 30000 / 500 = 60 sounds.
        Assert.Equal(60, p.Session.Output.Count(l => l == "sound score_tally"));   // 500 a step
        Assert.Contains("sound levelCompleteSound", p.Session.Output);
        p.Run("wait 1.5");
        Assert.Equal(2, Stars(p));                                   // 3 of 5 is 60 %, not over it
        Assert.Equal(34000f, PlayerPrefs.GetFloat("ChapterHighScore1"));
        // Key "11" (chapter 1, level 1) is saved as 2 and the next level's key "12" as 1.
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("11"), PlayerPrefs.GetInt("12")));
    }

    [Fact]
    public void Fail_ShowsLevelFail_RetryPlaysAgain_ExitGoesToLevelSelect()
    {
        var p = Open();
        // Five shots away from the pins spend every ball without a win.
        for (int i = 0; i < 5; i++) Fire(p, Away);
        Assert.Equal("screens: Game LevelFail", p.Screens);
        Assert.Contains("sound levelFailSound", p.Session.Output);
        p.Run("tap LevelFail/Retry");
        Assert.Equal("screens: Game", p.Screens);
        Loaded(p);
        // Retry restores the full 5 balls and 2 pins.
        Assert.Equal((5, 2), (GM.totalBalls, GM.totalPins));
        for (int i = 0; i < 5; i++) Fire(p, Away);
        p.Run("tap LevelFail/Exit");
        Assert.Equal("screens: LevelSelect", p.Screens);
    }

    [Fact]
    public void AfterWin_ExitRetryContinue_PastTheLastLevelToTheNextChapter()
    {
        var p = Open(1, 14);
        Win(p);
        p.Run("tap LevelComplete/Exit");
        Assert.Equal("screens: LevelSelect", p.Screens);
        // Back on level select, the level is reopened by clicking its button after the grid
        // settles.
        p.Run("wait 1", "click UI Root/Scroll View/iPhone Grid/14");
        Loaded(p);
        Win(p);
        p.Run("tap LevelComplete/Retry");
        // Retry keeps the same level id.
        Assert.Equal(("screens: Game", 14), (p.Screens, GM.currentLevelId));
        Loaded(p);
        Assert.Equal((5, 2), (GM.totalBalls, GM.totalPins));
        Win(p);
        p.Run("tap LevelComplete/Continue");
        // Continue from level 14 opens level 15, which holds the boss.
        Assert.Equal(("screens: Game", 15), (p.Screens, GM.currentLevelId));
        Assert.NotNull(p.Find("BossLevel1(Clone)"));
        Loaded(p);
        BeatBoss(p);
        p.Run("tap LevelComplete/Continue");
        Assert.Equal("screens: ChapterSelect", p.Screens);
        // Beating the boss unlocks Chpater2, sets CurrentChapter to 2 and pages the board one
        // chapter left, to -13.
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("Chpater2"), PlayerPrefs.GetInt("CurrentChapter")));
        Assert.Equal(-13f, PlayerPrefs.GetFloat("ChapterPosition"));
        Assert.Equal(-13f, p.Find("ChapterSelect/Board/Chapters").transform.position.x);
        Assert.True(p.Find("ChapterSelect/Board/Chapters/Chapter2/2").activeSelf);
    }

    [Fact]
    public void Pause_StopsTime_ResumeStoreAndBack_RetryExit()
    {
        var p = Open();
        p.Run("press " + AtLeftPin, "release", "wait 0.3");          // two presses within 0.25 s would zoom
        var ball = p.Find("Level1(Clone)/NormalBall(Clone)").transform;
        var paused = p.Run("press " + PauseButton, "release");
        Assert.Equal(("screens: Game Pause", 0f), (p.Screens, Time.timeScale));
        Assert.Contains("sound exit_pause_sound", paused);
        var at = ball.position;
        p.Run("wait 1");
        // With timeScale 0 the ball does not move during the wait.
        Assert.Equal(at, ball.position);
        p.Run("tap Pause/Resume", "wait 0.1");
        Assert.Equal(("screens: Game", 1f), (p.Screens, Time.timeScale));
        Assert.NotEqual(at, ball.position);
        p.Run("wait 1");                                              // the pause and Resume taps made a double click: zoom

        p.Run("press " + PauseButton, "release", "tap Pause/Store");
        // The store opened from pause lists Store before Game; its Exit returns to the pause
        // screen, not to play.
        Assert.Equal("screens: Store Game", p.Screens);
        p.Run("tap Store/Exit");
        Assert.Equal("screens: Game Pause", p.Screens);
        p.Run("tap Pause/Retry");
        // Retry from pause sets time running again.
        Assert.Equal(("screens: Game", 1f), (p.Screens, Time.timeScale));
        Loaded(p);
        Assert.Equal((5, 2), (GM.totalBalls, GM.totalPins));
        var exit = p.Run("press " + PauseButton, "release", "tap Pause/Exit", "wait 1");   // the release readied the loaded ball's shot
        Assert.Equal(("screens: LevelSelect", 1f), (p.Screens, Time.timeScale));
        exit = exit.Concat(p.Run("click UI Root/Scroll View/iPhone Grid/1", "wait 2")).ToArray();
        // No exception is printed through the exit and the reopened level.
        Assert.DoesNotContain(exit, l => l.StartsWith("Exception"));
        Assert.Equal(5, GM.totalBalls);                               // the new level fires only on a release
    }

    [Fact]
    public void Dugout_SlidesDownAndUp_ABoughtBallBecomesTheNextShot()
    {
        var p = new Play();
        p.Run("tap Menu/Store", "tap Store/Items/EarthQuakeBall");
        // The purchase callback is called directly with a product id built from GM.GameName,
        // crediting five earthquake balls.
        GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = GM.GameName + ".earthquakeballsx5" });
        p.Run("tap Store/Exit", "tap PlayBall/Start", "tap ChapterSelect/Board/Chapters/Chapter1/1", "wait 1",
            "click UI Root/Scroll View/iPhone Grid/1");
        Loaded(p);
        var tray = p.Find("Game/DugOut").transform;
        Assert.Equal("5", p.Text("Game/DugOut/EarthQuakeCount"));
        p.Run("tap Game/DugOut", "wait 0.5");
        // One tap slides the dugout down to y 3; the next slides it back up to 7.5.
        Assert.Equal(3f, tray.position.y);
        var used = p.Run("tap Game/DugOut/EarthQuakeBall", "wait 0.3");
        Assert.Contains("sound switchSound", used);
        // Using a stored ball lowers the stored count and its label, but totalBalls stays 5.
        Assert.Equal((4, "4"), (PlayerPrefs.GetInt("EarthQuakeBall"), p.Text("Game/DugOut/EarthQuakeCount")));
        Assert.Equal(5, GM.totalBalls);
        p.Run("tap Game/DugOut", "wait 0.5");
        Assert.Equal(7.5f, tray.position.y);
        p.Run("press " + AtLeftPin, "release", "wait 0.1");
        Assert.NotNull(p.Find("Level1(Clone)/EarthQuake(Clone)"));
        // The next shot is the earthquake ball, not a NormalBall.
        Assert.Null(p.Find("Level1(Clone)/NormalBall(Clone)"));
    }

    [Fact]
    public void Restart_WithABallInFlight_ReloadsOnceAndTheLevelEndsWithItsBalls()
    {
        var p = Open();
        Fire(p, AtLeftPin);
        Assert.Equal((4, 1), (GM.totalBalls, GM.totalPins));
        p.Run("press " + Away, "release", "wait 0.5");               // a ball in flight
        // Restart while a ball is still flying reloads only once.
        var o = p.Run("tap Game/Restart", "wait 2");
        Assert.Equal("screens: Game", p.Screens);
        Assert.Contains("sound button_click", o);
        Assert.Single(o, l => l == "sound canon_reload");
        Assert.False(p.Find("Game/Restart").activeSelf);
        Assert.Equal((5, 2), (GM.totalBalls, GM.totalPins));
        // Restart brings back the pin the first shot downed.
        Assert.True(p.Get<SpriteRenderer>("Level1(Clone)/Left/Pin").enabled);
        Loaded(p);
        // After the restart, five misses still end the level in failure.
        for (int i = 0; i < 5; i++) Fire(p, Away);
        Until(p, () => p.Screens == "screens: Game LevelFail");
    }

    [Fact]
    public void Stars_ByBallsLeft_ThreeOverSixtyPercent_OneOverTen_NoneWhenTheLastBallDownsTheLastPin()
    {
        var p = Open();
        BaseBallGenerator.instance.baseBalls[0] = Scene.Prefabs["Bullet"];   // clears the pins: 4 of 5 left
        Win(p, Away);
        // 4 of 5 balls left is 80 %, over 60 %: three stars.
        Assert.Equal((3, 3), (GM.levelStar, Stars(p)));
        p.Run("tap LevelComplete/Retry");
        Loaded(p);
        Win(p, Away, Away, AtLeftPin, AtRightPin);                    // 1 of 5 left: 20 %
        Assert.Equal((1, 1), (GM.levelStar, Stars(p)));
        p.Run("tap LevelComplete/Retry");
        Loaded(p);
        Win(p, AtLeftPin, Away, Away, Away, AtRightPin);              // no pins and no balls left: a win
        // No balls left when the last pin falls still wins, with no star.
        Assert.Equal((0, 0), (GM.totalBalls, GM.levelStar));
    }

    [Fact]
    public void CheckLevel_PinsCountedBelowZero_NoBallsLeft_IsAWin()
    {
        var p = Open();
        (GM.totalBalls, GM.totalPins) = (0, -1);
        BaseBallGenerator.instance.CheckLevel();
        Until(p, () => p.Screens == "screens: Game LevelComplete");
    }

    [Fact]
    public void Continue_Chapter6_NineLeadsToTen_PastTenToChapterSelect()
    {
        // Chapter 6 is unlocked and paged to by setting ChapterPosition to -65.
        var p = Open(6, 9);
        Win(p);
        p.Run("tap LevelComplete/Continue");
        Assert.Equal(("screens: Game", 10), (p.Screens, GM.currentLevelId));
        Loaded(p);
        Win(p);
        p.Run("tap LevelComplete/Continue");
        Assert.Equal("screens: ChapterSelect", p.Screens);
        // Past level 10, Chpater7 is unlocked while CurrentChapter stays 6.
        Assert.Equal((1, 6), (PlayerPrefs.GetInt("Chpater7"), PlayerPrefs.GetInt("CurrentChapter")));
        Assert.Equal(-65f, PlayerPrefs.GetFloat("ChapterPosition"));  // already at the last page
    }

    [Fact]
    public void DugOutBall_NoneStored_ChangesNothing()
    {
        var p = Open();
        // With no earthquake balls stored, the tap plays no sound and stores no key.
        var o = p.Run("tap Game/DugOut", "wait 0.5", "tap Game/DugOut/EarthQuakeBall");
        Assert.DoesNotContain("sound switchSound", o);
        Assert.False(PlayerPrefs.HasKey("EarthQuakeBall"));
        Assert.Equal("0", p.Text("Game/DugOut/EarthQuakeCount"));
        // The queue keeps only NormalBalls and the ball count is unchanged.
        Assert.All(BaseBallGenerator.instance.baseBalls, b => Assert.Equal("NormalBall", b.name));
        Assert.Equal(5, GM.totalBalls);
    }

    [Fact]
    public void PauseButton_IgnoresClicksWhilePausedAndOnceTheGameIsOver()
    {
        var p = Open();
        Fire(p, AtLeftPin);
        // The second shot's ball is in flight when the game is paused.
        p.Run("press " + AtRightPin, "release", "wait 0.3", "press " + PauseButton, "release");
        // A pause click while already paused plays no sound and changes no screen.
        var again = p.Run("press " + PauseButton, "release");
        Assert.DoesNotContain("sound exit_pause_sound", again);
        Assert.Equal(("screens: Game Pause", 0f), (p.Screens, Time.timeScale));
        p.Run("tap Pause/Resume");
        Until(p, () => Over);                                         // won: the score tallies
        var over = p.Run("press " + PauseButton, "release");
        Assert.DoesNotContain("sound exit_pause_sound", over);
        // Once the game is over the pause button does nothing, and time keeps running.
        Assert.Equal(("screens: Game", 1f), (p.Screens, Time.timeScale));
    }
}
