/*
 * Drives the menu flow end to end through the Play helper. Each test builds a fresh Play and feeds
 * it tap, click, drag, press, release and wait commands. It then checks the active screens line,
 * PlayerPrefs values, sprite names, active flags and x positions. Keys written before the first
 * Run shape what the chapter and level screens show, so they are set before navigating. Run
 * returns only the lines printed by its own commands, so asserts on its result see just that
 * step's output.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Passed whole to Run, which runs the taps in order: Menu/Start opens PlayBall, and
    /// PlayBall/Start then opens ChapterSelect.
    /// </summary>
    static readonly string[] ToChapters = { "tap Menu/Start", "tap PlayBall/Start" };
    /// <summary>
    /// Chapters is the board whose x position the paging tests read. Grid ends with a slash so a
    /// level number can be appended, as in Grid + "2".
    /// </summary>
    const string Chapters = "ChapterSelect/Board/Chapters", Grid = "UI Root/Scroll View/iPhone Grid/";

    /// <summary>
    /// Each helper looks the path up again on every call, so a read after a Run sees the scene as
    /// it is at that moment.
    /// </summary>
    static float X(Play p, string path) => p.Find(path).transform.position.x;
    static string Sprite(Play p, string path) => p.Get<SpriteRenderer>(path).sprite.name;
    static bool On(Play p, string path) => p.Find(path).activeSelf;

    /// <summary>
    /// Compares both Instruction arrow sprites, previous first, so each expected pair reads as the
    /// enabled or disabled state of the two ends.
    /// </summary>
    static void AssertArrows(Play p, string previous, string next)
    {
        Assert.Equal(previous, Sprite(p, "Instruction/Previous"));
        Assert.Equal(next, Sprite(p, "Instruction/Next"));
    }

    [Fact]
    public void MenuStart_OpensPlayBall_SoundOnFirstRun()
    {
        var p = new Play();
        // The returned lines cover this tap only. The order check below uses the whole
        // Session.Output instead, because it compares positions of two sound lines.
        var outLines = p.Run("tap Menu/Start");
        Assert.Equal("screens: PlayBall", p.Screens);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Contains("sound tap_to_start", outLines);
        Assert.True(p.Session.Output.IndexOf("sound menubgSound") < p.Session.Output.IndexOf("sound tap_to_start"));
    }

    [Fact]
    public void SoundToggle_PausesThenPlaysMenuMusic_SpriteFollows()
    {
        var p = new Play();
        var music = AudioManager.instance.menubgSound;
        // On a fresh Play the first tap moves Sound from 1 to 0 and the second moves it back. Each
        // step is checked on the pref, on the same music source's playing state and on the button
        // sprite.
        p.Run("tap Menu/Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.False(music.isPlaying);
        Assert.Equal("soundOff", Sprite(p, "Menu/Sound"));
        p.Run("tap Menu/Sound");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(music.isPlaying);
        Assert.Equal("soundOn", Sprite(p, "Menu/Sound"));
    }

    [Fact]
    public void PlayBall_OpensChapterSelect()
    {
        var p = new Play();
        p.Run("tap Menu/Start");
        Assert.Contains("sound button_click", p.Run("tap PlayBall/Start"));
        Assert.Equal("screens: ChapterSelect", p.Screens);
    }

    [Fact]
    public void ChapterProgress_HighScores_Doors_Stars()
    {
        var p = new Play();
        // Keys such as "11" join a chapter number and a level number, as in the c + "1" loop
        // further down. Value 2 on "11" lights star 1 of chapter 1.
        PlayerPrefs.SetFloat("ChapterHighScore3", 12000f);
        PlayerPrefs.SetInt("11", 2);
        p.Run(ToChapters);
        // A stored high score of 12000 shows as "12000", and a chapter with no stored score shows
        // "0".
        Assert.Equal("12000", p.Text("ChapterSelect/HighScore3"));
        Assert.Equal("0", p.Text("ChapterSelect/HighScore1"));
        // With no Chpater keys set, chapter 1 has its door off and its start on, while chapter 2
        // has its door on and its start hidden.
        Assert.False(On(p, Chapters + "/Chapter1/Door"));
        Assert.True(On(p, Chapters + "/Chapter1/1"));
        Assert.True(On(p, Chapters + "/Chapter2/Door"));
        Assert.False(On(p, Chapters + "/Chapter2/2"));
        Assert.True(On(p, Chapters + "/Chapter1/stars/1"));
        Assert.False(On(p, Chapters + "/Chapter1/stars/2"));
    }

    [Fact]
    public void ChapterPaging_ButtonPagesStay_TapsIgnoredInTheTween_DragPages_ShownPageKept()
    {
        var p = new Play();
        p.Run(ToChapters);
        // The second Next lands while the first page move is still running. The board still ends
        // one 11-unit page over, at -11 rather than -22, so taps during the tween are dropped.
        p.Run("tap ChapterSelect/Next", "wait 0.26", "tap ChapterSelect/Next", "wait 0.16");
        Assert.Equal(-11f, X(p, Chapters), 2);       // 0.5 s after the first tap
        p.Run("wait 1");
        Assert.Equal(-11f, X(p, Chapters), 2);       // stays, and the second tap was ignored
        p.Run("tap ChapterSelect/Previous", "wait 1");
        Assert.Equal(0f, X(p, Chapters), 2);
        // A drag of -3 moves the board one 13-unit step, unlike the 11-unit button step. The next
        // button tap counts from there: -13 - 11 = -24.
        p.Run("drag ChapterSelect/Board -3", "wait 1");
        Assert.Equal(-13f, X(p, Chapters), 2);
        p.Run("tap ChapterSelect/Next", "wait 1");
        Assert.Equal(-24f, X(p, Chapters), 2);
        // Back stores the board x as ChapterPosition, and reopening chapter select restores that
        // position.
        p.Run("tap ChapterSelect/Back");
        Assert.Equal(-24f, PlayerPrefs.GetFloat("ChapterPosition"));
        p.Run("tap PlayBall/Start", "wait 1");
        Assert.Equal(-24f, X(p, Chapters), 2);
    }

    [Fact]
    public void ChapterStart_OpensLevelSelect_BackToPlayBall()
    {
        var p = new Play();
        p.Run(ToChapters);
        p.Run("tap ChapterSelect/Back");
        Assert.Equal("screens: PlayBall", p.Screens);
        // Back returns to PlayBall, and its Start reopens chapter select before the chapter 1
        // start is tapped.
        p.Run("tap PlayBall/Start", "tap ChapterSelect/Board/Chapters/Chapter1/1");
        Assert.Equal("screens: LevelSelect", p.Screens);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentChapter"));
        Assert.Equal(1, GameManager.instance.currentChapterId);
    }

    [Fact]
    public void LevelSelect_GridAndLocks_LockedDoesNothing_Level1OpensGame()
    {
        var p = new Play();
        p.Run(ToChapters);
        p.Run("tap ChapterSelect/Board/Chapters/Chapter1/1");
        Assert.True(On(p, "LevelSelect/Background1"));
        Assert.False(On(p, "LevelSelect/Background2"));
        Assert.True(On(p, "UI Root/Scroll View/iPhone Grid"));
        Assert.False(On(p, "UI Root/Scroll View/Grid"));
        // At this point every chapter's level-1 key reads 1. Grid cell 1 shows levelUnlocked and
        // cell 2 shows levelLocked.
        for (int c = 1; c <= 6; c++) Assert.Equal(1, PlayerPrefs.GetInt(c + "1"));
        Assert.Equal("levelUnlocked", p.Get<UI2DSprite>(Grid + "1").sprite2D.name);
        Assert.Equal("levelLocked", p.Get<UI2DSprite>(Grid + "2").sprite2D.name);
        p.Run("click " + Grid + "1");                 // within the first second: ignored
        Assert.Equal("screens: LevelSelect", p.Screens);
        p.Run("click LevelSelect/Back");
        Assert.Equal("screens: ChapterSelect", p.Screens);
        // Reopening and waiting 1 s gets past the first-second guard, so only the lock keeps the
        // click on level 2 from leaving LevelSelect.
        p.Run("tap ChapterSelect/Board/Chapters/Chapter1/1", "wait 1", "click " + Grid + "2");
        Assert.Equal("screens: LevelSelect", p.Screens);
        p.Run("click " + Grid + "1");
        Assert.Equal("screens: Game", p.Screens);
        Assert.Equal(1, GameManager.instance.currentLevelId);
    }

    [Fact]
    public void Tutorial_IntroPictures_PagesAndExitsToChapterSelect()
    {
        var p = new Play();
        p.Run(ToChapters);
        // With the board still at 0, the tutorial opens on the intro pictures with only the
        // previous arrow disabled.
        p.Run("tap ChapterSelect/Tutorial");
        Assert.Equal("screens: Instruction", p.Screens);
        Assert.Equal("intro1", Sprite(p, "Instruction/Picture"));
        AssertArrows(p, "previousDisabled", "nextEnabled");
        p.Run("tap Instruction/Next");
        Assert.Equal("intro2", Sprite(p, "Instruction/Picture"));
        AssertArrows(p, "previousEnabled", "nextEnabled");
        p.Run("tap Instruction/Previous");
        Assert.Equal("intro1", Sprite(p, "Instruction/Picture"));
        p.Run("tap Instruction/Exit");
        Assert.Equal("screens: ChapterSelect", p.Screens);
    }

    [Fact]
    public void Store_RefusedPurchaseAddsNothing_PagerPages_ExitToPlayBall()
    {
        var p = new Play();
        p.Run("tap Menu/Store");
        Assert.Equal("screens: Store", p.Screens);
        var lines = p.Run("tap Store/Items/EarthQuakeBall");
        Assert.Contains("sound purchase", lines);
        // On a fresh Play the purchase is refused. A purchaseFailedEvent line is printed and the
        // EarthQuakeBall count stays 0.
        Assert.Contains(lines, l => l.StartsWith("purchaseFailedEvent"));
        Assert.Equal(0, PlayerPrefs.GetInt("EarthQuakeBall"));
        // The store pager moves in the same 13-unit drag step as the chapter board.
        p.Run("drag Store/Items -3", "wait 1");
        Assert.Equal(-13f, X(p, "Store/Items"), 2);
        p.Run("tap Store/Exit");
        Assert.Equal("screens: PlayBall", p.Screens);
    }

    [Fact]
    public void ChapterDoor_OpensOnlyWhenChpaterIs1_ClosedStartIgnoresTaps()
    {
        var p = new Play();
        // Only a Chpater value of 1 opens a door. Chapter 3 set to 2 keeps its door on, and
        // chapter 2 with no key has its sprite renderer disabled.
        PlayerPrefs.SetInt("Chpater3", 2);
        p.Run(ToChapters);
        Assert.True(On(p, Chapters + "/Chapter3/Door"));
        Assert.False(p.Get<SpriteRenderer>(Chapters + "/Chapter2").enabled);
        var lines = p.Run("tap ChapterSelect/Board/Chapters/Chapter2/2");
        // Tapping a closed chapter's start prints only the screens line and writes no
        // CurrentChapter key.
        Assert.Equal(new[] { "screens: ChapterSelect" }, lines);
        Assert.False(PlayerPrefs.HasKey("CurrentChapter"));
        p.Run("tap ChapterSelect/Back");
        // Set between visits, so this checks that chapter select reads the key again each time it
        // opens.
        PlayerPrefs.SetInt("Chpater2", 1);
        p.Run("tap PlayBall/Start");
        Assert.False(On(p, Chapters + "/Chapter2/Door"));
        Assert.True(p.Get<SpriteRenderer>(Chapters + "/Chapter2").enabled);
        p.Run("tap ChapterSelect/Board/Chapters/Chapter2/2");
        Assert.Equal("screens: LevelSelect", p.Screens);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentChapter"));
    }

    [Fact]
    public void ChapterStars_OnlyStatus2_RefreshedOnReopen()
    {
        var p = new Play();
        // Only status 2 lights a star: "12" at 1 leaves star 2 off and "13" at 2 turns star 3 on.
        // Swapping the values between visits swaps the stars.
        PlayerPrefs.SetInt("12", 1);
        PlayerPrefs.SetInt("13", 2);
        p.Run(ToChapters);
        Assert.False(On(p, Chapters + "/Chapter1/stars/2"));
        Assert.True(On(p, Chapters + "/Chapter1/stars/3"));
        p.Run("tap ChapterSelect/Back");
        PlayerPrefs.SetInt("12", 2);
        PlayerPrefs.SetInt("13", 1);
        p.Run("tap PlayBall/Start");
        Assert.True(On(p, Chapters + "/Chapter1/stars/2"));
        Assert.False(On(p, Chapters + "/Chapter1/stars/3"));
    }

    [Fact]
    public void LevelSelect_Chapter6_TenBalls_CompletedLevelPlayable()
    {
        var p = new Play();
        PlayerPrefs.SetInt("Chpater6", 1);
        PlayerPrefs.SetInt("62", 2);
        // ChapterPosition -65 places the board at chapter 6 when it opens, so chapter 6's start
        // can be tapped without paging.
        PlayerPrefs.SetFloat("ChapterPosition", -65f);
        p.Run(ToChapters);
        p.Run("tap ChapterSelect/Board/Chapters/Chapter6/6");
        Assert.True(On(p, "LevelSelect/Background6"));
        // Chapter 6 shows ten level cells. Status 2 on "62" shows levelCompleted, and that level
        // still opens the game.
        Assert.True(On(p, Grid + "10"));
        Assert.False(On(p, Grid + "11"));
        Assert.Equal("levelCompleted", p.Get<UI2DSprite>(Grid + "2").sprite2D.name);
        p.Run("wait 1", "click " + Grid + "2");
        Assert.Equal("screens: Game", p.Screens);
        Assert.Equal(2, GameManager.instance.currentLevelId);
    }

    [Fact]
    public void Tutorial_BoardPastMinus52_BonusPictures_ArrowsAtEnds()
    {
        var p = new Play();
        p.Run(ToChapters);
        // Four 13-unit drags put the board at -52, which still selects the intro pictures. A fifth
        // drag reaches -65 and switches the tutorial to the bonus set.
        for (int i = 0; i < 4; i++) p.Run("drag ChapterSelect/Board -3");
        p.Run("tap ChapterSelect/Tutorial");           // board at -52: not past it
        Assert.Equal("intro1", Sprite(p, "Instruction/Picture"));
        p.Run("tap Instruction/Previous");             // clamped at the first
        Assert.Equal("intro1", Sprite(p, "Instruction/Picture"));
        // Four Next taps from intro1 stop at intro4, so the last tap is clamped.
        for (int i = 0; i < 4; i++) p.Run("tap Instruction/Next");
        Assert.Equal("intro4", Sprite(p, "Instruction/Picture"));
        AssertArrows(p, "previousEnabled", "nextDisabled");
        p.Run("tap Instruction/Exit", "drag ChapterSelect/Board -3", "tap ChapterSelect/Tutorial");
        Assert.Equal(-65f, X(p, Chapters));
        Assert.Equal("bonus1", Sprite(p, "Instruction/Picture"));
        AssertArrows(p, "previousDisabled", "nextEnabled");
    }

    [Fact]
    public void Tutorial_FromStore_PictureByPagerPlace_SingleDisablesBoth_ExitToStore()
    {
        var p = new Play();
        // From Store the picture set follows the pager position: earthQuake1 at 0, blackHole1 at
        // -13 with both arrows disabled for a single picture, and bonus1 once two more drags clamp
        // it at -22.
        p.Run("tap Menu/Store", "tap Store/Tutorial");
        Assert.Equal("earthQuake1", Sprite(p, "Instruction/Picture"));
        p.Run("tap Instruction/Exit");
        Assert.Equal("screens: Store", p.Screens);
        p.Run("drag Store/Items -3", "wait 1", "tap Store/Tutorial");
        Assert.Equal("blackHole1", Sprite(p, "Instruction/Picture"));
        AssertArrows(p, "previousDisabled", "nextDisabled");
        p.Run("tap Instruction/Exit", "drag Store/Items -3", "drag Store/Items -3", "wait 1", "tap Store/Tutorial");
        Assert.Equal("bonus1", Sprite(p, "Instruction/Picture"));
    }

    [Fact]
    public void ChapterBoard_ClampedMinus65To0_ByButtonsAndDrags()
    {
        var p = new Play();
        p.Run(ToChapters);
        // Previous at 0 and a positive drag both leave the board at 0. Six 13-unit drags would
        // reach -78 but stop at -65, and Next there does not move it.
        p.Run("tap ChapterSelect/Previous", "wait 0.46");
        Assert.Equal(0f, X(p, Chapters), 2);
        p.Run("drag ChapterSelect/Board 3", "wait 1");
        Assert.Equal(0f, X(p, Chapters), 2);
        for (int i = 0; i < 6; i++) p.Run("drag ChapterSelect/Board -3");
        p.Run("wait 2");
        Assert.Equal(-65f, X(p, Chapters), 2);
        p.Run("tap ChapterSelect/Next", "wait 0.46");
        Assert.Equal(-65f, X(p, Chapters), 2);
    }

    [Fact]
    public void StorePager_ClampedMinus22To0()
    {
        var p = new Play();
        // A positive drag keeps the store pager at 0, and two negative drags stop at -22 rather
        // than -26.
        p.Run("tap Menu/Store", "drag Store/Items 3", "wait 1");
        Assert.Equal(0f, X(p, "Store/Items"), 2);
        p.Run("drag Store/Items -3", "drag Store/Items -3", "wait 1");
        Assert.Equal(-22f, X(p, "Store/Items"), 2);
    }

    [Fact]
    public void Store_FromPause_PurchaseCreditsOnlyAsker_ExitToPauseWithCounts()
    {
        var p = new Play();
        p.Run(ToChapters);
        // Opens chapter 1 level 1, then a press and release at (-7.3, 4.3) comes before
        // Pause/Store. The screens line then lists Store and Game.
        p.Run("tap ChapterSelect/Board/Chapters/Chapter1/1", "wait 1", "click " + Grid + "1", "press -7.3 4.3", "release", "tap Pause/Store");
        Assert.Equal("screens: Store Game", p.Screens);
        p.Run("tap Store/Items/EarthQuakeBall");
        string game = GameManager.instance.GameName;
        // Calls the success handler directly with product ids built from GameName. Only the
        // earthquake product, the one the tap asked for, adds 5; the black hole product adds
        // nothing.
        GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = game + ".earthquakeballsx5" });
        GoogleIABManager.purchaseSucceeded(new GooglePurchase { productId = game + ".blackholeballsx5" });
        Assert.Equal(5, PlayerPrefs.GetInt("EarthQuakeBall"));
        Assert.Equal(0, PlayerPrefs.GetInt("BlackHoleBall"));
        Assert.Equal(0, PlayerPrefs.GetInt("LightBall"));
        // The dugout count stays "0" while Store is open and shows "5" only after Exit returns to
        // Game with Pause.
        Assert.Equal("0", p.Text("Game/DugOut/EarthQuakeCount"));
        p.Run("tap Store/Exit");
        Assert.Equal("screens: Game Pause", p.Screens);
        Assert.Equal("5", p.Text("Game/DugOut/EarthQuakeCount"));
    }
}
