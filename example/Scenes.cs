/*
 * Builds the objects of the Menu, Bridge and Stage scenes in code, laid out as the editor would,
 * and wires them into the game's components. Small helpers create named objects under a parent and
 * add a Text, Image, Button or AudioSource to them. Set writes serialized fields by reflection,
 * including private ones, and throws on a name no class declares, so a renamed field stops the
 * build. The object names given here are the ones Host's commands and Show refer to. The boss name
 * array is shared with the prefab registration.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The three scenes, as the editor's scene files hold them.</summary>
public static partial class Host
{
    // ---- the editor's building blocks ----

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // The object is parented before its position is set, so x, y and z are local to the
        // parent; without a parent they are world coordinates.
        if (parent) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Text Txt(GameObject parent, string name) => Obj(name, parent).AddComponent<Text>();

    /// <summary>
    /// Names run from prefix0 upward: Txts(canvas, "Attribute", 4) makes Attribute0 to Attribute3.
    /// </summary>
    static Text[] Txts(GameObject parent, string prefix, int count) =>
        Enumerable.Range(0, count).Select(i => Txt(parent, prefix + i)).ToArray();

    static Image Img(GameObject parent, string name, Color color, string sprite = null, bool animator = false)
    {
        GameObject go = Obj(name, parent);
        Image image = go.AddComponent<Image>();
        image.color = color;
        // The sprite's name is what Show prints as the image's picture.
        if (sprite != null) image.sprite = new Sprite(sprite);
        // With an animator and no sprite, Show reports the animator controller's name instead,
        // once a controller is assigned.
        if (animator) go.AddComponent<Animator>();
        return image;
    }

    static Button Btn(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    static AudioSource Audio(string name, GameObject parent, string clip, float length, bool loop = false)
    {
        AudioSource audio = Obj(name, parent).AddComponent<AudioSource>();
        audio.clip = new AudioClip(clip, length);
        audio.loop = loop;
        return audio;
    }

    // A serialized field, public or [SerializeField] private, as the inspector sets it.
    public static void Set(object target, string field, object value)
    {
        // Walks from the object's own type up through its base types. Each step looks only at
        // fields that class declares itself, because asking a derived type does not return a base
        // class's private field.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // The first class in the walk that declares the name wins, so a derived field hides a
            // base field of the same name.
            if (f != null) { f.SetValue(target, value); return; }
        }
        // No class in the chain declares the field, so the scene build fails here rather than
        // leaving a reference unset.
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // A character panel: name, price, description, the four properties and the animated picture.
    static CharacterComponents Character(GameObject go)
    {
        // The parts become children of the given object, so each panel gets its own Name, Price,
        // Description, Property0 to Property3 and an animated CharacterImg.
        CharacterComponents cc = go.AddComponent<CharacterComponents>();
        cc.charName = Txt(go, "Name");
        cc.price = Txt(go, "Price");
        cc.description = Txt(go, "Description");
        cc.characterProperties = Txts(go, "Property", 4);
        cc.characterImg = Img(go, "CharacterImg", Color.white, null, true);
        return cc;
    }

    // ---- Menu ----

    static void BuildMenu()
    {
        // GlobalGameManager's Awake keeps only the first instance. When Menu is built again, this
        // new manager object and its MenuBackgroundAudio child destroy themselves.
        GameObject manager = Obj("GlobalGameManager");
        GlobalGameManager ggm = manager.AddComponent<GlobalGameManager>();
        ggm.fonts = new[] { new Font("English"), new Font("Korean"), new Font("EnglishBold"), new Font("KoreanBold") };
        ggm.backgroundAudio = Audio("MenuBackgroundAudio", manager, "MenuMusic", 60f, true);
        // ClickSound and UpgradeSound are root objects that no field built here refers to.
        Audio("ClickSound", null, "Click", 0.2f);
        Audio("UpgradeSound", null, "Upgrade", 0.5f);

        GameObject canvas = Obj("MenuCanvas");
        MenuCanvas menu = canvas.AddComponent<MenuCanvas>();
        Set(menu, "title", Txt(canvas, "Title"));
        Set(menu, "runButtonText", Txt(canvas, "RunText"));
        Set(menu, "leaderboardText", Txt(canvas, "LeaderboardText"));
        Set(menu, "achievementText", Txt(canvas, "AchievementText"));
        // The main character panel's parts sit directly on the canvas, beside the menu's own
        // texts.
        CharacterComponents main = Character(canvas);
        menu.characterComponents = main;
        main.totalGold = Txt(canvas, "Gold");
        Set(menu, "attributeTexts", Txts(canvas, "Attribute", 4));
        Set(menu, "needGolds", Txts(canvas, "NeedGold", 4));
        // The boss picture is one Image shared by CharacterComponents and MenuCanvas, as is the
        // character picture set below, so both scripts change the same object.
        main.bossImg = Img(canvas, "BossImg", Color.white, null, true);
        Set(menu, "characterImg", main.characterImg);
        Set(menu, "bossImg", main.bossImg);
        main.bossName = Txt(canvas, "BossName");
        Set(menu, "bossTitle", Img(canvas, "BossTitle", Color.white, "BossTitle").gameObject);
        Set(menu, "currentHighscroe", Txt(canvas, "HighScore"));
        Set(menu, "clearImage", Img(canvas, "ClearImage", Color.white, "Clear").gameObject);
        Set(menu, "noticeText", Txt(canvas, "Notice"));
        Set(menu, "adMessage", Txt(canvas, "AdMessage"));
        // LoadingPanel and the other children whose names end in Panel or Box are listed by Show
        // as open while active.
        Set(menu, "loadingPanel", Obj("LoadingPanel", canvas));

        GameObject purchase = Obj("PurchasePanel", canvas);
        Set(menu, "purchasePanel", purchase);
        // The purchase dialog gets its own full set of character parts under PurchasePanel.
        menu.characterComponentsPurchaseDialog = Character(purchase);
        Set(menu, "purchaseButton", Btn(purchase, "BuyButton"));

        GameObject option = Obj("OptionPanel", canvas);
        Set(menu, "optionPanel", option);
        Set(menu, "soundText", Txt(option, "SoundText"));
        // SoundSlider and CouponInput are the names the slide and type commands use to reach the
        // sound slider and the coupon field.
        Set(menu, "soundSlider", Obj("SoundSlider", option).AddComponent<Slider>());
        Set(menu, "languageText", Txt(option, "LanguageText"));
        Set(menu, "currentLanguage", Txt(option, "CurrentLanguage"));
        Set(menu, "googleSign", Txt(option, "GoogleSign"));
        Set(menu, "inputfield", Obj("CouponInput", option).AddComponent<InputField>());

        Set(menu, "creditPanel", Obj("CreditPanel", canvas));

        GameObject ad = Obj("AdPanel", canvas);
        Set(menu, "adPanel", ad);
        Set(menu, "adSubTitle", Txt(ad, "AdSubTitle"));
        Set(menu, "adText", Txt(ad, "AdText"));
        Set(menu, "confirmAdButton", Btn(ad, "ConfirmAdButton").gameObject);

        GameObject close = Obj("ClosePanel", canvas);
        Set(menu, "closePanel", close);
        Set(menu, "quitMessage", Txt(close, "QuitMessage"));

        GameObject reboot = Obj("RebootBox", canvas);
        Set(menu, "rebootBox", reboot);
        Set(menu, "rebootMessage", Txt(reboot, "RebootMessage"));

        // The character grid that SelectCharacterController drives.
        GameObject grid = Obj("CharacterGrid");
        // CharacterGrid is a root object, separate from MenuCanvas, with its own character panel.
        SelectCharacterController select = grid.AddComponent<SelectCharacterController>();
        select.characterComponents = Character(grid);
        // Five buttons, CharBtn0 to CharBtn4, one per character; each has a green CheckMark and a
        // Price text.
        for (int i = 0; i < 5; i++)
        {
            GameObject button = Btn(grid, "CharBtn" + i).gameObject;
            Img(button, "CheckMark", Color.green);
            Txt(button, "Price");
        }
        Txt(Btn(grid, "PurchaseBtn").gameObject, "Text");
    }

    // ---- Bridge ----

    static void BuildBridge()
    {
        GameObject canvas = Obj("BridgeCanvas");
        BridgeCanvas bridge = canvas.AddComponent<BridgeCanvas>();
        // The panels are numbered from 1 (Loading1Panel to Loading3Panel), while the two texts are
        // LoadingText0 and LoadingText1.
        Set(bridge, "loadingPanels", Enumerable.Range(1, 3).Select(i => Obj("Loading" + i + "Panel", canvas)).ToArray());
        Set(bridge, "loadingScreenTexts", Txts(canvas, "LoadingText", 2));
        Set(bridge, "loadingDataText", Txt(canvas, "LoadingDataText"));
        Set(bridge, "slider", Obj("Slider", canvas).AddComponent<Slider>());
    }

    // ---- Stage ----

    static readonly string[] characterNames = { "Wolfoo", "Foxy", "Droid", "Piggy", "Cower" };
    /// <summary>
    /// RegisterPrefabs reads this array for the boss prefab paths. The game-over pictures below use
    /// it, in this order, after the characters.
    /// </summary>
    static readonly string[] bossNames = { "Boxer", "Wang", "Pengu", "R.Boxer" };

    static void BuildStage()
    {
        // Four looping sources, Stage1BackgroundAudio to Stage4BackgroundAudio, are created in
        // every Stage build, whichever stage is played.
        for (int s = 1; s <= 4; s++) Audio("Stage" + s + "BackgroundAudio", null, "Stage" + s + "Music", 60f, true);
        Audio("BombShotSound", null, "BombShot", 0.3f);
        AudioSource gameEnd = Audio("GameEndSound", null, "GameEnd", 2f);
        AudioSource gameClear = Audio("GameClearSound", null, "GameClear", 2f);

        // Starts at x -6, y -4, with its feet on the tile ground's top at -4.
        GameObject p = Obj("Player", null, -6f, -4f, 0f);
        p.tag = "Player";
        // Its layer is found by the name Player rather than by a fixed number.
        p.layer = LayerMask.NameToLayer("Player");
        p.transform.localScale = new Vector3(3f, 3f, 1f);
        Player player = p.AddComponent<Player>();
        player.animator = p.AddComponent<Animator>();
        Set(player, "spriteRenderer", p.AddComponent<SpriteRenderer>());
        p.AddComponent<Rigidbody2D>();
        // Its origin is at its feet; the magnet pulls items to 2 above it, inside the body.
        BoxCollider2D body = p.AddComponent<BoxCollider2D>();
        // These are local units: at scale 3 the body is 0.9 wide and 2.7 tall, spanning y -4 to
        // -1.3. Tile items at y -3.55 fall inside that span.
        body.size = new Vector2(0.3f, 0.9f);
        body.offset = new Vector2(0f, 0.45f);
        // Bit 8 alone, the layer given to tile ground pieces.
        LayerMask ground = 1 << 8;
        Set(player, "whatIsGound", ground);
        // Two checkers sit 0.1 left and right of centre, just below the feet, in local units.
        Set(player, "groundCheckers", new[] { Obj("GroundChecker1", p, -0.1f, -0.01f).transform, Obj("GroundChecker2", p, 0.1f, -0.01f).transform });
        Set(player, "hitSound", Audio("HitSound", p, "Hit", 0.3f));
        Set(player, "jumpSound", Audio("JumpSound", p, "Jump", 0.3f));

        GameObject canvas = Obj("StageCanvas");
        StageCanvas sc = canvas.AddComponent<StageCanvas>();
        sc.characterComponents = canvas.AddComponent<CharacterComponents>();
        sc.characterComponents.characterProperties = new[] { Txt(canvas, "HP") };
        sc.player = player;
        // The player and the canvas refer to each other, set here in both directions.
        player.stageCanvas = sc;
        Image hpBar = Img(canvas, "HPBar", Color.red);
        // A width of 200 gives Show a positive width to report, multiplied by the bar's x scale.
        hpBar.rectTransform.sizeDelta = new Vector2(200f, 20f);
        sc.HPBar = hpBar.gameObject;
        // Each score text gets a ScoreEffect with normalSize 20 and bigSize 30; whatScore selects
        // which score it belongs to.
        sc.currentScore = Score(canvas, "Score", ScoreEffect.eWhatScore.SCORE_ITEM);
        sc.currentGold = Score(canvas, "Gold", ScoreEffect.eWhatScore.SCORE_GOLD);
        sc.highScore = Score(canvas, "HighScore", ScoreEffect.eWhatScore.SCORE_HIGHSCORE);
        Set(sc, "speedTxt", Txt(canvas, "Speed"));
        Set(sc, "meterTxt", Txt(canvas, "Meter"));
        Set(sc, "stageText", Txt(canvas, "StageTitle"));

        GameObject stagePanel = Obj("StagePanel", canvas);
        Set(sc, "stagePanel", stagePanel);
        Set(sc, "stageClearText", Txt(stagePanel, "StageClearText"));

        GameObject bossPanel = Obj("BossPanel", canvas);
        Set(sc, "bossPanel", bossPanel);
        Set(sc, "bossName", Txt(bossPanel, "BossName"));
        Image bossBack = Img(bossPanel, "BossHPBarBackground", new Color(0.5f, 0.5f, 0.5f));
        Image bossBar = Img(bossPanel, "BossHPBar", Color.red);
        // The background and the bar start at the same 200 by 20 size.
        bossBack.rectTransform.sizeDelta = bossBar.rectTransform.sizeDelta = new Vector2(200f, 20f);
        Set(sc, "bossHPBarBackground", bossBack);
        Set(sc, "bossHPBar", bossBar);

        GameObject over = Obj("GameOverScreen", canvas);
        sc.gameOverScreen = over.AddComponent<GameOverCanvas>();
        Set(sc, "gameOverText", Txt(over, "GameOverText"));
        // Nine pictures in one array: CharacterImg0 to CharacterImg4 with the character sprites,
        // then BossImg0 to BossImg3 with the boss sprites.
        Set(sc, "characterImgsOnGameOver",
            characterNames.Select((n, i) => Img(over, "CharacterImg" + i, Color.white, n))
            .Concat(bossNames.Select((n, i) => Img(over, "BossImg" + i, Color.white, n))).ToArray());
        Set(sc, "gameEndSound", gameEnd);
        Set(sc, "gameClearSound", gameClear);
        GameObject paused = Obj("GamePausedScreen", canvas);
        sc.gamePausedScreen = paused.AddComponent<GameOverCanvas>();
        Set(sc, "gamePauseWarnText", Txt(paused, "WarnText"));
        // Both screens are wired first and then hidden, so their references exist while Show lists
        // neither until one is activated.
        over.SetActive(false);
        paused.SetActive(false);

        // Map, boss and backgrounds: ResourcePool, BackgroundController and LoadScripts on one object.
        GameObject scripts = Obj("LoadScripts");
        // The three components share one object, and BackgroundController is given that object as
        // its scriptObject.
        scripts.AddComponent<ResourcePool>();
        BackgroundController backgrounds = scripts.AddComponent<BackgroundController>();
        scripts.AddComponent<LoadScripts>();
        backgrounds.scriptObject = scripts;
        // The respawn point is at x 80 and z 10, matching the initial z of 10 set below.
        backgrounds.backgroundRespawnPoint = Obj("BackgroundRespawnPoint", null, 80f, 0f, 10f).transform;
        backgrounds.initialX = 0f;
        backgrounds.initialY = 0f;
        backgrounds.initialZ = 10f;
        backgrounds.backgroundSprites = new[] { new Sprite("Background1"), new Sprite("Background2"), new Sprite("Background3") };

        // A tall trigger, 1 wide and 40 high at x -22, carrying DestroyObjectsWhenHit.
        GameObject destroyer = Obj("Destroyer", null, -22f, 0f, 0f);
        BoxCollider2D box = destroyer.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1f, 40f);
        destroyer.AddComponent<DestroyObjectsWhenHit>();
    }

    /// <summary>
    /// Adds a ScoreEffect to the new Text and returns the Text itself, which is the type the
    /// StageCanvas score fields take.
    /// </summary>
    static Text Score(GameObject parent, string name, ScoreEffect.eWhatScore what)
    {
        Text text = Txt(parent, name);
        ScoreEffect effect = text.gameObject.AddComponent<ScoreEffect>();
        effect.whatScore = what;
        effect.normalSize = 20;
        effect.bigSize = 30;
        return text;
    }
}
