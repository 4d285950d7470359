/*
 * Plays the Bridge loading scene and Stage runs end to end, driving them through console commands
 * passed to Run, which advances frames with "tick" and returns a text dump of the UI with "show".
 * Each test either enters stage 1 through Enter or sets up the menu first. It then reads state in
 * one of two ways: directly through the Player, Game status and live objects, or by matching the
 * dumped UI text. Helpers spawn map prefabs or single items of a tile beside the player so that
 * one behaviour can be checked in isolation. Until and Blinks also advance frames, so calling them
 * moves the run forward.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Obj = UnityEngine.Object;

// The Bridge and Stage scenes, played from the menu through the console commands.
public class StageTests : GameTest
{
	static Player P => GameObject.Find("Player").GetComponent<Player>();
	static float Y => P.transform.position.y;
	static float Score => Game.currentGameStatus.gameScore;
	/// <summary>
	/// Example: with score 5 and 85 HP left, Lost is 100 - 5 - 85 = 10, one obstacle hit, because
	/// the score rises as fast as the HP drains.
	/// </summary>
	static float Lost => 100f - Score - P.currentHP; // stage 1's Wolfoo: what hits took, beyond the drain

	/// <summary>
	/// Filters on the destroyed-object check first, so objects removed earlier in a test are
	/// skipped rather than throwing.
	/// </summary>
	static GameObject[] Live(Func<GameObject, bool> which) =>
		EngineHost.Objects.Where(g => g && g.activeInHierarchy && which(g)).ToArray();

	/// <summary>
	/// Reads the width from a dumped line such as "StageCanvas/HPBar: [image Bar width 263.5]",
	/// giving 263.5. If the bar is not in the dump, the group is empty and float.Parse throws.
	/// </summary>
	static float Width(string shown, string bar) =>
		float.Parse(Regex.Match(shown, bar + @": \[image [^\]]*width ([\d.]+)\]").Groups[1].Value);

	/// <summary>
	/// The condition is checked before each tick, so no frame runs if it already holds. This never
	/// fails on its own; the caller asserts afterwards.
	/// </summary>
	static void Until(Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done(); i++) Run("tick");
	}

	/// <summary>
	/// Ticks at most 10 frames and stops at the first one where the sprite is hidden. A frame only
	/// counts if its tick printed nothing.
	/// </summary>
	static bool Blinks()
	{
		SpriteRenderer sprite = P.GetComponent<SpriteRenderer>();
		return Enumerable.Range(0, 10).Any(i => Run("tick") == "" && !sprite.enabled);
	}

	// Stage 1 from the menu, a few frames into the run.
	static void Enter()
	{
		// Twenty frames are enough to pass through the Bridge scene into Stage.
		Run("click MenuCanvas.OnRun", "tick 20");
		Assert.Equal("Stage", SceneManager.GetActiveScene().name);
	}

	static GameObject Spawn(string path, Vector3 at)
	{
		// Loaded as a GameObject so the result can be cast and placed; its position is set only
		// after it is instantiated.
		GameObject go = (GameObject)Obj.Instantiate(Resources.Load(path, typeof(GameObject)));
		go.transform.position = at;
		return go;
	}

	// A copy of a stage-1 map tile, parked far ahead unless told where.
	static GameObject Tile(string name, float x = 500) => Spawn("Prefabs/Maps/Stage1/" + name, new Vector3(x, 0, 0));

	// One item of a tile, set down where the player is (plus an offset).
	static GameObject Pickup(string tile, string item, float dx = 0, float dy = 0)
	{
		// The whole tile is instantiated at x 500 and only the named item is moved. The item stays
		// a child of that parked tile, while the rest of the tile remains far ahead.
		GameObject go = Tile(tile).transform.Find("Items").Find(item).gameObject;
		go.transform.position = P.transform.position + new Vector3(dx, dy, 0);
		return go;
	}

	[Fact]
	public void LoadingScreenInTheLanguageClimbsToTheStage()
	{
		// Language 1 is the Korean option, whose text is checked below.
		Run("click MenuCanvas.OnChangeLanguage 1", "click MenuCanvas.OnRun");
		string s = Run("tick", "show");
		Assert.Contains("BridgeCanvas/LoadingText0: 불러오는 중...", s);
		Assert.Contains("BridgeCanvas/LoadingText1: 팁: 두 번 누르면 이단 점프를 해요.", s);
		Assert.Equal("KoreanBold", GameObject.Find("LoadingText0").GetComponent<Text>().font.name);
		// Exactly one of the numbered loading panels is open.
		Assert.Single(Regex.Matches(s, @"Loading\dPanel: \[open\]"));
		var seen = new System.Collections.Generic.List<int>();
		// Runs until the scene changes, stopping after at most 30 frames.
		for (int i = 0; i < 30 && SceneManager.GetActiveScene().name == "Bridge"; i++)
		{
			s = Run("show");
			seen.Add(int.Parse(Regex.Match(s, @"LoadingDataText: Loading progress (\d+)%").Groups[1].Value));
			// At the 0.9 hold the bar is full.
			Assert.Contains("BridgeCanvas/Slider: [slider " + (seen.Last() == 90 ? 1 : seen.Last() / 100f) + "]", s);
			Run("tick");
		}
		// The reported progress never goes down from one frame to the next.
		Assert.Equal(seen.OrderBy(p => p), seen);
		// The progress has to take at least five distinct steps and stop at 90, the hold before
		// the switch.
		Assert.True(seen.Distinct().Count() >= 5 && seen.Last() == 90, string.Join(",", seen));
		Assert.Equal("Stage", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void StageStartsWithTheChosenCharacterHudTitleMusicAndMap()
	{
		// Menu setup: the coupon adds gold, two nexts pick the third character, it is bought, and
		// its first upgrade is bought.
		Run("click MenuCanvas.OnChangeLanguage 1", "click MenuCanvas.OnOption", "type CouponInput givemegolds",
			"click MenuCanvas.OnCheckCoupon", "click MenuCanvas.OnCancelOption", "click MenuCanvas.OnNextCharacter",
			"click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnCharacter", "click MenuCanvas.OnPurchase",
			"click MenuCanvas.OnCancelPurchase", "click MenuCanvas.OnUpgrade 0");
		Game.stageStates[1].opened = true; // as if stage 1 had been run past 50
		Run("click MenuCanvas.OnNextStage", "click MenuCanvas.OnRun", "tick 20");
		Assert.Equal("Animations/Player/Animator_Droid", P.animator.runtimeAnimatorController.name);
		Assert.InRange(P.currentHP, 131.5f, 132f); // Droid's 120 HP, +12 for the level bought
		string s = Run("show");
		Assert.Contains("StageCanvas/HP: 132", s);
		// The HP bar is 2 units wide per HP: 132 × 2 = 264.
		Assert.InRange(Width(s, "StageCanvas/HPBar"), 263f, 264f);
		Assert.Contains("StageCanvas/Score: 0", s);
		Assert.Contains("StageCanvas/Speed: 10", s);
		Assert.Contains("StageCanvas/StageTitle: 더 빨리 달려요!", s);
		Assert.Contains("Stage2BackgroundAudio: [playing", s);
		Assert.DoesNotContain("MenuBackgroundAudio: [playing", s);
		// Stage 2's map opens with tiles 2, 1, 3, each 20 wide from x -15.
		Assert.Equal(new[] { "2@-15", "1@5", "3@25" }, Live(g => !g.transform.parent && g.transform.Find("Grounds"))
			.OrderBy(g => g.transform.position.x).Select(g => g.name + "@" + g.transform.position.x));
		// Three backgrounds are laid end to end, 40 apart.
		GameObject[] backgrounds = Live(g => g.tag == "Background").OrderBy(g => g.transform.position.x).ToArray();
		Assert.Equal(3, backgrounds.Length);
		Assert.InRange(backgrounds[1].transform.position.x - backgrounds[0].transform.position.x, 39.9f, 40.1f);
		Assert.All(backgrounds, b => Assert.StartsWith("Background", b.GetComponent<SpriteRenderer>().sprite.name));
		Assert.Equal(5, Live(g => g.tag == "BackgroundObject").Length); // two clouds, three trees
	}

	[Fact]
	public void RunningBringsTilesAndBackgroundsDrainsHpAndRaisesTheHud()
	{
		Enter();
		// Stage 1's map also opens with tile "1" at x -15, the one that should scroll off first.
		GameObject firstTile = Live(g => g.name == "1" && g.transform.position.x == -15).Single();
		GameObject firstBackground = Live(g => g.tag == "Background").OrderBy(g => g.transform.position.x).First();
		Run("tick 100"); // past the first obstacle
		float hp = P.currentHP, score = Score;
		string before = Run("show");
		string after = Run("tick 50", "show"); // before the lemon and the third tile's obstacle
		// Fifty ticks drain about 1 HP and add about 1 point, so the two move in step.
		Assert.InRange(hp - P.currentHP, 0.9f, 1.1f);
		Assert.InRange(Score - score, 0.9f, 1.1f);
		Assert.Contains("StageCanvas/HP: " + Mathf.RoundToInt(P.currentHP), after);
		Assert.InRange(Width(after, "StageCanvas/HPBar"), 2 * P.currentHP - 0.1f, 2 * P.currentHP + 0.1f);
		Assert.Contains("StageCanvas/Score: " + Mathf.RoundToInt(Score), after);
		// On a fresh run the high score follows the current score.
		Assert.Contains("StageCanvas/HighScore: " + Mathf.RoundToInt(Score), after);
		int meter(string s) => int.Parse(Regex.Match(s, @"Meter: (\d+) m").Groups[1].Value);
		// The same 50 ticks cover about 10 m.
		Assert.InRange(meter(after) - meter(before), 9, 11); // 10 m a second
		Run("tick 200");
		// Unity's equality treats a destroyed object as null.
		Assert.True(firstTile == null, "the first tile, gone behind, is removed");
		Assert.Contains(Live(g => !g.transform.parent && g.transform.Find("Grounds")), g => g.transform.position.x > 29);
		Assert.True(firstBackground && firstBackground.activeSelf, "the first background is recycled, not destroyed");
		float[] xs = Live(g => g.tag == "Background").Select(g => g.transform.position.x).OrderBy(x => x).ToArray();
		Assert.Equal(3, xs.Length);
		// The recycled background is moved to the front of the line and keeps the 40 spacing.
		Assert.Equal(firstBackground.transform.position.x, xs[2]); // now last in line
		Assert.All(new[] { xs[1] - xs[0], xs[2] - xs[1] }, d => Assert.InRange(d, 39.9f, 40.1f));
		Assert.Equal(-4f, Y, 2); // the ground has no gaps
	}

	[Fact]
	public void JumpTwiceNotThriceLandAndNoJumpWhilePaused()
	{
		Enter();
		Rigidbody2D body = P.GetComponent<Rigidbody2D>();
		float ground = Y;
		Run("press Jump", "tick 10");
		Assert.True(Y > ground + 0.5f);
		Run("press Jump", "tick 2");
		// A second press mid-air sets a fresh upward velocity instead of adding to the fall.
		Assert.True(body.velocity.y > 5f, "the second jump starts afresh");
		Run("tick 5");
		float falling = body.velocity.y;
		// The velocity sampled while falling must keep decreasing, which shows the third press was
		// ignored.
		Run("press Jump", "tick 2");
		Assert.True(body.velocity.y < falling, "no third jump");
		Run("tick 150");
		// After landing the player is back at the starting height and grounded, so jumps reset.
		Assert.Equal(ground, Y, 2);
		Assert.True(P.grounded);
		Run("press Jump", "tick 10");
		Assert.True(Y > ground + 0.5f, "jumps again after landing");
		// A Jump pressed while paused has no effect after resuming: 10 frames later the player is
		// still on the ground.
		Run("tick 150", "click StageCanvas.GamePaused", "press Jump", "tick 5", "click GameOverCanvas.OnResume", "tick 10");
		Assert.Equal(ground, Y, 2);
	}

	[Fact]
	public void ItemsGoldHeartSwordLemonMagnetAndTheBlinkAsOneRunsOut()
	{
		Enter();
		// The gold count starts at 10 and reaches 50 from the map's coins within 60 frames.
		Assert.Contains("StageCanvas/Gold: 10", Run("show"));
		Assert.Contains("StageCanvas/Gold: 50", Run("tick 60", "show"));
		// From here on only the items set down count: the map's own are cleared away.
		foreach (GameObject items in EngineHost.Objects.Where(g => g && g.name == "Items")) Obj.Destroy(items);
		float hp = P.currentHP;
		GameObject heart = Pickup("1", "Heart");
		Run("tick");
		// A heart adds 10 HP; the lower bound allows for one frame of drain.
		Assert.InRange(P.currentHP - hp, 9.9f, 10f);
		Assert.True(heart == null);

		Pickup("3", "Sword");
		Pickup("2", "Lemon");
		// The sword doubles the player's x scale from 3 to 6 and sets the attack flag. The lemon
		// doubles the speed and spawns a RunEffect.
		Run("tick 12");
		Assert.Equal(6f, P.transform.localScale.x);
		Assert.True(P.animator.GetBool("bAttack"));
		Assert.Contains("StageCanvas/Speed: 20", Run("show"));
		GameObject effect = GameObject.Find("RunEffect");
		Assert.NotNull(effect);
		// The sword effect is still on after 242 frames.
		Run("tick 230");
		Assert.Equal(6f, P.transform.localScale.x);
		hp = P.currentHP;
		// Waits up to 80 frames for the scale to return to 3; the HP is sampled first so a hit
		// could be detected.
		Until(() => P.transform.localScale.x == 3f, 80);
		Assert.False(P.animator.GetBool("bAttack"));
		Assert.True(effect == null, "the run effect ends with the lemon");
		Assert.Contains("StageCanvas/Speed: 10", Run("show")); // and so does its speed
		Assert.True(Blinks(), "the player blinks as the items run out");
		// Less than 2 HP lost means only drain happened, since a hit costs 10.
		Assert.True(hp - P.currentHP < 2f, "no hit made that blink");

		Pickup("2", "Magnet");
		GameObject gold = Pickup("1", "Gold", 4f, 2f); // above the head: out of reach without the magnet
		int golds = Game.currentGameStatus.gameGold;
		Run("tick 10");
		// The first check tells a gold that is still hanging apart from one that never moved; the
		// second requires it to be gone.
		Assert.True(gold == null || Mathf.Abs(gold.transform.position.x - P.transform.position.x) < 0.5f, "pulled to the player");
		Assert.True(gold == null, "a pulled gold is collected, yet it hangs at " + (gold ? gold.transform.position : default));
		// One gold adds 10.
		Assert.Equal(golds + 10, Game.currentGameStatus.gameGold);
	}

	[Fact]
	public void AnObstacleOrADropTakesHpAndBlinksAndBlinkingKeepsSafe()
	{
		Enter();
		Run("tick 100"); // the second tile's obstacle
		// Exactly one hit of 10 HP was taken.
		Assert.InRange(Lost, 9.9f, 10.1f);
		Assert.Contains("Player/HitSound: [playing", Run("show"));
		Assert.True(Blinks());
		// A SlimGreen placed on the blinking player does no damage.
		Spawn("Prefabs/Dynamics/SlimGreen", P.transform.position);
		Run("tick 5");
		Assert.InRange(Lost, 9.9f, 10.1f); // nothing taken while blinking

		Run("tick 100");
		// The map's items are cleared so that only the placed plane can cause the next hit.
		foreach (GameObject items in EngineHost.Objects.Where(g => g && g.name == "Items")) Obj.Destroy(items);
		GameObject plain = Tile("3").transform.Find("Items").Find("Plain").gameObject;
		plain.transform.position = P.transform.position + new Vector3(12, 5.55f, 0); // a plane coming in
		// Waits until a second hit lands, up to 200 frames; the total must then be exactly 20.
		Until(() => Lost > 15f, 200);
		Assert.InRange(Lost, 19.9f, 20.1f);
		// The hit came from a SlimGreen dropped near the player.
		Assert.Contains(Live(g => g.name == "SlimGreen"), d => Mathf.Abs(d.transform.position.x - P.transform.position.x) < 1f);
		Assert.True(Blinks());
		// The drops still ahead of the player are recorded while the player blinks.
		GameObject[] drops = Live(g => g.name == "SlimGreen" && g.transform.position.x > P.transform.position.x);
		Run("tick 60");
		// After 60 frames each drop is gone or has passed far left of x -7, and none of them
		// caused a third hit.
		Assert.All(drops, d => Assert.True(!d || d.transform.position.x < -7, "later drops passed the blinking player"));
		Assert.InRange(Lost, 19.9f, 20.1f);
	}

	[Fact]
	public void GameOverSettlesGoldHighScoreSavesAndBackToMenu()
	{
		Enter();
		Until(() => P.currentHP <= 0, 3000); // no jumps: Wolfoo's 100 HP run out before the boss
		Run("tick 5", "click StageCanvas.GamePaused", "click GameOverCanvas.OnResume"); // a pause while falling
		Until(() => GameObject.Find("GameOverScreen"), 100);
		string s = Run("show");
		Assert.Contains("StageCanvas/GameOverScreen: [open]", s);
		Assert.Contains("GameOverScreen/GameOverText: Game Over", s);
		Assert.Contains("GameOverScreen/CharacterImg0: [image Wolfoo]", s);
		Assert.Contains("GameEndSound: [playing", s);
		Assert.DoesNotContain("BossPanel", s);
		// Time stays stopped while the game over screen is shown.
		Assert.Equal(0f, Time.timeScale);
		int runGold = Game.currentGameStatus.gameGold, best = Mathf.RoundToInt(Score);
		Assert.True(runGold > 500, "gold picked up: " + runGold);
		Assert.InRange(best, 25, 45);
		// The run's gold is added to a starting bank of 500.
		Assert.Equal(500 + runGold, Game.gold);
		Assert.Equal(best, Mathf.RoundToInt(Game.highScores[0]));
		Assert.False(Game.stageStates[1].opened, "stage 2 opens at 50");
		// Each saved line is a key, a type letter and a value, separated by tabs; the float high
		// score keeps its integer part followed by a decimal point.
		string saved = File.ReadAllText(prefsFile);
		Assert.Contains("Gold\ti\t" + (500 + runGold), saved);
		Assert.Matches(@"HighScore0\tf\t" + (int)Game.highScores[0] + @"\.", saved);

		s = Run("click GameOverCanvas.OnBackToMenu", "tick", "show");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		// The menu shows the gold with thousands separators ("N0").
		Assert.Contains("MenuCanvas/Gold: " + (500 + runGold).ToString("N0"), s);
		Assert.Contains("MenuCanvas/HighScore: " + best, s);
		Assert.Contains("MenuBackgroundAudio: [playing", s);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BossComesAfterTheMapWeaponsBringItDownAndTheStageIsCleared()
	{
		Run("click MenuCanvas.OnOption", "type CouponInput showmethemoney", "click MenuCanvas.OnCheckCoupon", "click MenuCanvas.OnCancelOption");
		for (int i = 0; i < 9; i++) Run("click MenuCanvas.OnUpgrade 0"); // 190 HP: enough to reach the boss and beat it
		Enter();
		// The boss only appears after the whole map, up to 3000 frames, and the boss tiles named
		// "100" are live by then.
		Until(() => GameObject.Find("Boxer"), 3000);
		Assert.NotEmpty(Live(g => g.name == "100"));
		string s = Run("show");
		Assert.Contains("BossPanel/BossName: Boxer", s);
		// The boss HP bar starts 200 wide.
		Assert.Equal(200f, Width(s, "BossPanel/BossHPBar"));
		Transform bar = GameObject.Find("BossHPBar").transform;
		Until(() => bar.localScale.x < 1f, 600);
		// Once the bar shrinks, a single weapon hit is shown to take 20 of 200.
		Assert.Equal(180f, Width(Run("show"), "BossPanel/BossHPBar"));
		Until(() => GameObject.Find("StagePanel"), 1500);
		s = Run("show");
		Assert.Contains("StagePanel/StageClearText: Stage Clear!", s);
		Assert.Equal(0f, Width(s, "BossPanel/BossHPBar"));
		// Clearing the stage slows time to 0.1 until the result screen comes.
		Assert.Equal(0.1f, Time.timeScale);
		Until(() => GameObject.Find("GameOverScreen"), 300);
		s = Run("show");
		Assert.Contains("GameOverScreen/GameOverText: You Win!", s);
		Assert.Contains("GameOverScreen/BossImg0: [image Boxer]", s);
		Assert.DoesNotContain("CharacterImg0", s);
		Assert.Single(Live(g => g.GetComponent<Boss>()));
		Assert.Equal(1, Game.stageStates[0].cleard);
		Assert.True(Game.stageStates[1].opened, "the win's score " + Score + " opens stage 2");
		// Back on the menu, stage 1 shows the clear mark.
		Assert.Contains("MenuCanvas/ClearImage: [image Clear]", Run("click GameOverCanvas.OnBackToMenu", "tick", "show"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeGoesOn()
	{
		Enter();
		string s = Run("tick 30", "click StageCanvas.GamePaused", "show");
		Assert.Contains("StageCanvas/GamePausedScreen: [open]", s);
		Assert.Contains("GamePausedScreen/WarnText: Paused.", s);
		float score = Score, hp = P.currentHP;
		Transform ground = Live(g => g.tag == "Ground").First().transform;
		float x = ground.position.x;
		// While paused, 100 ticks leave the whole dump unchanged, as well as the score, the HP and
		// the ground's position.
		Assert.Equal(s, Run("tick 100", "show"));
		Assert.Equal(score, Score);
		Assert.Equal(hp, P.currentHP);
		Assert.Equal(x, ground.position.x);
		s = Run("click GameOverCanvas.OnResume", "tick 50", "show");
		Assert.DoesNotContain("GamePausedScreen", s);
		// Fifty frames after resuming, exactly one more point is scored and the ground has moved
		// left.
		Assert.InRange(Score - score, 0.99f, 1.01f);
		Assert.True(ground.position.x < x);
	}

	[Fact]
	public void Destroyer_TakesATileDownByItsLastGroundAPieceOtherwiseAndOnlyHidesBackgrounds()
	{
		Enter();
		GameObject whole = Tile("1", -39.5f); // its last ground at the destroyer (x -22)
		GameObject part = Tile("2", -24.5f); // its first ground there
		Transform grounds = part.transform.Find("Grounds");
		GameObject first = grounds.Find("Ground0").gameObject, second = grounds.Find("Ground1").gameObject;
		GameObject background = Spawn("Prefabs/Maps/Stage1/Background", new Vector3(-5, 0, 10));
		GameObject cloud = Spawn("Prefabs/Maps/Stage1/BackgroundObject", new Vector3(-22, 0, 5));
		// Two frames are enough for the destroyer at x -22 to act on everything placed there.
		Run("tick 2");
		Assert.True(whole == null, "the whole tile goes with its last ground");
		Assert.True(first == null);
		Assert.True(part && second, "a tile whose first ground goes stays");
		Assert.True(background && !background.activeSelf, "a background is only deactivated");
		Assert.True(cloud == null);
	}

	[Fact]
	public void Boss_IsHurtOnlyByWeaponsThrownAtItNotByOnesLyingOnItsTiles()
	{
		Enter();
		Spawn("Prefabs/Bosses/Boxer", new Vector3(8, -2.5f, 0));
		Run("tick");
		// A fresh boss shows a full bar of 200.
		Assert.Equal(200f, Width(Run("show"), "BossPanel/BossHPBar"));
		GameObject lying = Tile("100").transform.Find("Items").Find("Weapon").gameObject;
		lying.transform.position = new Vector3(9f, -3.55f, 0); // on a boss tile, passing the boss
		Run("tick 5");
		// The lying weapon neither hits the boss nor is destroyed.
		Assert.True(lying, "a lying weapon passes by");
		Assert.Equal(200f, Width(Run("show"), "BossPanel/BossHPBar"));
		Obj.Destroy(lying);
		GameObject thrown = Pickup("100", "Weapon"); // the player touches it
		// The touched weapon is thrown and disappears on hitting the boss, which takes 20 off the
		// bar.
		Until(() => !thrown, 200);
		Assert.Equal(180f, Width(Run("show"), "BossPanel/BossHPBar"));
	}

	[Fact]
	public void MoveObject_ThrownObjectsExpireScrollingOnesDoNotAndWaitingOnesKeepToTheGround()
	{
		Enter();
		Transform items = Tile("100", -10).transform.Find("Items");
		// The tile's items are lifted to y 20, so the player never touches them.
		items.position = new Vector3(-10, 20, 0); // out of everyone's way
		ItemCollect[] weapons = items.GetComponentsInChildren<ItemCollect>();
		// The first weapon is made to fly; the second is left to scroll with the map.
		GameObject thrown = weapons[0].gameObject, lying = weapons[1].gameObject;
		Run("tick");
		thrown.GetComponent<MoveObject>().SetToRight(1f);
		float x = thrown.transform.position.x, lx = lying.transform.position.x;
		Run("tick 45");
		Assert.True(thrown && thrown.transform.position.x > x + 5f, "flies right");
		Run("tick 10");
		// Fifty-five frames after SetToRight the thrown weapon has been removed.
		Assert.True(thrown == null, "gone after its second");
		// The scrolling weapon is still there and has moved left more than 6.
		Assert.True(lying && lying.transform.position.x < lx - 6f, "a scrolling one stays");

		// At depth 3 an object scrolls at half the ground's speed, but while it waits for the player
		// to come within moveWhenClose it keeps to the ground.
		GameObject tile = Tile("1");
		Transform ground = tile.transform.Find("Grounds").Find("Ground0"), waiting = tile.transform.Find("Items").Find("Heart");
		waiting.position = new Vector3(ground.position.x + 12, 20, 3);
		// Sets the private threshold to the current gap minus 1, so the object keeps waiting until
		// the player has closed 1 more unit.
		Host.Set(waiting.GetComponent<MoveObject>(), "moveWhenClose", waiting.position.x - P.transform.position.x - 1);
		// Advances one frame and divides how far the object moved by how far the ground moved: 1
		// means it is holding to the ground, 0.5 means it is scrolling at depth speed.
		float Ratio()
		{
			float g = ground.position.x, w = waiting.position.x;
			Run("tick");
			return (w - waiting.position.x) / (g - ground.position.x);
		}
		Assert.InRange(Ratio(), 0.99f, 1.01f);
		Run("tick 20");
		// Twenty frames later the player has come within the threshold, and the object moves at
		// half the ground's speed.
		Assert.InRange(Ratio(), 0.49f, 0.51f);
	}
}
