/*
 * Drives a game session through a Play object's text commands (tap, click, press, move, release,
 * wait) and checks what special balls, block kinds, the boss, ropes and the chapter 6 lights do.
 * Results are read from scene objects found by hierarchy path, the Score label, logged "sound ..."
 * lines and GameManager's pin counters. Each test starts from a new Play, usually through Open,
 * which unlocks the chapter and level in PlayerPrefs and taps through the menus. Shots go either
 * through press and release or through Throw, which spawns ball prefabs, lets their Start run,
 * then sets their place and velocity with gravity off, so each contact happens at a chosen speed.
 * Several tests overwrite BaseBallGenerator.instance.baseBalls entries to pick what the next shots
 * fire.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Special balls, blocks, the boss, ropes and the night lights, and the rules under them.</summary>
public class BallTests
{
    // ---------------------------------------------------------------- the jobs

    [Fact]
    public void SpecialBalls_BulletClearsWallsAndPins_LevelWon()
    {
        var p = Open(1);
        // Index 0 of the generator's ball list is the ball the first shot here uses, so this shot
        // fires a Bullet. Other tests set later indexes for later shots.
        BaseBallGenerator.instance.baseBalls[0] = Player.Scene.Prefabs["Bullet"];
        // Taken before the shot so each reference can be checked afterwards: g == null holds once
        // the block has been destroyed.
        var glasses = Blocks(p, 1);
        // The press at (-3, 2.6) aims, the release fires, and 1.5 s lets the bullet reach the
        // walls.
        var o = p.Run("press -3 2.6", "release", "wait 1.5");
        Assert.Contains("sound canon_fire", o);
        Assert.All(glasses, g => Assert.True(g == null));
        Assert.All(Pins(p, 1), pin => Assert.False(pin.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(0, GameManager.instance.totalPins);
        // Twelve more seconds give the game time to find no pins left and open the LevelComplete
        // screen over Game.
        Assert.Contains("screens: Game LevelComplete", p.Run("wait 12"));
    }

    [Fact]
    public void Boss_HitsOf5000_WallsAndTeleport_PinRevived_DeathWins()
    {
        // Level 15 of chapter 1 is the boss level, as the BossLevel1 paths below show.
        var p = Open(1, 15);
        const string lvl = "BossLevel1(Clone)/";
        Assert.Contains("sound bossGamebgSound", p.Session.Output);
        Assert.Equal(Player.Scene.BossLevelBalls + 8, GameManager.instance.totalBalls);
        // The middle pin falls, and is back one unit up a second later: two pins remain.
        p.Run("press 0 1", "release", "wait 1.5");
        var pin = p.Find(lvl + "Middle/Pin");
        Assert.True(pin.GetComponent<SpriteRenderer>().enabled && pin.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(2f, pin.transform.position.y, 3);
        // 2000 is the score of the one pin this shot knocked down.
        Assert.Equal(2000f, Score(p));
        // As in the rope test, seven seconds cover the reload, so the next ball is ready before
        // the boss shots start.
        p.Run("wait 7");

        var boss = p.Get<BossPin>(lvl + "BossPin");
        // hitCounter at the start is the boss's lives; each hit takes one, so after shot n it must
        // read lives - n.
        int lives = boss.hitCounter, shots = 0;
        // Three to five lives keep the loop's six-shot cap above any allowed count, so the cap
        // ends the loop early only when hits fail to land.
        Assert.InRange(lives, 3, 5);
        bool walled = false;
        while (GameManager.instance.totalPins > 0 && shots < 6)
        {
            Vector3 b = boss.transform.position;
            // The side opposite the boss: a boss left of x 0 makes the right wall the one to be
            // replaced.
            string across = b.x < 0 ? "Right" : "Left";
            // Looked up before the shot so that the old wall object can be seen destroyed when new
            // walls appear at the same path.
            var side = p.Find(lvl + across);
            float before = Score(p);
            // Aims at the boss's current position, which changes after the teleport.
            var o = p.Run($"press {b.x} {b.y}", "release", "wait 2");
            shots++;
            Assert.Contains("sound boss_pin_damage", o);
            Assert.Equal(lives - shots, boss.hitCounter);
            // Only the first hit's score is checked: exactly 5000 on top of the score before it.
            if (shots == 1) Assert.Equal(before + 5000, Score(p));
            // The walls come once, at the first even count above zero. With 5 lives that is after
            // shot 1 (4 left), with 4 after shot 2 (2 left), with 3 after shot 1 (2 left), so
            // walled gets set for every allowed count.
            if (!walled && boss.hitCounter % 2 == 0 && boss.hitCounter > 0)
            {
                walled = true;
                // The first even count: new walls on the other side, and the boss teleports there.
                Assert.Contains("sound brick_spawn", o);
                Assert.Contains("sound teleport", o);
                Assert.True(side == null);
                Assert.NotNull(p.Find(lvl + across + "/Blocks/GlassBody/Glass"));
                Assert.Equal(across == "Right", boss.transform.position.x > 0);
            }
            // Six seconds between shots let the next ball load before the loop aims again.
            p.Run("wait 6");
        }
        Assert.True(walled);
        // Equal counts mean every shot hit and the last hit ended the boss.
        Assert.Equal(lives, shots);
        Assert.Contains("sound boss_pin_death", p.Session.Output);
        Assert.Contains("screens: Game LevelComplete", p.Run("wait 20"));
    }

    [Fact]
    public void Ropes_DrawnAfterFiring_ReplacedBentAndRemoved()
    {
        var p = Open(1);
        // The first shot is fired, and 0.26 s later a drag from (-4, 0) to (-2, 0) draws a rope
        // while the ball is in flight.
        p.Run("press 0.8 1", "release", "wait 0.26", "press -4 0", "move -2 0");
        var a = p.Find("Rope(Clone)");
        var line = a.GetComponent<LineRenderer>();
        // Index 0 is where the press began and index 4 is the pointer's end; both lie at z -1.
        Near(new Vector3(-4, 0, -1), line.GetPosition(0));
        Near(new Vector3(-2, 0, -1), line.GetPosition(4));
        p.Run("move -8 0");                                        // 4 units: it keeps its last shape
        Near(new Vector3(-2, 0, -1), line.GetPosition(4));
        // A press at y -3 makes no rope, so the first rope must still exist afterwards.
        p.Run("release", "wait 0.26", "press -4 -3", "release", "wait 0.26");   // too low: no rope
        Assert.True(a != null);
        p.Run("press -4 -1", "move -6 -1", "release");             // a new press replaces it
        Assert.True(a == null);
        Near(new Vector3(-6, -1, -1), p.Get<LineRenderer>("Rope(Clone)").GetPosition(4));
        Assert.Contains("sound canon_reload", p.Run("wait 7"));
        Assert.True(p.Find("Rope(Clone)") == null);                // the reload removed it

        // A rope across the ball's way up: the ball bends it, and it goes a second later.
        p.Run("press 0.8 1", "release", "wait 0.26", "press 0 4.5", "move 2.5 4.5", "release", "wait 0.3");
        var bent = p.Get<LineRenderer>("Rope(Clone)");
        // The ball pushed the rope's inner points down from y 4.5: index 1 to 4.4 and index 2 to
        // 4.35.
        Assert.Equal(4.4f, bent.GetPosition(1).y, 3);
        Assert.Equal(4.35f, bent.GetPosition(2).y, 3);
        p.Run("wait 1");
        Assert.True(p.Find("Rope(Clone)") == null);
    }

    [Fact]
    public void Ambient_Chapter6LightsCycle_LampOnAtShotOffAtReload()
    {
        var p = Open(6);
        // A NormalBall keeps this shot from being a LightBall, which lights the night differently,
        // as the LightBall test shows.
        BaseBallGenerator.instance.baseBalls[0] = Player.Scene.Prefabs["NormalBall"];
        Assert.True(p.Find("Game/DarkNight").activeSelf);
        // The level is 1.5 s old; the lights step every 3 s: left, right, both, dark, left.
        string[] lights = { "LeftLight", "RightLight", "BothLights", "FullDark" };
        for (int step = 0; step < 5; step++)
        {
            // Worked times: the first wait brings the level to 3.5 s, just after the 3 s step to
            // LeftLight. Each later wait lands 0.5 s after the next step, and step 4 (15.5 s)
            // wraps to index 0, LeftLight again.
            p.Run(step == 0 ? "wait 2" : "wait 3");
            // Exactly one of the four light objects is active at each check.
            foreach (var l in lights) Assert.Equal(l == lights[step % 4], p.Find("Level6(Clone)/" + l).activeSelf);
        }
        var o = p.Run("press 0.8 1", "release", "wait 0.1");
        Assert.Contains("sound street_light_on", o);
        Assert.True(p.Find("Game/Lamp").activeSelf);
        Assert.False(p.Find("Game/DarkNight").activeSelf);
        // The pitcher's sorting order is 11 while the lamp is on and back at 5 once the night
        // returns.
        Assert.Equal(11, p.Get<SpriteRenderer>("Game/Pitcher").sortingOrder);
        // Eight seconds reach the reload, which switches the lamp off.
        o = p.Run("wait 8");
        Assert.Contains("sound street_light_off", o);
        Assert.False(p.Find("Game/Lamp").activeSelf);
        Assert.True(p.Find("Game/DarkNight").activeSelf);
        Assert.Equal(5, p.Get<SpriteRenderer>("Game/Pitcher").sortingOrder);
    }

    // ---------------------------------------------------------------- the rules

    [Fact]
    public void Clouds_DriftRight_WrapAtX11()
    {
        // No level is opened: the cloud belongs to the menu screen.
        var p = new Play();
        var cloud = p.Find("Menu/Cloud").transform;
        float x0 = cloud.position.x;
        p.Run("wait 1");
        // The distance moved in one second is the drift per second, expected between about 0.15
        // and 0.35.
        float speed = cloud.position.x - x0;
        Assert.InRange(speed, 0.149f, 0.351f);
        // Waits until the cloud should have passed x 11, plus 0.5 s; for example, at x 1 with
        // speed 0.25 that is 40.5 s. The extra half second moves it at most about 0.18 past the
        // wrap point, inside the -11 to -10.8 window checked next.
        p.Run($"wait {(11 - cloud.position.x) / speed + 0.5f}");
        Assert.InRange(cloud.position.x, -11f, -10.8f);
    }

    [Fact]
    public void Glass_BreaksAbove001_FreesItsBodyAbove1()
    {
        var p = Open(1);
        GameObject left = Block(p, 1, "Left", "Glass"), right = Block(p, 1, "Right", "Glass");
        // The left ball hits at speed 0.05, between the 0.01 and 1 limits in the test name; the
        // right ball hits at speed 2, above both.
        Throw(p, ("NormalBall", -3.9f, 2.6f, -0.05f, 0), ("NormalBall", 3.9f, 2.6f, 2, 0));
        Assert.Contains("sound glass_crack", p.Session.Output);
        // 800 is two glass breaks at 400 each, the same 400 that a single break scores in the
        // chapter 6 test.
        Assert.Equal(800f, Score(p));
        Assert.True(left.GetComponent<Glass>().isDead && left.GetComponent<BoxCollider2D>().isTrigger);
        // The slow break leaves the body kinematic; only the fast one frees the body and shows the
        // broken sprite.
        Assert.True(left.transform.parent.rigidbody2D.isKinematic);
        Assert.Equal("glass", left.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(right.transform.parent.rigidbody2D.isKinematic);
        Assert.True(right.GetComponent<Glass>().isDamaged);
        Assert.Equal("glassBroken", right.GetComponent<SpriteRenderer>().sprite.name);
        // Half a second later both broken glasses have been destroyed.
        p.Run("wait 0.5");
        Assert.True(left == null && right == null);
    }

    [Fact]
    public void Glass_InChapter6_BreaksOnlyAbove02()
    {
        var p = Open(6);
        GameObject left = Block(p, 6, "Left", "Glass"), right = Block(p, 6, "Right", "Glass");
        // Low on the glass, clear of the rock that overlaps it.
        Throw(p, ("NormalBall", -3.9f, 1.9f, -0.1f, 0), ("NormalBall", 3.9f, 1.9f, 0.3f, 0));
        // Speeds 0.1 and 0.3 lie on either side of chapter 6's 0.2 limit, so only the right glass
        // breaks, for 400.
        Assert.Equal(400f, Score(p));
        Assert.False(left.GetComponent<Glass>().isDead || left.GetComponent<BoxCollider2D>().isTrigger);
        Assert.True(right.GetComponent<Glass>().isDead);
        p.Run("wait 0.5");
        Assert.True(left != null && right == null);
    }

    [Fact]
    public void Rock_CracksAbove001_ScoresOnce_HiddenAfterHalfASecond()
    {
        var p = Open(2);
        GameObject left = Block(p, 2, "Left", "Rock"), right = Block(p, 2, "Right", "Rock");
        // The left ball at 0.005 is below the 0.01 limit. The right rock is hit twice at 0.5 to
        // show that it cracks and scores only once.
        Throw(p, ("NormalBall", -3.9f, 3.6f, -0.005f, 0), ("NormalBall", 3.9f, 3.6f, 0.5f, 0), ("NormalBall", 3.9f, 3.6f, 0.5f, 0));
        Assert.Single(p.Session.Output, l => l == "sound rock_crack");
        // 600 is one rock crack.
        Assert.Equal(600f, Score(p));
        Assert.Equal("rock", left.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(left.transform.parent.rigidbody2D.isKinematic);
        Assert.Equal("rockCrack", right.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(right.GetComponent<Rock>().isDamaged);
        Assert.False(right.transform.parent.rigidbody2D.isKinematic);
        // After 0.6 s the cracked rock is hidden and its collider is off, but the object still
        // exists, unlike the destroyed glass.
        p.Run("wait 0.6");
        Assert.False(right.GetComponent<SpriteRenderer>().enabled || right.GetComponent<BoxCollider2D>().enabled);
        Assert.True(left.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void GrassAndIce_BreakOnlyForTheirKinds()
    {
        var p = Open(4);
        // Four more columns of the chapter's blocks, from the walls the boss raises: grass at x ±3, ±5, ±7.
        foreach (var x in new[] { -2f, -4f, 2f, 4f })
            Object.Instantiate(Player.Scene.Prefabs[x < 0 ? "LeftWall4" : "RightWall4"], new Vector3(x, 0, 0), Quaternion.identity);
        GameObject grass = Block(p, 4, "Left", "Grass"), ice = Block(p, 4, "Left", "Ice"), ice2 = Block(p, 4, "Right", "Ice");
        // A NormalBall on grass and on ice and a WaterBall on grass all leave the blocks whole: no
        // score, no animation, no trigger.
        Throw(p, ("NormalBall", -3.9f, 3.6f, -0.5f, 0), ("WaterBall", -3.9f, 3.6f, -0.5f, 0), ("NormalBall", 3.9f, 4.6f, 0.5f, 0));
        Assert.Equal(0f, Score(p));
        Assert.All(new[] { grass, ice2 }, b => Assert.False(b.GetComponent<Animator>().enabled || b.GetComponent<BoxCollider2D>().isTrigger));
        // Every special kind hits the left ice at y 4.6, then one kind each hits a grass column at
        // x ±3.9, ±5.9 and -7.9 or 7.7.
        Throw(p, new[] { "WaterBall", "FireBall", "Poison", "Granade", "LightBall", "GlowBall" }.Select(k => (k, -3.9f, 4.6f, -0.5f, 0f))
            .Concat(new[] { ("Poison", -3.9f, 3.6f, -0.5f, 0f), ("FireBall", 3.9f, 3.6f, 0.5f, 0f), ("Granade", -5.9f, 3.6f, -0.5f, 0f),
                ("LightBall", 5.9f, 3.6f, 0.5f, 0f), ("GlowBall", -7.9f, 3.6f, -0.5f, 0f), ("Bullet", 7.7f, 3.65f, 0.5f, 0f) }).ToArray());
        Assert.Equal(12 * 400f, Score(p));                           // six ice melts, six grass breaks
        Assert.True(ice.GetComponent<Animator>().GetBool("isMelted"));
        Assert.True(grass.GetComponent<Animator>().GetBool("isPoison") && grass.GetComponent<BoxCollider2D>().isTrigger);
        Assert.True(Block(p, 4, "Right", "Grass").GetComponent<Animator>().GetBool("isBurnt"));
        // The right ice was hit only by the NormalBall in the first throw, so its Animator is
        // still off.
        Assert.False(ice2.GetComponent<Animator>().enabled);
        // 0.4 s later the broken left grass and the melted ice have been destroyed.
        p.Run("wait 0.4");
        Assert.True(grass == null && ice == null);
    }

    [Fact]
    public void Magma_BreaksOnceForOneBallAtATime_WaterBallLeavesIt()
    {
        var p = Open(5);
        GameObject left = Block(p, 5, "Left", "Magma"), right = Block(p, 5, "Right", "Magma");
        // A WaterBall that meets magma is stopped (made kinematic) without breaking it.
        var water = Throw(p, ("WaterBall", -3.9f, 4.6f, -0.5f, 0));
        Assert.True(water[0].rigidbody2D.isKinematic);              // stopped at once
        Assert.Equal(0f, Score(p));
        Assert.False(left.GetComponent<BoxCollider2D>().isTrigger || left.GetComponent<Animator>().enabled);
        // A FireBall breaks it; a GlowBall 0.2 s later meets a trigger and changes nothing.
        Throw(p, ("FireBall", -3.9f, 4.6f, -0.5f, 0));
        Assert.True(left.GetComponent<BoxCollider2D>().isTrigger && left.GetComponent<Animator>().enabled);
        // 600 is one magma break.
        Assert.Equal(600f, Score(p));
        p.Run("wait 0.2");
        Throw(p, ("GlowBall", -3.9f, 4.6f, -0.5f, 0));
        Assert.False(left.GetComponent<Magma>().isDamaged);
        // Two at once on the other: only the first counts.
        Throw(p, ("Granade", 3.9f, 4.6f, 0.5f, 0), ("LightBall", 3.9f, 4.6f, 0.5f, 0));
        // Both balls hit the right magma together, yet the score rises by a single 600.
        Assert.Equal(1200f, Score(p));
        // Both broken magma blocks have been destroyed within 0.6 s.
        p.Run("wait 0.6");
        Assert.True(left == null && right == null);
    }

    [Fact]
    public void Granade_ASecondAfterItsTouch_BreaksWhatIsWithin1Unit()
    {
        var p = Open(2);
        var blocks = Blocks(p, 2);                                   // left glass, rock; right glass, rock
        var pins = Pins(p, 2);
        // Each touches a glass, too slowly to break it; the left rock and the right pin are within 1 of them.
        Throw(p, ("Granade", -2.05f, 2.6f, 0.005f, 0), ("Granade", 2.1f, 2f, -0.005f, 0));
        Assert.False(blocks[0].GetComponent<BoxCollider2D>().isTrigger);
        // 1.1 s covers the one-second delay counted from each grenade's touch.
        var o = p.Run("wait 1.1");
        Assert.Contains("sound explosion", o);
        // Each glass a grenade touched breaks, the left rock within reach is hidden, and the right
        // rock, out of reach, is untouched.
        Assert.True(blocks[0].GetComponent<Animator>().GetBool("isBroken") && blocks[2].GetComponent<BoxCollider2D>().isTrigger);
        Assert.False(blocks[1].GetComponent<SpriteRenderer>().enabled || blocks[1].GetComponent<BoxCollider2D>().enabled);
        Assert.True(blocks[3].GetComponent<SpriteRenderer>().enabled && blocks[3].GetComponent<BoxCollider2D>().enabled);
        // The left pin is out of reach; the right pin, within 1 unit, shows its dead sprite.
        Assert.Equal("pin", pins[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("pinDead", pins[1].GetComponent<SpriteRenderer>().sprite.name);
        p.Run("wait 1");
        Assert.True(blocks[0] == null && blocks[2] == null);
        Assert.False(pins[1].GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, GameManager.instance.totalPins);
        Assert.Equal(new[] { pins[1] }, GameManager.instance.levelPins);   // the pin, not the grenade
        // Breaks made by the explosions add no score.
        Assert.Equal(0f, Score(p));
    }

    [Fact]
    public void EarthQuake_InChapter5_ClearsEveryWallAndPin_NoScore()
    {
        var p = Open(5);
        var blocks = Blocks(p, 5);
        Throw(p, ("EarthQuake", -3.9f, 2.6f, -0.5f, 0));
        p.Run("wait 1");
        // Checking the count first keeps the All check below from passing on an empty array.
        Assert.Equal(6, blocks.Length);
        Assert.All(blocks, b => Assert.True(b == null));
        Assert.All(Pins(p, 5), pin => Assert.False(pin.GetComponent<SpriteRenderer>().enabled));
        // The quake hides every pin and leaves the pin count at zero, with no score.
        Assert.Equal(0, GameManager.instance.totalPins);
        Assert.Equal(0f, Score(p));
        // A second one, on the walls the boss raises: the hidden pins are not counted again.
        Object.Instantiate(Player.Scene.Prefabs["LeftWall5"], Vector3.zero, Quaternion.identity);
        Throw(p, ("EarthQuake", -3.9f, 2.6f, -0.5f, 0));
        p.Run("wait 1");
        Assert.Equal(0, GameManager.instance.totalPins);
    }

    [Fact]
    public void Bullet_InChapter6_ClearsThePinsButNoWall()
    {
        var p = Open(6);
        var blocks = Blocks(p, 6);
        Throw(p, ("Bullet", -3.7f, 2.2f, -0.005f, 0));              // too slow to break what it touches
        p.Run("wait 1");
        // Ten blocks, counted so the All check is not vacuous; every one survives with its
        // collider on.
        Assert.Equal(10, blocks.Length);
        Assert.All(blocks, b => Assert.True(b != null && b.GetComponent<BoxCollider2D>().enabled));
        Assert.All(Pins(p, 6), pin => Assert.False(pin.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(0, GameManager.instance.totalPins);
        // Another: the pins are already down and hidden, and are not counted again.
        Throw(p, ("Bullet", -3.7f, 2.2f, -0.005f, 0));
        p.Run("wait 1");
        Assert.Equal(0, GameManager.instance.totalPins);
    }

    [Fact]
    public void BlackHole_ClearsTheSideItHits_OnceFor25000()
    {
        var p = Open(2);
        var blocks = Blocks(p, 2);                                   // left glass, rock; right glass, rock
        var pins = Pins(p, 2);
        // A BlackHole thrown into the left glass.
        Throw(p, ("BlackHole", -3.9f, 2.6f, -0.5f, 0));
        p.Run("wait 1");
        // 25000 once for clearing the left side: its glass, rock and pin go, while the right side
        // stays.
        Assert.Equal(25000f, Score(p));
        Assert.True(blocks[0] == null && blocks[1] == null);
        Assert.True(blocks[2] != null && blocks[3] != null);
        Assert.False(pins[0].GetComponent<SpriteRenderer>().enabled);
        Assert.True(pins[1].GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, GameManager.instance.totalPins);
        // Another on the same side (the floor left of the middle): nothing more.
        Throw(p, ("BlackHole", -2f, -5.6f, 0, -0.5f));
        p.Run("wait 1");
        // The second hole scores nothing and leaves the right side as it was.
        Assert.Equal(25000f, Score(p));
        Assert.True(blocks[2] != null && pins[1].GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void LightBall_KeepsChapter6NightLit_For20Seconds()
    {
        var p = Open(6);
        var balls = BaseBallGenerator.instance.baseBalls;
        // The first shot fires a LightBall and the second a NormalBall, in list order.
        balls[0] = Player.Scene.Prefabs["LightBall"];
        balls[1] = Player.Scene.Prefabs["NormalBall"];
        var o = p.Run("press 0.8 1", "release", "wait 0.1");
        Assert.Contains("sound lightball_launch", o);
        // The LightBall lights the night without the lamp: both objects are off.
        Assert.False(p.Find("Game/Lamp").activeSelf || p.Find("Game/DarkNight").activeSelf);
        o = p.Run("wait 8");
        Assert.Contains("sound canon_reload", o);
        // The reload does not bring the night back while the light lasts.
        Assert.DoesNotContain("sound street_light_off", o);
        Assert.False(p.Find("Game/DarkNight").activeSelf);
        // Past 20 s the next shot lights the lamp, and its reload brings the night back.
        o = p.Run("wait 13", "press -0.8 1", "release", "wait 8");
        Assert.Contains("sound street_light_on", o);
        Assert.Contains("sound street_light_off", o);
        Assert.True(p.Find("Game/DarkNight").activeSelf);
    }

    [Fact]
    public void BulletAndEarthQuake_InBossPlay_LeaveTheBoss()
    {
        var p = Open(1, 15);
        // A Bullet on the left and an EarthQuake on the right, both slow, as in the chapter tests
        // where they clear pins.
        Throw(p, ("Bullet", -3.9f, 2.6f, -0.005f, 0), ("EarthQuake", 3.9f, 2.6f, 0.005f, 0));
        p.Run("wait 1");
        Assert.False(p.Find("BossLevel1(Clone)/Middle/Pin").GetComponent<SpriteRenderer>().enabled);
        var boss = p.Find("BossLevel1(Clone)/BossPin");
        // Both specials hide the ordinary middle pin, but the boss stays visible and solid.
        Assert.True(boss.GetComponent<SpriteRenderer>().enabled && boss.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void Pin_TwoBlocksAtOnce_BreakItOnce()
    {
        var p = Open(1);
        // Two glass walls, above and below the left pin, let go so that both touch it in one step.
        var bodies = new[] { 0.9f, -0.9f }.Select(dy => ((GameObject)Object.Instantiate(Player.Scene.Prefabs["LeftWall1"],
            new Vector3(2.2f, -1.6f + dy, 0), Quaternion.identity)).transform.GetChild(0).GetChild(0)).ToArray();
        // One short frame lets the new objects start before their bodies are released.
        p.Run("wait 0.02");
        // With gravity off, the released bodies do not fall away; they stay at the pin and touch
        // it in the same step.
        Physics2D.gravity = Vector2.zero;
        foreach (var body in bodies) body.rigidbody2D.isKinematic = false;
        p.Run("wait 1.1");
        // 2000 is one pin: two blocks touching it at once score it once, and levelPins keeps a
        // single entry.
        Assert.Equal(2000f, Score(p));
        Assert.Equal(1, GameManager.instance.totalPins);
        Assert.Single(GameManager.instance.levelPins);
    }

    [Fact]
    public void Rock_TheBallThatFindsNoPinsLeft_TalliesTheWinOnce()
    {
        var p = Open(2);
        Throw(p, ("NormalBall", -0.8f, 1, 0, 0.5f), ("NormalBall", 0.8f, 1, 0, 0.5f));   // both pins down; no check yet
        p.Run("wait 1.1");
        Assert.Equal(0, GameManager.instance.totalPins);
        // A ball on the right rock after both pins are down; this is the ball that finds no pins
        // left.
        Throw(p, ("NormalBall", 3.9f, 3.6f, 0.5f, 0));
        // Polls in 0.1 s steps, for at most 15 s, until LevelComplete opens.
        for (int i = 0; i < 150 && p.Screens != "screens: Game LevelComplete"; i++) p.Run("wait 0.1");
        // 4600 is two pins at 2000 plus the rock's 600; the 5 × 10000 is added once, not once per
        // ball.
        Assert.Equal(4600f + 5 * 10000, Score(p));                  // 500 a step up to the target, once
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A fresh scene with level <paramref name="level"/> of the chapter open and its first ball ready.</summary>
    static Play Open(int chapter, int level = 1)
    {
        var p = new Play();
        // Unlocks the chapter through its PlayerPrefs key. A later level also needs its own key,
        // the chapter number followed by the level number, so chapter 1 level 15 gives "115".
        PlayerPrefs.SetInt("Chpater" + chapter, 1);
        if (level > 1) PlayerPrefs.SetInt($"{chapter}{level}", 1);
        // Walks the menus to the level button. The last 1.5 s leaves the level 1.5 s old when the
        // test begins, which the chapter 6 light timings count on.
        p.Run("tap Menu/Start", "tap PlayBall/Start", $"tap ChapterSelect/Board/Chapters/Chapter{chapter}/{chapter}", "wait 1",
            $"click UI Root/Scroll View/iPhone Grid/{level}", "wait 1.5");
        // Game must be the only open screen before the test goes on.
        Assert.Equal("screens: Game", p.Screens);
        return p;
    }

    /// <summary>
    /// Passes within 0.01 units; the failure message shows both vectors to one decimal, through
    /// Vector3's ToString.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{expected} != {actual}");

    /// <summary>
    /// The score is read back from the Score label's text.
    /// </summary>
    static float Score(Play p) => float.Parse(p.Text("Game/Score"));

    static GameObject Block(Play p, int chapter, string side, string kind) =>
        p.Find($"Level{chapter}(Clone)/{side}/Blocks/{kind}Body/{kind}");

    /// <summary>The level's blocks, left side first, bottom up.</summary>
    static GameObject[] Blocks(Play p, int chapter) => new[] { "Left", "Right" }.SelectMany(side =>
    {
        var t = p.Find($"Level{chapter}(Clone)/{side}/Blocks").transform;
        // Each child of Blocks is a body whose first child is the block itself, the same
        // body/block nesting that Block's path uses.
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetChild(0).gameObject);
    }).ToArray();

    /// <summary>
    /// Left pin first, then right, matching how pins[0] and pins[1] are used.
    /// </summary>
    static GameObject[] Pins(Play p, int chapter) =>
        new[] { p.Find($"Level{chapter}(Clone)/Left/Pin"), p.Find($"Level{chapter}(Clone)/Right/Pin") };

    /// <summary>
    /// Ball prefab instances, let out apart where nothing stands (their Start launches them), then
    /// put at (x, y) with the given velocity, gravity off so that they touch at just that velocity;
    /// the next frame the engine reports their contacts to the blocks' own handlers.
    /// </summary>
    static GameObject[] Throw(Play p, params (string kind, float x, float y, float vx, float vy)[] balls)
    {
        // Gravity stays off for the rest of the test, since nothing here turns it back on.
        Physics2D.gravity = Vector2.zero;
        // Spawn points run in rows of twelve from (-7, -2), 1.2 apart; for example, index 12
        // starts the second row at (-7, -3.2).
        var made = balls.Select((b, i) => (GameObject)Object.Instantiate(Player.Scene.Prefabs[b.kind], new Vector3(-7 + 1.2f * (i % 12), -2 - 1.2f * (i / 12), 0), Quaternion.identity)).ToArray();
        // One short frame lets each ball's Start launch it before its position and velocity are
        // overwritten.
        p.Run("wait 0.02");
        for (int i = 0; i < made.Length; i++)
        {
            made[i].transform.position = new Vector3(balls[i].x, balls[i].y, 0);
            made[i].rigidbody2D.velocity = new Vector2(balls[i].vx, balls[i].vy);
        }
        // A second frame lets the contacts at the set velocities reach the blocks' handlers.
        p.Run("wait 0.02");
        return made;
    }
}
