/*
 * Drives the Menu scene through the host's console commands, then checks the printed screen and
 * the state in GlobalGameManager and PlayerPrefData. Screen adds a tick and a show, so the menu
 * has refreshed before the screen is read. Said also captures Console output, which is where
 * service messages and OpenURL go. The base class restarts the game with an empty prefs file for
 * every test, so the defaults hold at the start of each one: 500 gold and Wolfoo at index 0.
 * Several tests call Host.Start again to check what comes back through the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The Menu scene's jobs driven as a player would, and the rules they rest on.
public class MenuTests : GameTest
{
	// The commands, a frame for the menu to refresh, then what the screen shows.
	static string Screen(params string[] lines) => Run(lines.Concat(new[] { "tick", "show" }).ToArray());

	/// <summary>
	/// Each line only has to appear somewhere as a substring, in any order, so a fragment such as
	/// "BossImg: [image 0,0,0,255" checks just the start of a line.
	/// </summary>
	static void Sees(string screen, params string[] lines) { foreach (string l in lines) Assert.Contains(l, screen); }

	// What the commands printed, to the host's writer and to the console (services, Debug.Log, OpenURL).
	static string Said(params string[] lines)
	{
		// Console.Out is swapped for the length of the commands and restored in finally, even if a
		// command throws. The host writer's text comes before the console's.
		TextWriter old = Console.Out;
		StringWriter console = new StringWriter();
		Console.SetOut(console);
		try { return Run(lines) + console; }
		finally { Console.SetOut(old); }
	}

	/// <summary>
	/// Signs out only when signed in, so the test starts signed out either way.
	/// </summary>
	static void SignOut() { if (Game.IsGoogleSigned()) Game.GoogleSignout(); }

	[Fact]
	public void MenuOpensWithSavedProgress()
	{
		// Each line is a key, a tab, a type letter (i, f or s), a tab and the value. The file is
		// written after the base constructor has already started the game, so Host.Start runs
		// again to read it. The stored 12.6 shows as HighScore: 13, so the screen rounds the
		// score.
		File.WriteAllText(prefsFile, "LanguageString\ts\t한국어\nHighScore0\tf\t12.6\nStageClear0\ti\t1\n");
		Host.Start();
		Sees(Run("show"), "Title: 달릴 친구를 고르세요", "RunText: 달리기", "Attribute0: 체력", "Attribute3: 행운",
			"MenuCanvas/Gold: 500", "MenuCanvas/Name: Wolfoo", "MenuCanvas/Property0: 100", "MenuCanvas/Property1: 10",
			"MenuCanvas/Property2: 5", "MenuCanvas/Property3: 1", "NeedGold0: 100", "NeedGold1: 100", "NeedGold2: 100",
			"NeedGold3: 500", "BossName: Boxer", "HighScore: 13", "ClearImage: [image Clear]",
			"MenuBackgroundAudio: [playing, volume 1]");
	}

	[Fact]
	public void BrowseCharacters()
	{
		// The list has five characters. Prev from index 0 wraps to the last one, Cower, and two
		// Nexts from Cower reach Foxy at index 1. A character not owned shows its image tinted
		// 0,0,0,255, while owned Wolfoo's image has no tint.
		Game.characterStates[1].currentLevel[0] = 3;
		string s = Screen("click MenuCanvas.OnPrevCharacter");
		Sees(s, "MenuCanvas/Name: Cower", "MenuCanvas/Price: 12,000", "MenuCanvas/Property0: 160", "CharacterImg: [image 0,0,0,255 Animations/UI/Animator_Cower_UI]");
		s = Screen("click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnNextCharacter");
		Sees(s, "MenuCanvas/Name: Foxy", "Description: A quick fox", "MenuCanvas/Property0: 130", "MenuCanvas/Property3: 2", "NeedGold0: 300", "[image 0,0,0,255 Animations/UI/Animator_Foxy_UI]");
		// Four more Nexts from index 1 give 5 mod 5 = 0, back to Wolfoo.
		s = Screen("click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnNextCharacter");
		Sees(s, "MenuCanvas/Name: Wolfoo", "MenuCanvas/CharacterImg: [image Animations/UI/Animator_Wolfoo_UI]");
		Assert.Equal(0, Game.playerIndex);
	}

	[Fact]
	public void BrowseStages()
	{
		// A high score of 4.4 shows as 4, and cleard 1 shows the Clear image.
		Game.highScores[0] = 4.4f;
		Game.stageStates[0].cleard = 1;
		Sees(Screen(), "BossName: Boxer", "HighScore: 4", "ClearImage: [image Clear]");
		string s = Screen("click MenuCanvas.OnNextStage");
		Sees(s, "BossName: Mission needed", "BossImg: [image 0,0,0,255 Animations/UI/Animator_Wang_UI]");
		Assert.DoesNotContain("ClearImage", s);
		// There are four stages. A disabled stage reads Coming Soon, an opened stage 3 shows
		// R.Boxer in red with a title image, Next from the last stage wraps to Boxer, and Prev
		// wraps back.
		Game.stageStates[2].enabled = false;
		Game.stageStates[3].opened = true;
		Sees(Screen("click MenuCanvas.OnNextStage"), "BossName: Coming Soon", "BossImg: [image 0,0,0,255");
		s = Screen("click MenuCanvas.OnNextStage");
		Sees(s, "BossName: R.Boxer", "BossImg: [image 255,0,0,255 Animations/UI/Animator_R.Boxer_UI]", "BossTitle: [image BossTitle]");
		s = Screen("click MenuCanvas.OnNextStage");
		Sees(s, "BossName: Boxer", "BossImg: [image Animations/UI/Animator_Boxer_UI]");
		Assert.DoesNotContain("BossTitle", s);
		Sees(Screen("click MenuCanvas.OnPrevStage"), "BossName: R.Boxer");
	}

	[Fact]
	public void Upgrade()
	{
		// Raising property 0 from level 1 costs 100, so gold goes 500 to 400. The stat goes 100 to
		// 110, and the next cost is level times 100, here 200. The new level is written to the
		// prefs file at once, without a quit.
		string s = Screen("click MenuCanvas.OnUpgrade 0");
		Sees(s, "MenuCanvas/Gold: 400", "MenuCanvas/Property0: 110", "NeedGold0: 200");
		Assert.Equal(2, Game.characterStates[0].currentLevel[0]);
		Assert.Contains("CharProperty00\ti\t2", File.ReadAllText(prefsFile));
		// Property 3 needs 500 but only 400 is left, so gold, level and cost stay as they were.
		s = Screen("click MenuCanvas.OnUpgrade 3");
		Sees(s, "MenuCanvas/Gold: 400", "MenuCanvas/Property3: 1", "NeedGold3: 500");
		Assert.Equal(1, Game.characterStates[0].currentLevel[3]);
	}

	[Fact]
	public void BuyCharacter()
	{
		// Found before any click, while the buy button's state can still be read. It stays hidden
		// while gold (500) is below Foxy's 3,000.
		GameObject buy = EngineHost.Objects.Single(g => g.name == "BuyButton");
		string s = Screen("click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnCharacter");
		Sees(s, "PurchasePanel: [open]", "PurchasePanel/Name: Foxy", "PurchasePanel/Price: 3,000");
		Assert.False(buy.activeSelf);
		Game.gold = 5000;
		// Both clicks are ignored while the purchase panel is open: the character stays at index
		// 1, and the stage stays at the first, where Prev would otherwise wrap to the last.
		Run("click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnPrevStage");
		Assert.Equal(1, Game.playerIndex);
		Assert.Equal(GameEnum.eStages.STAGE_1, Game.currentGameStatus.currentStage);
		s = Screen("click MenuCanvas.OnCancelPurchase", "click MenuCanvas.OnCharacter");
		Assert.True(buy.activeSelf);
		// 5,000 minus 3,000 leaves 2,000. Foxy becomes owned, so its image loses the black tint
		// and the buy button hides again.
		s = Screen("click MenuCanvas.OnPurchase");
		Sees(s, "MenuCanvas/Gold: 2,000", "MenuCanvas/CharacterImg: [image Animations/UI/Animator_Foxy_UI]");
		Assert.Equal(1, Game.characterStates[1].own);
		Assert.False(buy.activeSelf);
		Assert.DoesNotContain("PurchasePanel", Screen("click MenuCanvas.OnCancelPurchase"));
	}

	[Fact]
	public void SoundOption()
	{
		Sees(Screen("click MenuCanvas.OnOption"), "OptionPanel: [open]", "SoundSlider: [slider 1]");
		// Replace drops the carriage returns that Windows line endings would add.
		Assert.Equal("no slider: NoSuchSlider\n", Run("slide NoSuchSlider 0.5").Replace("\r", ""));
		Assert.Equal("not a number: loud\n", Run("slide SoundSlider loud").Replace("\r", ""));
		Sees(Screen("slide SoundSlider 0.3"), "SoundSlider: [slider 0.3]");
		string s = Screen("click MenuCanvas.OnConfirmOption");
		Sees(s, "MenuBackgroundAudio: [playing, volume 0.3]");
		Assert.DoesNotContain("OptionPanel", s);
		Assert.Equal(0.3f, PlayerPrefData.GetSoundValue());
		// Cancel drops the unsaved 0.8. The music and the click sound keep the confirmed 0.3.
		Run("click MenuCanvas.OnOption", "slide SoundSlider 0.8");
		Sees(Screen("click MenuCanvas.OnCancelOption"), "MenuBackgroundAudio: [playing, volume 0.3]", "ClickSound: [playing, volume 0.3]");
		Assert.Equal(0.3f, Game.option.sound);
	}

	[Fact]
	public void Language()
	{
		// Index 1 switches to Korean and 0 back to English; each switch is saved at once as the
		// language string.
		string s = Screen("click MenuCanvas.OnOption", "click MenuCanvas.OnChangeLanguage 1");
		Sees(s, "Title: 달릴 친구를 고르세요", "LeaderboardText: 순위표", "SoundText: 소리", "CurrentLanguage: 한국어", "Attribute1: 공격력", "Notice: 알림");
		Assert.Equal("한국어", PlayerPrefData.GetLanguageString());
		s = Screen("click MenuCanvas.OnChangeLanguage 0");
		Sees(s, "Title: Choose Your Runner", "LeaderboardText: Leaderboard", "SoundText: Sound", "CurrentLanguage: English", "Attribute1: Power");
		Assert.Equal("English", PlayerPrefData.GetLanguageString());
	}

	[Fact]
	public void SignInAndOut()
	{
		SignOut();
		Sees(Screen("click MenuCanvas.OnOption"), "GoogleSign: Sign in");
		Sees(Screen("click MenuCanvas.OnSignIn"), "GoogleSign: Sign out");
		Assert.True(Game.IsGoogleSigned());
		// A second click on OnSignIn signs out, so the same button toggles.
		Sees(Run("click MenuCanvas.OnSignIn", "show"), "GoogleSign: Sign in");
		Assert.False(Game.IsGoogleSigned());
	}

	[Fact]
	public void LeaderboardAndAchievements()
	{
		SignOut();
		// Signed out, OnAchievement opens nothing. OnLeaderboard signs in first, after which
		// achievements open and the leaderboard no longer signs in again; the last SignOut leaves
		// the test signed out.
		Assert.DoesNotContain("achievements open", Said("click MenuCanvas.OnAchievement"));
		Sees(Said("click MenuCanvas.OnLeaderboard"), "signed in", "leaderboards open");
		Sees(Said("click MenuCanvas.OnAchievement"), "achievements open");
		Assert.DoesNotContain("signed in", Said("click MenuCanvas.OnLeaderboard"));
		SignOut();
	}

	[Fact]
	public void WatchAdForGold()
	{
		// The first visit has no ad ready and hides the confirm button. After closing and opening
		// again an ad is ready, and watching it adds 100 gold (500 to 600).
		Sees(Screen("click MenuCanvas.OnAddCoin"), "AdPanel: [open]", "AdText: No ad is ready");
		Assert.False(GameObject.Find("AdPanel/ConfirmAdButton"));
		Sees(Screen("click MenuCanvas.OnCloseAd", "click MenuCanvas.OnAddCoin"), "AdText: An ad is ready");
		Assert.True(GameObject.Find("AdPanel/ConfirmAdButton"));
		string s = Screen("click MenuCanvas.OnConfirmWatchAd");
		Sees(s, "MenuCanvas/Gold: 600", "AdMessage: You got 100 gold!");
		Assert.DoesNotContain("AdPanel", s);
		Assert.DoesNotContain("AdPanel", Screen("click MenuCanvas.OnAddCoin", "click MenuCanvas.OnCloseAd"));
	}

	[Fact]
	public void Coupons()
	{
		Run("click MenuCanvas.OnOption");
		InputField field = GameObject.Find("OptionPanel/CouponInput").GetComponent<InputField>();
		// The code adds 100,000 gold (500 to 100,500) and empties the field.
		Sees(Screen("type CouponInput ShowMeTheMoney", "click MenuCanvas.OnCheckCoupon"), "MenuCanvas/Gold: 100,500");
		Assert.Equal("", field.text);
		// None of these three entries adds gold: the same code in lower case, an unknown code and
		// an empty field. A different code, NEWRELEASE, then adds another 100,000.
		Run("type CouponInput showmethemoney", "click MenuCanvas.OnCheckCoupon", "type CouponInput nosuchcode",
			"click MenuCanvas.OnCheckCoupon", "type CouponInput", "click MenuCanvas.OnCheckCoupon");
		Assert.Equal(100500, Game.gold);
		Sees(Screen("type CouponInput NEWRELEASE", "click MenuCanvas.OnCheckCoupon"), "MenuCanvas/Gold: 200,500");
	}

	[Fact]
	public void CreditsAndFacebook()
	{
		Sees(Screen("click MenuCanvas.OnCredit"), "CreditPanel: [open]");
		Assert.DoesNotContain("CreditPanel", Screen("click MenuCanvas.OnCloseCredit"));
		// The stub's Application.OpenURL only prints the address, so Said catches it.
		Sees(Said("click MenuCanvas.OnFacebook"), "Open URL: https://www.facebook.com/");
	}

	[Fact]
	public void QuitBox()
	{
		// Escape comes through the stub's Input as a key down for one frame.
		Sees(Screen("press Escape"), "ClosePanel: [open]", "QuitMessage: Do you want to quit the game?");
		Assert.DoesNotContain("ClosePanel", Screen("click MenuCanvas.OnCanceClose"));
		// Quitting goes through Application.Quit, which saves PlayerPrefs, so the Korean choice
		// reaches the file.
		Run("click MenuCanvas.OnChangeLanguage 1", "click MenuCanvas.OnClosePanel", "click MenuCanvas.OnQuitGame");
		Assert.True(Application.quitRequested);
		Assert.Contains("LanguageString\ts\t한국어", File.ReadAllText(prefsFile));
	}

	[Fact]
	public void ResetData()
	{
		Game.gold = 9;
		Game.characterStates[1].own = 1;
		Game.characterStates[0].currentLevel[2] = 5;
		Game.highScores[0] = 77;
		// Written to PlayerPrefs and read back, so the reset has saved values to clear and not
		// just fields.
		Game.UpdatePlayerPrefabs();
		Game.LoadFromPrefabs();
		Game.playerIndex = 1;
		// The reset restores 500 gold, Wolfoo as the current character, level 1 properties, no
		// high score, no owned Foxy and a closed stage 1.
		Sees(Screen("click MenuCanvas.ResetPrefabs"), "MenuCanvas/Gold: 500", "MenuCanvas/Name: Wolfoo", "MenuCanvas/Property2: 5", "HighScore: 0");
		Assert.Equal(0, Game.characterStates[1].own);
		Assert.Equal(1, Game.characterStates[0].currentLevel[2]);
		Assert.False(Game.stageStates[1].opened);
	}

	[Fact]
	public void RunAStage()
	{
		// Foxy is not owned, so Run stays in Menu. Back on Wolfoo, stage 1 is not opened yet, so
		// Run stays again. Once stage 1 is opened, Run loads Bridge and saves 1 as the last stage.
		Run("click MenuCanvas.OnNextCharacter", "click MenuCanvas.OnRun");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Run("click MenuCanvas.OnPrevCharacter", "click MenuCanvas.OnNextStage", "click MenuCanvas.OnRun");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Game.stageStates[1].opened = true;
		Run("click MenuCanvas.OnRun");
		Assert.Equal("Bridge", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefData.GetLastSavedStage());
	}

	[Fact]
	public void LookAtCharacterInGrid()
	{
		Game.characterStates[1].own = 1;
		// Character 2, Droid, is looked at while Wolfoo stays current. Its button is tinted white
		// at alpha 125 and the others black; the check mark stays on button 0, and owned buttons
		// read Own.
		string s = Run("click SelectCharacterController.SelectCharacter 2", "show");
		Sees(s, "CharBtn2: [image 255,255,255,125]", "CharBtn0: [image 0,0,0,125]", "CharBtn0/CheckMark", "CharBtn1/Price: Own",
			"CharBtn2/Price: 5,000", "PurchaseBtn/Text: Purchase", "CharacterGrid/Name: Droid", "CharacterGrid/Price: 5,000",
			"CharacterGrid/Property0: 120", "CharacterGrid/CharacterImg: [image Animations/UI/Animator_Droid_UI]");
		Assert.DoesNotContain("CharBtn2/CheckMark", s);
		// The purchase button reads Purchase for a character not owned, Select for an owned one
		// that is not current, and Selected for the current one.
		Sees(Run("click SelectCharacterController.SelectCharacter 1", "show"), "PurchaseBtn/Text: Select", "CharacterGrid/Price: 3,000");
		Sees(Run("click SelectCharacterController.SelectCharacter 0", "show"), "PurchaseBtn/Text: Selected");
	}

	[Fact]
	public void BuyOrSelectInGrid()
	{
		Game.gold = 6000;
		// The purchase lands after more than five ticks and within fifteen. Then 6,000 minus 5,000
		// leaves 1,000, Droid becomes owned and current, and both are saved.
		Run("click SelectCharacterController.SelectCharacter 2", "click SelectCharacterController.SelectOrPurchase", "tick 5");
		Assert.Equal(0, Game.characterStates[2].own);
		string s = Run("tick 10", "show");
		Assert.Equal((1, 2, 1000), (Game.characterStates[2].own, Game.playerIndex, Game.gold));
		Sees(s, "CharBtn2/CheckMark", "CharBtn2/Price: Own", "PurchaseBtn/Text: Selected");
		Assert.Equal((1, 2), (PlayerPrefData.GetOwnStatus(2), PlayerPrefData.GetSelectedCharIndex()));
		// Choosing an owned character costs nothing, and the choice is saved.
		Run("click SelectCharacterController.SelectCharacter 0", "click SelectCharacterController.SelectOrPurchase", "tick 15");
		Assert.Equal((0, 1000), (Game.playerIndex, Game.gold));
		Assert.Equal(0, PlayerPrefData.GetSelectedCharIndex());
	}

	[Fact]
	public void ProgressKeptBetweenStarts()
	{
		// The quit command saves the prefs, and the restart reads them back.
		Run("click MenuCanvas.OnUpgrade 0", "click MenuCanvas.OnChangeLanguage 1", "quit");
		Host.Start();
		Sees(Run("show"), "MenuCanvas/Gold: 400", "MenuCanvas/Property0: 110", "NeedGold0: 200", "Title: 달릴 친구를 고르세요");
	}

	[Fact]
	public void PrefDataDefaultsAndRoundTrips()
	{
		// With no saved keys the defaults are 500 gold, property level 1, character 1 not owned,
		// sound 1 and English.
		Assert.Equal((500, 1, 0, 1f, "English"), (PlayerPrefData.GetGold(), PlayerPrefData.GetCharacterPropertyLevel(4, 3),
			PlayerPrefData.GetOwnStatus(1), PlayerPrefData.GetSoundValue(), PlayerPrefData.GetLanguageString()));
		Assert.Equal(0, PlayerPrefData.SetGold(0));
		Assert.Equal(1, PlayerPrefData.SetOwnStatus(0, 0));
		// Even after DeleteAll, character 0 reads as owned.
		PlayerPrefs.DeleteAll();
		Assert.Equal(1, PlayerPrefData.GetOwnStatus(0));
		// Saved with Save and read back after the restart, so the customer ID keeps its value
		// between starts.
		int id = PlayerPrefData.GetCustomerID();
		PlayerPrefData.SetHighScores(2, 87.65f);
		PlayerPrefData.SetSoundValue(0.35f);
		PlayerPrefs.Save();
		Host.Start();
		Assert.Equal((87.65f, 0.35f, id), (PlayerPrefData.GetHighScores(2), PlayerPrefData.GetSoundValue(), PlayerPrefData.GetCustomerID()));
	}

	[Fact]
	public void ManagerStateSurvivesUpdateAndLoad()
	{
		Game.gold = 1234; Game.totalCollectedGold = 5678; Game.playerIndex = 3; Game.lastSavedStage = 2;
		Game.characterStates[3].own = 1; Game.characterStates[3].currentLevel[1] = 4; Game.characterStates[0].own = 0;
		Game.stageStates[1].cleard = 1; Game.highScores[1] = 61.5f; Game.couponStatus[5] = 1;
		Game.option.sound = 0.4f; Game.option.languageString = "한국어";
		Game.UpdatePlayerPrefabs();
		Game.gold = 0; Game.option.sound = 1; Game.characterStates[3].currentLevel[1] = 1;
		Game.LoadFromPrefabs();
		// A lastSavedStage of 2 comes back as STAGE_3, so stage numbers start at STAGE_1 for index
		// 0. Character 0 set to not owned stays not owned, and character 4 stays at its default 0.
		Assert.Equal((1234, 5678, 3, GameEnum.eStages.STAGE_3), (Game.gold, Game.totalCollectedGold, Game.playerIndex, Game.currentGameStatus.currentStage));
		Assert.Equal((1, 4, 1, 0), (Game.characterStates[3].own, Game.characterStates[3].currentLevel[1], Game.characterStates[0].own, Game.characterStates[4].own));
		Assert.Equal((1, 61.5f, 1, 0.4f, "한국어"), (Game.stageStates[1].cleard, Game.highScores[1], Game.couponStatus[5], Game.option.sound, Game.option.languageString));
	}

	[Fact]
	public void StageOpensFromPreviousHighScore()
	{
		PlayerPrefData.SetHighScores(0, 50f);
		PlayerPrefData.SetHighScores(1, 69.4f);
		PlayerPrefData.SetHighScores(2, 89.6f);
		Game.LoadFromPrefabs();
		// Stage 0 is open with no score; each later stage depends on the previous stage's high
		// score. Here 69.4 leaves stage 2 closed while 89.6 opens stage 3.
		Assert.Equal(new[] { true, true, false, true }, Game.stageStates.Select(s => s.opened));
		// 49.4 falls short where 50 opened stage 1.
		PlayerPrefData.SetHighScores(0, 49.4f);
		Game.LoadFromPrefabs();
		Assert.True(Game.stageStates[0].opened);
		Assert.False(Game.stageStates[1].opened);
	}

	[Fact]
	public void SecondManagerRemovesItselfWhenMenuLoadsAgain()
	{
		GlobalGameManager first = Game;
		Game.gold = 4321;
		// Loading Menu again brings a second manager, which removes itself. The first one keeps
		// its gold, and the music plays once.
		SceneManager.LoadScene("Menu");
		string s = Screen();
		Assert.Same(first, Game);
		Assert.Single(EngineHost.Objects, g => g && g.GetComponent<GlobalGameManager>());
		Sees(s, "MenuCanvas/Gold: 4,321", "MenuBackgroundAudio: [playing, volume 1]");
		Assert.Single(s.Split('\n'), l => l.Contains("MenuBackgroundAudio"));
	}
}
