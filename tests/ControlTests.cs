/*
 * Drives the game through Play's scripted commands (taps, presses, moves, touches, keys and waits)
 * and checks batting, the escape key, double-click and pinch zoom, screen fitting, the pause
 * button's rect and the tools scene. InLevel and BallInFlight walk the menus into chapter 1, level
 * 1 and set the first queued ball to a NormalBall so shots repeat exactly. Most other tests build
 * a new Play of their own. Results are read from Play's output lines, its Screens string, the main
 * camera's orthographic size, Time.timeScale and objects found by hierarchy path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Batting, the back key, zooms, screen fitting and the tools scene.</summary>
public class ControlTests
{
    /// <summary>
    /// The fired ball's path; it exists only after a release, so Get on it must come after a shot.
    /// </summary>
    const string Ball = "Level1(Clone)/NormalBall(Clone)";

    /// <summary>
    /// Menu, play, chapter and level are tapped in that order, with a one-second wait before the
    /// level grid is clicked; baseBalls[0] is replaced between the two Run calls so the level's
    /// first shot is a NormalBall.
    /// </summary>
    static Play InLevel(string then = "wait 1.5")
    {
        var p = new Play();
        p.Run("tap Menu/Start", "tap PlayBall/Start", "tap ChapterSelect/Board/Chapters/Chapter1/1", "wait 1",
            "click UI Root/Scroll View/iPhone Grid/1");
        BaseBallGenerator.instance.baseBalls[0] = Player.Scene.Prefabs["NormalBall"];
        p.Run(then);
        return p;
    }

    /// <summary>Fires 30° left (clear of pins and blocks for ~0.35 s), then presses low at the left
    /// (no rope, no double-click) once the ball flies.</summary>
    static (Play, Rigidbody2D) BallInFlight()
    {
        var p = InLevel();
        // The second press starts the swipe that the batting tests continue with moves; it comes
        // 0.26 s after the release, later than the two presses of a double click.
        p.Run("press -8 -2", "release", "wait 0.26", "press -8 -3.2");
        return (p, p.Get<Rigidbody2D>(Ball));
    }

    // Where the ball will be in the next frame.
    static string MoveOnto(Rigidbody2D ball)
    {
        // Predicts one 0.02 s step without gravity: a ball at (-4, 0) moving (-9, 20) gives
        // (-4.18, 0.4), so the move lands where the ball will be.
        Vector3 at = ball.transform.position + (Vector3)ball.velocity * 0.02f;
        return $"move {at.x} {at.y}";
    }

    /// <summary>
    /// Drops the screen-list lines so only what the swipe scripts print is compared.
    /// </summary>
    static string[] Said(string[] lines) => lines.Where(l => !l.StartsWith("screens:")).ToArray();

    /// <summary>
    /// The zoom the camera tests read; 5 is the size every zoom test starts and ends at.
    /// </summary>
    static float Size => Camera.main.orthographicSize;

    [Fact]
    public void Batting_SwipeStrikesFlyingBallOnce()
    {
        var (p, ball) = BallInFlight();
        // Fired 30° left, the ball is moving left at more than 8 units/s before it is struck.
        Assert.True(ball.velocity.x < -8);
        // The strike's force joins the velocity at the next physics step.
        var lines = p.Run(MoveOnto(ball), "move -6 -3.2");
        Assert.True(ball.velocity.x > 3 && ball.velocity.y > 20, "struck up and right: " + ball.velocity);
        // After one strike the ball stops accepting swipes, which keeps the hit single.
        Assert.False(ball.GetComponent<BaseBallBase>().isAllowSwype);
        Vector2 v = ball.velocity;
        lines = lines.Concat(p.Run(MoveOnto(ball))).ToArray();
        // A step with no strike leaves x alone and lowers y by gravity times the step: 9.81 × 0.02
        // = 0.1962.
        Assert.Equal(v.x, ball.velocity.x, 3);
        Assert.Equal(v.y - 9.81f * 0.02f, ball.velocity.y, 3);
        // Lines from both runs are joined, so a second hit sound in the follow-up frame would fail
        // here.
        Assert.Single(lines, "sound bat_hit");
    }

    [Fact]
    public void Batting_SwipeMissingBall_StrikesNothing()
    {
        var (p, ball) = BallInFlight();
        // A swipe well right of the ball never reaches it, so the launch speed of about -9 in x
        // survives and the ball can still be struck.
        var lines = p.Run("move 5 0", "move 6 1", "release");
        Assert.Equal(-9, ball.velocity.x, 0);
        Assert.True(ball.GetComponent<BaseBallBase>().isAllowSwype);
        Assert.DoesNotContain("sound bat_hit", lines);
    }

    [Fact]
    public void BackKey_GameToLevelSelectToMenuThenQuits()
    {
        var p = InLevel("wait 0.1");
        // Each escape goes back one screen: game to level select, then to the menu, then a quit
        // request.
        Assert.Equal("screens: LevelSelect", p.Run("key escape").Last());
        Assert.Equal("screens: Menu", p.Run("key escape").Last());
        Assert.Equal("quit", p.Run("key escape").Last());
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BackKey_OnPlayBall_ChangesNothing()
    {
        var p = new Play();
        // On PlayBall, escape leaves the screen list as it is and requests no quit.
        p.Run("tap Menu/Start", "key escape");
        Assert.Equal("screens: PlayBall", p.Screens);
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void DoubleClick_FreezesAndZoomsOutTo10_ThenBackTo5()
    {
        var p = InLevel("wait 0.1");
        // Two press-release pairs with no wait between them make a double click.
        p.Run("press 0 0", "release", "press 0 0", "release", "wait 0.2");
        Assert.Equal(0, Time.timeScale);
        p.Run("wait 0.1");
        // The size has moved from 5 toward 10 while timeScale is still 0, so the zoom runs while
        // game time is stopped.
        Assert.Equal(5.75f, Size, 3);
        Assert.Equal(0, Time.timeScale);
        p.Run("wait 1");
        // Time resumes only when the zoom has reached 10.
        Assert.Equal(10, Size);
        Assert.Equal(1, Time.timeScale);
        // Under 1.25 s of game time since the reload: these releases fire nothing.
        p.Run("press 0 0", "release", "press 0 0", "release", "wait 0.2", "wait 0.1");
        // The second double click zooms from 10 back toward 5, again with time frozen, and
        // afterwards the camera follows again.
        Assert.Equal(9.25f, Size, 3);
        Assert.Equal(0, Time.timeScale);
        p.Run("wait 1");
        Assert.Equal(5, Size);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.instance.stopCameraFollow);
    }

    [Fact]
    public void DoubleClick_PressesTooFarApart_DoNothing()
    {
        var p = InLevel("wait 0.1");
        // A 0.3 s gap between the clicks is too long for a double click, so size and time stay
        // unchanged.
        p.Run("press 0 0", "release", "wait 0.3", "press 0 0", "release", "wait 0.5");
        Assert.Equal(5, Size);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PinchZoom_SpreadSmallerPinchLarger_DoubleTapRestores()
    {
        var p = new Play();
        // Two fingers spreading from 2 to 4 units apart take the size from 5 to 4.5.
        p.Run("touch began -1 0 1 0", "touch moved -2 0 2 0");
        Assert.Equal(4.5f, Size);
        // Each moving frame changes the size by 0.5, so the next spread gives 4; the lone tap
        // after the gesture does not restore it.
        p.Run("touch moved -3 0 3 0", "touch ended", "wait 0.5", "touch began 0 0", "touch ended");
        Assert.Equal(4, Size);
        // A second tap within the window is a double tap, which puts the size back to 5.
        p.Run("touch began 0 0", "touch ended", "wait 0.5");
        Assert.Equal(5, Size);
        // Pinching in over two moving frames raises the size by 1, to 6.
        p.Run("touch began -3 0 3 0", "touch moved -2 0 2 0", "touch moved -1 0 1 0", "touch ended");
        Assert.Equal(6, Size);
        // The restore happens on the second touch's start, before it ends.
        p.Run("wait 0.5", "touch began 0 0", "touch ended", "touch began 0 0");
        Assert.Equal(5, Size);
    }

    [Fact]
    public void ScreenFitting_StretchersViewportAndGridAnchor()
    {
        var p = new Play();
        // One frame lets the stretchers and anchors run before their results are read.
        p.Run("wait 0.02");
        // The view is 10 high, 17.75 wide; the backgrounds' sprites are 20.48 × 15.36.
        Vector3 menu = p.Find("Menu/Background").transform.localScale;
        // 17.75 / 20.48 ≈ 0.8667 in x and 10 / 15.36 ≈ 0.6510 in y: the menu background is fitted
        // to the view on both axes.
        Assert.Equal(17.75f / 20.48f, menu.x, 4);
        Assert.Equal(10 / 15.36f, menu.y, 4);
        // Anchors at (-6, 4) and (6, -2) seen by the main camera (0, 0.6, size 5).
        var ui = p.Get<Camera>("UI Camera");
        // With the view from -8.875 to 8.875 and -4.4 to 5.6, x = -6 is (2.875 / 17.75) × 1136 =
        // 184 pixels in; y = -2 is (-2 + 4.4) / 10 = 0.24 and y = 4 is 0.84, a height of 0.6.
        Assert.Equal(184 / 1136f, ui.rect.x, 4);
        Assert.Equal(0.24f, ui.rect.y, 4);
        Assert.Equal(768 / 1136f, ui.rect.width, 4);
        Assert.Equal(0.6f, ui.rect.height, 4);
        Assert.Equal(0.6f, ui.orthographicSize, 4);

        p.Run("tap Menu/Start", "tap PlayBall/Start", "tap ChapterSelect/Board/Chapters/Chapter1/1", "wait 1.9");
        var anchor = p.Get<UIAnchor>("UI Root/Scroll View/iPhone Grid");
        // Still enabled 1.9 s after the chapter tap and disabled by 2.1 s: the grid's anchor
        // positions it for a short time, then switches itself off.
        Assert.True(anchor.enabled);
        p.Run("wait 0.2");
        Assert.False(anchor.enabled);

        p.Run("click UI Root/Scroll View/iPhone Grid/1", "wait 0.1");
        Vector3 level = p.Find("Level1(Clone)/Background").transform.localScale;
        Assert.Equal(17.75f / 20.48f, level.x, 4);
        // The level background is stretched in x only; its y scale stays 1.
        Assert.Equal(1, level.y);
    }

    [Fact]
    public void PauseButton_RectScaledFrom1024x768()
    {
        var p = InLevel("wait 0.1");
        // Pixel (101, 141 from the top): inside the unscaled rect (50, 50, 75, 100), outside the
        // scaled one (55.5, 41.7, 83.2, 83.3).
        p.Run("press -7.3 3.4", "release", "wait 0.3");
        Assert.Equal("screens: Game", p.Screens);
        // Pixel (130, 115): inside the scaled rect only (x past 125; y past 104 without the 1136 extra).
        var lines = p.Run("press -6.85 3.8", "release");
        // The pause press stops time and plays the pause sound.
        Assert.Equal("screens: Game Pause", p.Screens);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("sound exit_pause_sound", lines);
    }

    [Fact]
    public void AspectRatio_SmallestWholeRatio()
    {
        // Each pair is divided by its greatest common divisor: 1136 × 640 by 16 gives 71 × 40,
        // 1024 × 768 by 256 gives 4 × 3, 1920 × 1080 by 120 gives 16 × 9.
        Assert.Equal(new Vector2(71, 40), AspectRatio.GetAspectRatio(1136, 640));
        Assert.Equal(new Vector2(4, 3), AspectRatio.GetAspectRatio(1024, 768));
        Assert.Equal(new Vector2(16, 9), AspectRatio.GetAspectRatio(new Vector2(1920, 1080)));
    }

    [Fact]
    public void SwipeDetectors_PrintDirections()
    {
        var p = new Play(tools: true);
        // In the tools scene a mouse drag prints one lowercase direction; a touch swipe prints a
        // lowercase and an uppercase one.
        Assert.Equal(new[] { "right" }, Said(p.Run("press 0 0", "move 2 0", "release")));
        Assert.Equal(new[] { "up", "UP" }, Said(p.Run("touch began 0 0", "touch moved 0 2", "touch ended")));
    }

    [Fact]
    public void ToolsLevel_GlassAndPinsFromLevel1Xml()
    {
        var p = new Play(tools: true);
        p.Run("wait 0.02");
        // Positions of every object with the tag, as x,y strings sorted so the result does not
        // depend on scene order.
        string At(string tag) => string.Join(" ", GameObject.FindGameObjectsWithTag(tag)
            .Select(g => g.transform.position).Select(v => $"{v.x},{v.y}").OrderBy(s => s));
        // The bundled Level1 places four glass blocks and two pins, mirrored about x = 0.
        Assert.Equal("-3,-1 -3,0 3,-1 3,0", At("Glass"));
        Assert.Equal("-3,1 3,1", At("Pin"));

        // A level file in the data folder takes the place of the bundled one.
        System.IO.Directory.CreateDirectory(Application.persistentDataPath);
        try
        {
            System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "Level1"),
                "<Blocks><block><name>Glass</name><X>2</X><Y>-2</Y></block></Blocks>");
            // A new Play reads the level again; the override has one glass and no pin, so the
            // bundled pins disappear entirely.
            p = new Play(tools: true);
            p.Run("wait 0.02");
            Assert.Equal("2,-2", At("Glass"));
            Assert.Equal("", At("Pin"));
        }
        finally { System.IO.Directory.Delete(Application.persistentDataPath, true); }
    }

    [Fact]
    public void MySwipeDetector_NeedsOverOneUnitPerAxis()
    {
        var p = new Play(tools: true);
        // 0.9 per axis is under the one-unit threshold and prints nothing; 1.1 on both axes prints
        // both, down first.
        Assert.Empty(Said(p.Run("press 0 0", "move 0.9 -0.9", "release")));
        Assert.Equal(new[] { "down", "right" }, Said(p.Run("press 0 0", "move 1.1 -1.1", "release")));
    }

    [Fact]
    public void TouchSwipes_SwipeDetectorOver50px_SwipeScriptOver50pxUnderHalfSecond()
    {
        var p = new Play(tools: true);
        // 64 px a unit: 0.75 is 48 px, 0.8 is 51.2 px.
        Assert.Empty(Said(p.Run("touch began 0 0", "touch moved 0.75 0", "touch ended", "wait 0.5")));
        Assert.Equal(new[] { "right", "RIGHT" }, Said(p.Run("touch began 0 0", "touch moved 0.8 0", "touch ended", "wait 0.5")));
        // Diagonal: the detector names both axes, the script the larger one.
        Assert.Equal(new[] { "down", "right", "DOWN" }, Said(p.Run("touch began 0 0", "touch moved 0.8 -2", "touch ended", "wait 0.5")));
        // Slow: only the detector.
        Assert.Equal(new[] { "left" }, Said(p.Run("touch began 0 0", "touch moved -2 0", "wait 0.5", "touch ended")));
    }

    [Fact]
    public void MyPinchZoom_ClampsToHalfAndDouble_OppositeGestureSnapsTo5()
    {
        var p = new Play();
        p.Run("touch began -1 0 1 0");
        // Six spreading frames would take 5 down by 3, but the size stops at half, 2.5.
        for (int i = 2; i <= 7; i++) p.Run($"touch moved -{i} 0 {i} 0");
        Assert.Equal(2.5f, Size);
        // A smaller spread than the last frame is the opposite gesture and snaps to 5 at once
        // instead of stepping by 0.5.
        p.Run("touch moved -6 0 6 0");
        Assert.Equal(5, Size);
        // Eleven pinching frames: 5 + 5.5 would be 10.5.
        for (float d = 5.5f; d > 0; d -= 0.5f) p.Run($"touch moved -{d} 0 {d} 0");
        Assert.Equal(10, Size);
        // Spreading after the pinch snaps back to 5 from the cap at double, 10.
        p.Run("touch moved -1 0 1 0");
        Assert.Equal(5, Size);
    }
}
