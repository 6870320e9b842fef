/*
 * Builds in code the object hierarchy one of two scenes needs. BuildGame lays out the cameras, the
 * managers, every UI screen and the Game screen with its prefabs. BuildTools lays out a camera
 * with swipe detectors and the two prefabs an XML reader uses. Make creates a named object under a
 * parent at a local position, optionally tagged or inactive. Spr caches placeholder sprites by
 * name, so asking twice for a name gives one shared sprite. Prefab registers a root with the
 * engine and in Prefabs. Both builders clear the cache and Prefabs first, then wire the game
 * scripts' fields to the objects by hand.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds what the Unity scene held: the objects the scripts look up, their inspector fields,
    /// and the prefabs. Sprites are blank placeholders named for what they stand for.
    /// </summary>
    public static class Scene
    {
        /// <summary>The prefabs by name, for a look from the tests.</summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        /// <summary>The screens UIManager switches, in the order the player names them.</summary>
        public static readonly string[] Screens = { "Menu", "PlayBall", "ChapterSelect", "LevelSelect", "Instruction", "Store", "Game", "Pause", "LevelComplete", "LevelFail" };

        /// <summary>
        /// Sprites by name. The size given with a name's first request sticks, and later sizes are
        /// ignored.
        /// </summary>
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// Each kind becomes a ball prefab named after the kind and a panel prefab named kind +
        /// "Panel". The generator takes the last three by name.
        /// </summary>
        static readonly string[] ballKinds = { "NormalBall", "Bullet", "Granade", "Poison", "WaterBall", "FireBall", "GlowBall", "EarthQuake", "BlackHole", "LightBall" };
        /// <summary>
        /// Names of the power-up objects and their ballName values in the store and the dugout.
        /// They are not prefab names: EarthQuakeBall here, EarthQuake among the kinds.
        /// </summary>
        static readonly string[] powerUps = { "EarthQuakeBall", "BlackHoleBall", "LightBall" };

        // The balls each chapter's levels draw from, at random, for their panel.
        static readonly string[][] chapterBalls =
        {
            new[] { "NormalBall", "Bullet", "Granade" },
            new[] { "NormalBall", "Poison", "Granade" },
            new[] { "NormalBall", "FireBall", "Poison" },
            new[] { "NormalBall", "WaterBall", "FireBall" },
            new[] { "NormalBall", "WaterBall", "GlowBall" },
            new[] { "NormalBall", "GlowBall", "Bullet" },
        };

        // The block kinds of each chapter, bottom to top on each side.
        static readonly string[][] chapterBlocks =
        {
            new[] { "Glass" },
            new[] { "Glass", "Rock" },
            new[] { "Glass", "Grass", "Rock" },
            new[] { "Glass", "Grass", "Ice" },
            new[] { "Glass", "Ice", "Magma" },
            new[] { "Glass", "Rock", "Grass", "Ice", "Magma" },
        };

        // Layout, in world units (the level sits at the origin): the cannon at the bottom middle,
        // a pin each side within the cannon's ±30°, the blocks higher up and further out.
        public static readonly Vector3 CanonPosition = new Vector3(0, -3.4f, 0);
        /// <summary>
        /// The right-hand pin. MakeSide mirrors x by the side's sign, so the two pins stand at
        /// (-0.8, 1) and (0.8, 1).
        /// </summary>
        public static readonly Vector3 PinPosition = new Vector3(0.8f, 1f, 0);
        /// <summary>
        /// Columns stand at x = ±3 from y 2.6 in steps of 1: chapter 3's Glass, Grass and Rock sit
        /// at 2.6, 3.6 and 4.6. MakeSide packs longer columns tighter.
        /// </summary>
        public const float BlockX = 3f, BlockY = 2.6f, BlockStep = 1f;
        /// <summary>
        /// Balls per ordinary level and per boss level; MakeLevel also builds one panel slot per
        /// ball.
        /// </summary>
        public const int LevelBalls = 5, BossLevelBalls = 13;

        /// <summary>
        /// Builds a sprite only on the first request for a name.
        /// </summary>
        static Sprite Spr(string name, float width = 1, float height = 1)
        {
            if (!sprites.TryGetValue(name, out Sprite s))
                sprites[name] = s = new Sprite(name, width, height);
            return s;
        }

        /// <summary>
        /// Names run from 1: Sprs("intro", 4) gives intro1 to intro4.
        /// </summary>
        static Sprite[] Sprs(string name, int count)
        {
            var list = new Sprite[count];
            for (int i = 0; i < count; i++) list[i] = Spr(name + (i + 1));
            return list;
        }

        /// <summary>
        /// The parent is set before the position, so the position is relative to the parent.
        /// Tagging and switching off come last.
        /// </summary>
        static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string tag = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            if (tag != null) go.tag = tag;
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Adds a renderer that shows the cached sprite of that name.
        /// </summary>
        static SpriteRenderer Sprite(GameObject go, string sprite, float width = 1, float height = 1)
        {
            var sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = Spr(sprite, width, height);
            return sr;
        }

        /// <summary>An object holding one component of its own: a button, a text.</summary>
        static T Make<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component
        {
            return Make(name, parent, x, y).AddComponent<T>();
        }

        /// <summary>
        /// Registers the root with the engine and under its name; a second root with the same name
        /// replaces the first in Prefabs.
        /// </summary>
        static GameObject Prefab(GameObject root)
        {
            Engine.MakePrefab(root);
            Prefabs[root.name] = root;
            return root;
        }

        /// <summary>
        /// Stands at y 0.6, z -10 with orthographic size 5, tagged MainCamera so Camera.main
        /// resolves to it.
        /// </summary>
        static Camera MainCamera()
        {
            var camera = Make("Main Camera", tag: "MainCamera");
            camera.transform.position = new Vector3(0, 0.6f, -10);
            var cam = camera.AddComponent<Camera>();
            cam.orthographicSize = 5;
            return cam;
        }

        // ---------------------------------------------------------------------------------------
        // The game's scene

        public static void BuildGame()
        {
            // The cache and the prefab list are cleared so a new build never reuses sprites or
            // prefabs of an earlier scene.
            sprites.Clear();
            Prefabs.Clear();

            var cam = MainCamera();
            // Pinch zoom sits on the main camera and writes through the UI camera set below.
            var pinch = cam.gameObject.AddComponent<MyPinchZoom>();

            var uiCameraObject = Make("UI Camera");
            var uiCamera = uiCameraObject.AddComponent<Camera>();
            uiCamera.orthographicSize = 1;
            var viewport = uiCameraObject.AddComponent<UIViewport>();
            viewport.sourceCamera = cam;
            // The viewport spans the main camera's world from (-6, 4) to (6, -2).
            viewport.topLeft = Make("TopLeft", uiCameraObject, -6, 4).transform;
            viewport.bottomRight = Make("BottomRight", uiCameraObject, 6, -2).transform;
            pinch.textCamera = uiCamera;

            // Managers first: the screens read their instances as they wake.
            var managers = Make("Managers");
            var gm = managers.AddComponent<GameManager>();
            var audio = managers.AddComponent<AudioManager>();
            var ui = managers.AddComponent<UIManager>();
            var lm = managers.AddComponent<LevelManager>();
            managers.AddComponent<IAPManager>();
            // Each public AudioSource field of AudioManager is found by reflection and gets its
            // own child object named after the field, holding a one-second clip. Only names ending
            // in bgSound loop.
            foreach (var field in typeof(AudioManager).GetFields())
                if (field.FieldType == typeof(AudioSource))
                {
                    var source = Make(field.Name, managers).AddComponent<AudioSource>();
                    source.clip = new AudioClip(1);   // a plain second; the music loops
                    source.loop = field.Name.EndsWith("bgSound");
                    field.SetValue(audio, source);
                }
            // Magma sprites the GameManager holds for the blocks.
            gm.magmaNormalSprite = Spr("magma");
            gm.magmaBrokenSprite = Spr("magmaBroken");

            // UI Root wakes when the level select first shows it.
            var uiRoot = Make("UI Root", active: false);

            // Menu is the only screen in Scene.Screens built active.
            var menu = Make("Menu");
            var start = Make<MenuStartButton>("Start", menu, 0, -1);
            start.gameObject.AddComponent<StartButtonClick>();
            start.uiroot = uiRoot;
            Make<MenuStoreButton>("Store", menu, 4, -3);
            var sound = Make("Sound", menu, -6, -3);
            Sprite(sound, "soundOff");
            // Element 0 is the off sprite and element 1 the on sprite; the renderer starts on the
            // off sprite.
            sound.AddComponent<SoundSprite>().sounds = new[] { Spr("soundOff"), Spr("soundOn") };
            var menuBackground = Make("Background", menu);
            Sprite(menuBackground, "menuBackground", 20.48f, 15.36f);
            menuBackground.AddComponent<BgStretcher>();
            start.menuBackGround = menuBackground;
            var cloud = Make("Cloud", menu, -4, 4);
            Sprite(cloud, "cloud");
            cloud.AddComponent<CloudMove>();

            var playBall = Make("PlayBall", active: false);
            playBall.AddComponent<PlayBallScene>();
            Make<PlayBallStartButton>("Start", playBall, 0, -1);

            var chapterSelect = Make("ChapterSelect", active: false);
            var chapterScene = chapterSelect.AddComponent<ChapterSelectScene>();
            // Six texts, 2.8 apart from x -7, one per chapter.
            chapterScene.highScoreTexts = new tk2dTextMesh[6];
            for (int i = 0; i < 6; i++)
                chapterScene.highScoreTexts[i] = Make<tk2dTextMesh>("HighScore" + (i + 1), chapterSelect, -7 + i * 2.8f, 4.5f);
            Make<ChapterSelectBckButton>("Back", chapterSelect, -7.5f, -3.8f);
            // The drag pager comes before the buttons, so on leaving their save of the shown page is the one kept;
            // the buttons tween its child, which the pager's easing leaves alone.
            var board = Make("Board", chapterSelect);
            var boardScroll = board.AddComponent<MyScrollView>();
            // The board can be dragged between CHAPTER_SELECT_X_LIMIT and 0.
            boardScroll.minX = Constants.CHAPTER_SELECT_X_LIMIT;
            boardScroll.maxX = 0;
            boardScroll.isChapterSelectScene = true;
            var chapters = Make("Chapters", board);
            var next = Make<ChapterNextButton>("Next", chapterSelect, 7.5f, 0);
            var previous = Make<ChapterPreviousButton>("Previous", chapterSelect, -7.5f, 0);
            Make<TutorialButton>("Tutorial", chapterSelect, 7.5f, -3.8f).isChapterSelectScene = true;
            // Both buttons move the same Chapters panel.
            next.chapterSelectPanel = previous.chapterSelectPanel = chapters;
            for (int c = 1; c <= 6; c++)
            {
                // Chapters lie 13 units apart, from Chapter1 at x 0 to Chapter6 at x 65.
                var chapter = Make("Chapter" + c, chapters, (c - 1) * 13, 0);
                Sprite(chapter, "chapter" + c);
                var stars = Make("stars", chapter, 0, -2.5f);
                for (int s = 1; s <= 15; s++)
                    Sprite(Make(s.ToString(), stars, -3.5f + s * 0.45f, 0), "star");
                var star = chapter.AddComponent<LevelStar>();
                star.chapterId = c;
                star.closeDoor = Make("Door", chapter);
                Sprite(star.closeDoor, "door");
                // The start button is named by the chapter number, so its path reads like
                // ChapterSelect/Board/Chapters/Chapter2/2.
                star.startButton = Make(c.ToString(), chapter, 0, -1);
                star.startButton.AddComponent<ChapterStartButtonClicked>();
            }

            var levelSelect = Make("LevelSelect", active: false);
            var select = levelSelect.AddComponent<LevelSelect>();
            var selectScene = levelSelect.AddComponent<LevelSelectScene>();
            Make<LevelSelectBackButton>("Back", levelSelect, -7.5f, -3.8f);
            var levelBackgrounds = new GameObject[6];
            for (int c = 0; c < 6; c++)
            {
                // Every chapter background starts hidden.
                levelBackgrounds[c] = Make("Background" + (c + 1), levelSelect, active: false);
                Sprite(levelBackgrounds[c], "levelSelectBackground" + (c + 1));
            }
            var stand = Make<UI2DSprite>("Stand", levelSelect, 0, -4);
            // The scroll view hangs under UI Root, which is built inactive, so the whole level
            // grid stays hidden with it.
            var scrollView = Make("Scroll View", uiRoot);
            var scroll = scrollView.AddComponent<UIScrollView>();
            var stretch = scrollView.AddComponent<UIStretch>();
            stretch.relativeSize = new Vector2(1, 0.6f);
            var grid = Make("Grid", scrollView);
            var iphoneGrid = Make("iPhone Grid", scrollView);
            foreach (var g in new[] { grid, iphoneGrid })
                for (int l = 1; l <= 15; l++)
                {
                    // Five balls a row, 3.5 apart from x -7, with rows 2.5 apart from y 3. Level 7
                    // has index 6, which is column 1 and row 1, so it sits at (-3.5, 0.5).
                    var ball = Make(l.ToString(), g, -7 + ((l - 1) % 5) * 3.5f, 3 - ((l - 1) / 5) * 2.5f);
                    // The collider starts disabled.
                    ball.AddComponent<BoxCollider>().enabled = false;
                    var levelBall = ball.AddComponent<LevelBall>();
                    levelBall.ballSprite = ball.AddComponent<UI2DSprite>();
                    levelBall.levelLockedSprite = Spr("levelLocked");
                    levelBall.levelUnlockedSprite = Spr("levelUnlocked");
                    levelBall.levelCompletedSprite = Spr("levelCompleted");
                }
            uiRoot.AddComponent<Root>().gridAnchor = iphoneGrid.AddComponent<UIAnchor>();
            select.uiroot = uiRoot;
            // LevelSelect and LevelSelectScene share the same grids, backgrounds and scroll view.
            select.uiGrid = selectScene.ipadGrid = grid;
            select.uiiphneGrid = selectScene.iphoneGrid = iphoneGrid;
            select.levelbg = selectScene.chapterBG = levelBackgrounds;
            select.scrollStrach = stretch;
            select.scrollview = selectScene._scrollView = scroll;
            selectScene.standSprite = stand;
            selectScene.levelSprites = Sprs("levelStand", 6);

            var instruction = Make("Instruction", active: false);
            var inst = instruction.AddComponent<Instruction>();
            inst.introSprites = Sprs("intro", 4);
            inst.bonusLevelSprites = Sprs("bonus", 3);
            inst.earthQuakes = Sprs("earthQuake", 2);
            inst.blackHoles = Sprs("blackHole", 1);
            inst.introSprite = Sprite(Make("Picture", instruction), "intro1");
            inst.nextButton = Sprite(Make("Next", instruction, 7.5f, 0), "nextEnabled");
            inst.nextButton.gameObject.AddComponent<IntroNExt>().inst = inst;
            inst.previousButton = Sprite(Make("Previous", instruction, -7.5f, 0), "previousDisabled");
            inst.previousButton.gameObject.AddComponent<IntroPrevious>().inst = inst;
            Make<TutorialExitButton>("Exit", instruction, 7.5f, 4);
            inst.previousEnabled = Spr("previousEnabled");
            inst.previousDisabled = Spr("previousDisabled");
            inst.nextEnabled = Spr("nextEnabled");
            inst.nextDisabled = Spr("nextDisabled");
            inst.chapterBorad = chapters;

            var store = Make("Store", active: false);
            var storeScene = store.AddComponent<StoreScene>();
            var items = Make("Items", store);
            var itemScroll = items.AddComponent<MyScrollView>();
            itemScroll.minX = -22;
            itemScroll.maxX = 0;
            for (int i = 0; i < powerUps.Length; i++)
            {
                // Three store balls at x -4, 0 and 4, each with a count of 5.
                var iap = Make<IAPBall>(powerUps[i], items, -4 + i * 4, 0);
                iap.ballName = powerUps[i];
                iap.totalBalls = 5;
            }
            Make<StoreExitButtoin>("Exit", store, 7.5f, 4);
            Make<TutorialButton>("Tutorial", store, 7.5f, -3.8f).isStoreScene = true;
            inst.storeItems = items;

            // The Game screen is built here and handed to the store, the end screens and
            // UIManager.
            var game = BuildGameScreen(gm, lm, ui);
            storeScene.pauseButton = game;

            var pause = Make("Pause", active: false);
            Make<PauseResumeButton>("Resume", pause, 0, 1);
            Make<PauseRetryButton>("Retry", pause, 0, 0);
            Make<PauseExitButton>("Exit", pause, 0, -1);
            Make<PauseStoreButton>("Store", pause, 0, -2);

            var complete = Make("LevelComplete", active: false);
            var levelComplete = complete.AddComponent<Levelcomplete>();
            levelComplete.gameScene = game;
            levelComplete.stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The three stars start hidden.
                levelComplete.stars[i] = Make("Star" + (i + 1), complete, -2 + i * 2, 2, active: false);
                Sprite(levelComplete.stars[i], "star");
            }
            Make<LevelCompleteContinueButton>("Continue", complete, 3, -2);
            Make<LevelCompleteRetryButton>("Retry", complete, 0, -2);
            Make<LevelCompleteExitButton>("Exit", complete, -3, -2);

            var fail = Make("LevelFail", active: false);
            fail.AddComponent<LevelFail>().gameScene = game;
            Make<LevelFailRetryButton>("Retry", fail, 1.5f, -2);
            Make<LevelFailExitButton>("Exit", fail, -1.5f, -2);

            // These fields are the only link built between UIManager and the screens.
            ui.GameScene = game;
            ui.MenuScene = menu;
            ui.PauseScene = pause;
            ui.storeScene = store;
            ui.PlayBallScene = playBall;
            ui.LevelFailScene = fail;
            ui.LevelSelectScene = levelSelect;
            ui.instructionScene = instruction;
            ui.LevelCompleteScene = complete;
            ui.chapterSelctScene = chapterSelect;
        }

        /// <summary>
        /// Builds the inactive Game screen and returns its root. On the way it also fills the
        /// GameManager, LevelManager and UIManager fields that point into it.
        /// </summary>
        static GameObject BuildGameScreen(GameManager gm, LevelManager lm, UIManager ui)
        {
            var game = Make("Game", active: false);
            var scene = game.AddComponent<gameScene>();
            game.AddComponent<Button>().pauseButton = new GUIStyle();
            var generator = game.AddComponent<BaseBallGenerator>();
            game.AddComponent<DoubleClick>();
            lm.gameScene = game.transform;

            // Each chapter gets a one-element array holding its hidden background.
            var backgrounds = new GameObject[6][];
            for (int c = 0; c < 6; c++)
            {
                var bg = Make("Background" + (c + 1), game, active: false);
                Sprite(bg, "gameBackground" + (c + 1));
                backgrounds[c] = new[] { bg };
            }
            scene.chapter1BG = backgrounds[0];
            scene.chapter2BG = backgrounds[1];
            scene.chapter3BG = backgrounds[2];
            scene.chapter4BG = backgrounds[3];
            scene.chapter5BG = backgrounds[4];
            scene.chapter6BG = backgrounds[5];

            // The trajectory dot is built outside Game and kept only as the Canon's prefab.
            var dot = Make("TrajectoryDot");
            Sprite(dot, "dot");
            var canonObject = Make("Canon", game, CanonPosition.x, CanonPosition.y);
            Sprite(canonObject, "canon");
            canonObject.AddComponent<Animator>();
            var canon = canonObject.AddComponent<Canon>();
            canon.TrajectoryPointPrefeb = Prefab(dot);
            generator.canon = canonObject.transform;
            // The ball position and the ready position both start on the cannon.
            generator.baseBallPosition = Make("BallPosition", game, CanonPosition.x, CanonPosition.y).transform;
            generator.ReadyPosition = Make("ReadyPosition", game, CanonPosition.x, CanonPosition.y).transform;
            generator.ballsLeftText = Make<tk2dTextMesh>("BallsLeft", game, 7.5f, 4.8f);
            generator.ballsLeftLabel = Make<tk2dTextMesh>("BallsLeftLabel", game, 6, 4.8f);
            gm.chapterScore = Make<tk2dTextMesh>("Score", game, 0, 4.8f);

            // The dugout sits at y 7.5, above the cannon, with the power-up counts one unit below
            // it.
            var dugOutObject = Make("DugOut", game, 0, 7.5f);
            Sprite(dugOutObject, "dugOut");
            var dugOut = dugOutObject.AddComponent<DugOut>();
            ui.dugOut = dugOut;
            dugOut.earthQuake = Make<tk2dTextMesh>("EarthQuakeCount", dugOutObject, -3, -1);
            dugOut.blackHole = Make<tk2dTextMesh>("BlackHoleCount", dugOutObject, 0, -1);
            dugOut.lightBall = Make<tk2dTextMesh>("LightBallCount", dugOutObject, 3, -1);
            for (int i = 0; i < powerUps.Length; i++)
            {
                // The dugout balls stand at x -3, 0 and 3, in powerUps order.
                var ball = Make<DugOutBall>(powerUps[i], dugOutObject, -3 + i * 3, 0);
                ball.ballName = powerUps[i];
                ball.dugOut = dugOut;
            }

            var rope = Make("Rope");
            rope.AddComponent<LineRenderer>();
            rope.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.3f);
            rope.AddComponent<Rope>();
            // RopeSystem gets the rope prefab, a 2 × 0.3 box with a line, together with the
            // cannon.
            var ropes = Make<RopeSystem>("Ropes", game);
            ropes.ropePrefab = Prefab(rope);
            ropes.c = canon;

            Make<RestartButton>("Restart", game, 7.5f, 3.5f);
            gm.lampScreen = Make("Lamp", game, active: false);
            Sprite(gm.lampScreen, "lamp");
            gm.darkNight = Make("DarkNight", game, active: false);
            Sprite(gm.darkNight, "darkNight");
            gm.pitcher = Make("Pitcher", game, 0, -2.5f);
            Sprite(gm.pitcher, "pitcher");

            // A 40-wide floor at y -6.5 and 40-tall walls at x ±9.5. Only the two walls carry the
            // side-boundary tag.
            foreach (var (name, x, y, w, h) in new[] { ("BoundryBottom", 0f, -6.5f, 40f, 1f), ("BoundryLeft", -9.5f, 0f, 1f, 40f), ("BoundryRight", 9.5f, 0f, 1f, 40f) })
            {
                var boundry = Make(name, game, x, y, tag: name == "BoundryBottom" ? null : Constants.TAG_SIDE_BOUNDRY);
                boundry.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
                boundry.AddComponent<Boundry>();
            }

            // Prefabs: the flying score, the trail, the balls and their panels, the levels.
            var flying = Make("FlyingScore");
            flying.AddComponent<tk2dTextMesh>();
            flying.AddComponent<FlyingScore>();
            Prefab(flying);
            var trail = Make("Trail");
            Sprite(trail, "trail");
            Prefab(trail);

            // Balls and panels must exist in Prefabs before the generator lookups below and before
            // MakeLevel reads them.
            foreach (var kind in ballKinds)
            {
                Prefab(MakeBall(kind, flying));
                Prefab(MakePanel(kind));
            }
            // Looked up by kind name, so these three kinds have to stay in ballKinds.
            generator.earthquakeBall = Prefabs["EarthQuake"];
            generator.earthquakePanel = Prefabs["EarthQuakePanel"];
            generator.blackHoleBall = Prefabs["BlackHole"];
            generator.blackHolePanel = Prefabs["BlackHolePanel"];
            generator.lightBall = Prefabs["LightBall"];
            generator.lightBallPanel = Prefabs["LightBallPanel"];

            var chapters = new GameObject[6][];
            // Chapters 1 to 5 have 15 entries: the one ordinary level prefab at indexes 0 to 13
            // and the boss at index 14. Chapter 6 has 10 entries, all the ordinary level, and no
            // boss is built for it.
            for (int c = 1; c <= 6; c++)
            {
                var level = Prefab(MakeLevel(c, false, trail));
                var boss = c < 6 ? Prefab(MakeLevel(c, true, trail)) : null;
                chapters[c - 1] = new GameObject[c < 6 ? 15 : 10];
                for (int l = 0; l < chapters[c - 1].Length; l++)
                    chapters[c - 1][l] = l == 14 ? boss : level;
            }
            lm.chapter1levels = chapters[0];
            lm.chapter2levels = chapters[1];
            lm.chapter3levels = chapters[2];
            lm.chapter4levels = chapters[3];
            lm.chapter5Levels = chapters[4];
            lm.chapter6Levels = chapters[5];
            return game;
        }

        static GameObject MakeBall(string kind, GameObject flying)
        {
            // Named and tagged by its kind and put on the baseball layer.
            var ball = Make(kind, tag: kind);
            ball.layer = LayerMask.NameToLayer(Constants.LAYER_BASEBALL);
            Sprite(ball, kind);
            ball.AddComponent<Animator>();
            // The bullet is struck off by its box collider (Level.SetBulletAnimation).
            if (kind == "Bullet") ball.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1);
            else ball.AddComponent<CircleCollider2D>();
            ball.AddComponent<Rigidbody2D>();
            BaseBallBase baseBall;
            // EarthQuake, BlackHole and LightBall take the plain BaseBallBase, plus the extra
            // scripts added after the switch.
            switch (kind)
            {
                case "NormalBall": baseBall = ball.AddComponent<NormalBall>(); ((NormalBall)baseBall).deadSprite = Spr("NormalBallDead"); break;
                case "Bullet": baseBall = ball.AddComponent<Bullet>(); break;
                case "Granade":
                    var granade = ball.AddComponent<Granade>();
                    granade.brokenGlass = Spr("glassBroken");
                    granade.brokenRock = Spr("rockCrack");
                    granade.brokenMagma = Spr("magmaBroken");
                    granade.pinDeadSprite = Spr("pinDead");
                    baseBall = granade;
                    break;
                case "Poison": baseBall = ball.AddComponent<Poison>(); break;
                case "WaterBall": baseBall = ball.AddComponent<WaterBall>(); break;
                case "FireBall": baseBall = ball.AddComponent<FireBall>(); break;
                case "GlowBall": baseBall = ball.AddComponent<GlowBall>(); break;
                default: baseBall = ball.AddComponent<BaseBallBase>(); break;
            }
            // Every ball, whatever its script, gets the flying score prefab.
            baseBall.flyingScore = flying;
            if (kind == "EarthQuake") ball.AddComponent<Earthquake>();
            if (kind == "BlackHole") ball.AddComponent<LevelDestroyer>().flyingScore = flying;
            return ball;
        }

        static GameObject MakePanel(string kind)
        {
            // The panel carries the same tag as its ball kind and a kinematic body.
            var panel = Make(kind + "Panel", tag: kind);
            Sprite(panel, kind);
            panel.AddComponent<Animator>();
            panel.AddComponent<Rigidbody2D>().isKinematic = true;
            // A power-up's panel takes the place of one already counted, so it adds no ball.
            if (kind != "EarthQuake" && kind != "BlackHole" && kind != "LightBall") panel.AddComponent<PanelObject>();
            panel.AddComponent<NormalBallAnimation>();
            return panel;
        }

        static GameObject MakeBlock(string kind, GameObject parent, float x, float y)
        {
            // Each block is the child of a kinematic body object named kind + "Body", and the
            // block itself is returned. The sprite name is the kind in lower case, such as
            // "glass". Any kind other than the four named gets Magma.
            var body = Make(kind + "Body", parent, x, y);
            body.AddComponent<Rigidbody2D>().isKinematic = true;
            var block = Make(kind, body, tag: kind);
            Sprite(block, kind.ToLower());
            block.AddComponent<BoxCollider2D>();
            block.AddComponent<Animator>();
            switch (kind)
            {
                case "Glass": block.AddComponent<Glass>().brokenSprite = Spr("glassBroken"); break;
                case "Rock": block.AddComponent<Rock>().rockCrack = Spr("rockCrack"); break;
                case "Grass": block.AddComponent<Grass>(); break;
                case "Ice": block.AddComponent<Ice>(); break;
                default: block.AddComponent<Magma>(); break;
            }
            return block;
        }

        static GameObject MakePin(string name, GameObject parent, float x, float y, bool boss = false)
        {
            // Tagged as a pin with a box collider. The boss variant returns without the Pin
            // script.
            var pin = Make(name, parent, x, y, tag: Constants.TAG_PIN);
            Sprite(pin, "pin");
            pin.AddComponent<BoxCollider2D>();
            if (boss) return pin;
            var p = pin.AddComponent<Pin>();
            p.damaged = Spr("pinDamaged");
            p.dead = Spr("pinDead");
            return pin;
        }

        /// <summary>A side: a pin (not on walls) and a column of the chapter's blocks.</summary>
        static GameObject MakeSide(string name, int chapter, float sign, bool pin)
        {
            // sign is -1 for the left side and 1 for the right.
            var side = Make(name);
            if (pin) MakePin("Pin", side, sign * PinPosition.x, PinPosition.y);
            var blocks = Make("Blocks", side);
            var kinds = chapterBlocks[chapter - 1];
            for (int k = 0; k < kinds.Length; k++)
                MakeBlock(kinds[k], blocks, sign * BlockX, kinds.Length > 3 ? 2.2f + k * 0.7f : BlockY + k * BlockStep);
            return side;
        }

        static GameObject MakeLevel(int chapter, bool boss, GameObject trail)
        {
            // Named Level{chapter} or BossLevel{chapter} and tagged Level.
            var root = Make(boss ? "BossLevel" + chapter : "Level" + chapter, tag: "Level");
            var level = root.AddComponent<Level>();
            level.trailRederer = trail;
            int count = boss ? BossLevelBalls : LevelBalls;
            level.balls = new GameObject[count];
            var kinds = chapterBalls[chapter - 1];
            // Parallel arrays built from the chapter's kinds and taken from Prefabs, which
            // BuildGameScreen fills before it builds any level.
            level.panelObjects = new GameObject[kinds.Length];
            level.baseBalls = new GameObject[kinds.Length];
            for (int k = 0; k < kinds.Length; k++)
            {
                level.panelObjects[k] = Prefabs[kinds[k] + "Panel"];
                level.baseBalls[k] = Prefabs[kinds[k]];
            }
            var panel = Make("PanelObjects", root);
            // Slots run from x -8.3 in steps of 0.55: to -6.1 for 5 balls and to -1.7 for 13.
            for (int i = 0; i < count; i++)
                Make("Slot" + (i + 1), panel, -8.3f + i * 0.55f, -4f);

            var background = Make("Background", root);
            Sprite(background, "levelBackground" + chapter, 20.48f, 15.36f);
            background.AddComponent<LevelStretcher>();

            if (!boss)
            {
                MakeSide("Left", chapter, -1, true).transform.parent = root.transform;
                MakeSide("Right", chapter, 1, true).transform.parent = root.transform;
            }
            else
            {
                // The boss walls off a side with these, and one plain pin stands in the middle.
                MakeSide("Left", chapter, -1, false).transform.parent = root.transform;
                MakeSide("Right", chapter, 1, false).transform.parent = root.transform;
                // The middle pin stands at (0, 1).
                MakePin("Pin", Make("Middle", root), 0, PinPosition.y);
                // The boss pin starts at (-2, 4.5), the first of its four teleport positions.
                var bossPin = MakePin("BossPin", root, -2f, 4.5f, true);
                bossPin.AddComponent<Animator>();
                var b = bossPin.AddComponent<BossPin>();
                b.pinLiveSprite = Spr("pin");
                b.teleportPostions = new[] { new Vector3(-2f, 4.5f, 0), new Vector3(-3.5f, 4.5f, 0), new Vector3(2f, 4.5f, 0), new Vector3(3.5f, 4.5f, 0) };
                // The walls are sides without pins, named LeftWall{chapter} and
                // RightWall{chapter}, and kept only as prefabs for the boss.
                b.leftBlocks = Prefab(MakeSide("LeftWall" + chapter, chapter, -1, false));
                b.rightBlocks = Prefab(MakeSide("RightWall" + chapter, chapter, 1, false));
            }

            // Only chapter 6 gets BonusLevel. All its lights and the dark overlay start hidden.
            if (chapter == 6)
            {
                var bonus = root.AddComponent<BonusLevel>();
                bonus.leftLights = new[] { Make("LeftLight", root, -4, 4, active: false) };
                bonus.rightLights = new[] { Make("RightLight", root, 4, 4, active: false) };
                bonus.bothLights = new[] { Make("BothLights", root, 0, 4, active: false) };
                bonus.fullDark = Make("FullDark", root, active: false);
            }
            return root;
        }

        // ---------------------------------------------------------------------------------------
        // The tools scene: the swipe detectors and the level read from XML.

        public static void BuildTools()
        {
            // The cache and the prefab list are cleared, just as BuildGame clears them.
            sprites.Clear();
            Prefabs.Clear();
            var camera = MainCamera().gameObject;
            var mouse = camera.AddComponent<MySwipeDetector>();
            // The mouse detector reacts to a swipe of 1 and the touch detector needs 50.
            mouse.minSwipeDistX = mouse.minSwipeDistY = 1;
            var touch = camera.AddComponent<SwipeDetector>();
            touch.minSwipeDistX = touch.minSwipeDistY = 50;
            camera.AddComponent<SwipeScript>();

            // GameManager sits alone on Managers here.
            Make<GameManager>("Managers", null);

            var glass = Make("GlassBlock");
            // The glass prefab nests as GlassBlock/Blocks/GlassBody/Glass.
            MakeBlock("Glass", Make("Blocks", glass), 0, 0);
            var pinHolder = Make("PinHolder");
            MakePin("Pin", pinHolder, 0, 0);
            var xml = Make<XMLParsing>("XMLParsing", null);
            xml.glass = Prefab(glass);
            xml.pin = Prefab(pinHolder);
        }
    }
}
