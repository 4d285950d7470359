/*
 * Holds the game's progress in memory, loads it from PlayerPrefData when the first instance wakes,
 * and writes it back on request. LoadFromPrefabs joins fixed tables with the saved values. The
 * tables hold each character's name, price, description and property growth, and each stage's boss
 * and opening score. The saved values are levels, ownership, high scores and coupons.
 * UpdatePlayerPrefabs writes the values back and SaveGameData flushes PlayerPrefs, so they are
 * called in that order. The Report methods forward scores and achievements to PlayGamesPlatform,
 * and ShowAd pays gold for a watched rewarded ad.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using Ads;

/// <summary>
/// Keeps the game's data and state across scenes and saves them through PlayerPrefData. Sign-in,
/// leaderboards, achievements and rewarded ads go through the service stand-ins.
/// </summary>
public class GlobalGameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake. GameStatus.initalizeStatus reads high scores through it, so a run
	/// cannot be initialised before a manager has woken.
	/// </summary>
	public static GlobalGameManager instance;

	[System.Serializable]
	public class CharacterState
	{
		public string name;
		public string shortDescription;
		public int price;
		public int own;
		/// <summary>
		/// One level per eCharacterProperties entry, indexed by that entry's value.
		/// </summary>
		public int[] currentLevel = new int[4];
	}
	[System.Serializable]
	public class StageState
	{
		public string bossName;
		public bool enabled;
		public bool opened;
		/// <summary>
		/// Set to 1 once the stage's boss is beaten, as ReportUnlockDefeatBoss does; otherwise it
		/// holds the saved value.
		/// </summary>
		public int cleard;
		public int openScore;
	}
	[System.Serializable]
	public class Option
	{
		public float sound;
		public string languageString;
	}
	[System.Serializable]
	public class GameStatus
	{
		public GameEnum.eStages currentStage;
		public float baseSpeed;
		public float gameScore;
		public float gameHighScore;
		public bool gameOver;
		public int gameGold;
		// for a new run
		public void initalizeStatus()
		{
			baseSpeed = BASE_SPEED;
			gameScore = 0;
			// Reads currentStage, so that field must already name the stage being started.
			gameHighScore = GlobalGameManager.instance.highScores[(int)currentStage];
			gameOver = false;
			gameGold = 0;
		}
	}

	// characters, in ResourceInformation.enumerationPlayers order
	static readonly string[] characterNames = { "Wolfoo", "Foxy", "Droid", "Piggy", "Cower" };
	/// <summary>
	/// Indexed like characterNames; the first character costs nothing.
	/// </summary>
	static readonly int[] characterPrices = { 0, 3000, 5000, 8000, 12000 };
	static readonly string[] characterDescriptions = {
		"A brave wolf cub who never stops running.",
		"A quick fox with sharp eyes for gold.",
		"A tough little robot built to last.",
		"A sturdy pig who shrugs off hits.",
		"A strong cow who runs the longest."
	};
	// property values at level 1 (HP, power, defense, luck) and their growth per level
	static readonly float[,] propertyBase = {
		{ 100, 10, 5, 1 },
		{ 110, 12, 6, 2 },
		{ 120, 15, 8, 2 },
		{ 140, 10, 12, 3 },
		{ 160, 18, 10, 3 }
	};
	/// <summary>
	/// Rows follow characterNames and columns follow eCharacterProperties.
	/// </summary>
	static readonly float[,] propertyGrowth = {
		{ 10, 2, 1, 1 },
		{ 10, 2, 1, 1 },
		{ 12, 3, 2, 1 },
		{ 12, 2, 2, 1 },
		{ 15, 3, 2, 1 }
	};
	// stages: boss and the previous stage's high score that opens it
	static readonly string[] bossNames = { "Boxer", "Wang", "Pengu", "R.Boxer" };
	/// <summary>
	/// openScores[i] is the rounded high score that stage i-1 must reach, so stage 2 opens at 50 on
	/// stage 1.
	/// </summary>
	static readonly int[] openScores = { 0, 50, 70, 90 };
	static readonly bool[] stageEnabled = { true, true, true, true };

	// leaderboards and achievements
	static readonly string[] LEADERBOARD_STAGES = { "leaderboard_stage_1", "leaderboard_stage_2", "leaderboard_stage_3", "leaderboard_stage_4" };
	const string LEADERBOARD_TOTAL_GOLD = "leaderboard_total_gold";
	/// <summary>
	/// Score thresholds, paired by index with ACHIEVEMENT_SCORES.
	/// </summary>
	static readonly int[] unlockScores = { 50, 100, 150, 200 };
	static readonly string[] ACHIEVEMENT_SCORES = { "achievement_score_50", "achievement_score_100", "achievement_score_150", "achievement_score_200" };
	static readonly string[] ACHIEVEMENT_CHARACTERS = { "achievement_unlock_wolfoo", "achievement_unlock_foxy", "achievement_unlock_droid", "achievement_unlock_piggy", "achievement_unlock_cower" };
	static readonly string[] ACHIEVEMENT_BOSSES = { "achievement_defeat_boxer", "achievement_defeat_wang", "achievement_defeat_pengu", "achievement_defeat_r_boxer" };
	static readonly string[] ACHIEVEMENT_DEFEAT_COUNTS = { "achievement_defeat_boxer_10_times", "achievement_defeat_wang_10_times", "achievement_defeat_pengu_10_times", "achievement_defeat_r_boxer_10_times" };
	const int AD_REWARD_GOLD = 100;
	// a run's speed, and what it goes back to when the lemon runs out
	public const float BASE_SPEED = 10f;

	// wired by the host
	public Font[] fonts;
	public AudioSource backgroundAudio;

	public List<CharacterState> characterStates = new List<CharacterState>();
	public List<StageState> stageStates = new List<StageState>();
	public float[] highScores = new float[4];
	/// <summary>
	/// Six coupon slots, each loaded and saved by its index.
	/// </summary>
	public int[] couponStatus = new int[6];
	public int gold;
	public int totalCollectedGold;
	public int playerIndex;
	public int lastSavedStage;
	public Option option = new Option();
	public GameStatus currentGameStatus = new GameStatus();
	public Locale locale;
	public bool needReboot;
	public bool adNotAvailable;
	public string adMessagText = string.Empty;

	RewardedAd rewardedAd = new RewardedAd();

	void Awake()
	{
		// A second manager, such as the one built when Menu loads again, removes its own object.
		// It returns before touching instance or the saved data.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		// Kept across scene loads, so its data and background audio outlive the Menu scene.
		DontDestroyOnLoad(gameObject);
		locale = new Locale();
		LoadFromPrefabs();
	}

	public void LoadFromPrefabs()
	{
		characterStates = new List<CharacterState>();
		// Ownership and levels come from the saved data, while name, description and price always
		// come from the tables.
		for (int i = 0; i < characterNames.Length; i++)
		{
			CharacterState state = new CharacterState();
			state.name = characterNames[i];
			state.shortDescription = characterDescriptions[i];
			state.price = characterPrices[i];
			state.own = PlayerPrefData.GetOwnStatus(i);
			for (int p = 0; p < state.currentLevel.Length; p++)
			{
				state.currentLevel[p] = PlayerPrefData.GetCharacterPropertyLevel(i, p);
			}
			characterStates.Add(state);
		}
		for (int i = 0; i < highScores.Length; i++)
		{
			highScores[i] = PlayerPrefData.GetHighScores(i);
		}
		// Built after highScores is filled, because opening a stage reads the previous stage's
		// high score. Stage 1 is always open; 49.6 on stage 1 rounds to 50 and opens stage 2.
		stageStates = new List<StageState>();
		for (int i = 0; i < bossNames.Length; i++)
		{
			StageState stage = new StageState();
			stage.bossName = bossNames[i];
			stage.enabled = stageEnabled[i];
			stage.openScore = openScores[i];
			stage.cleard = PlayerPrefData.GetStageClear(i);
			// the same rule as StageCanvas.GameOver
			stage.opened = i == 0 || Mathf.RoundToInt(highScores[i - 1]) >= stage.openScore;
			stageStates.Add(stage);
		}
		for (int i = 0; i < couponStatus.Length; i++)
		{
			couponStatus[i] = PlayerPrefData.GetCouponStatus(i);
		}
		gold = PlayerPrefData.GetGold();
		totalCollectedGold = PlayerPrefData.GetTotalGold();
		playerIndex = PlayerPrefData.GetSelectedCharIndex();
		lastSavedStage = PlayerPrefData.GetLastSavedStage();
		option.sound = PlayerPrefData.GetSoundValue();
		option.languageString = PlayerPrefData.GetLanguageString();
		// A run starts in the last saved stage.
		currentGameStatus.currentStage = (GameEnum.eStages)lastSavedStage;
	}

	/// <summary>
	/// Writes every in-memory value through PlayerPrefData without flushing; SaveGameData commits
	/// them with PlayerPrefs.Save.
	/// </summary>
	public void UpdatePlayerPrefabs()
	{
		for (int i = 0; i < characterStates.Count; i++)
		{
			PlayerPrefData.SetOwnStatus(i, characterStates[i].own);
			for (int p = 0; p < characterStates[i].currentLevel.Length; p++)
			{
				PlayerPrefData.SetcharacterPropertyLevel(i, p, characterStates[i].currentLevel[p]);
			}
		}
		for (int i = 0; i < stageStates.Count; i++)
		{
			PlayerPrefData.SetStageClear(i, stageStates[i].cleard);
		}
		for (int i = 0; i < highScores.Length; i++)
		{
			PlayerPrefData.SetHighScores(i, highScores[i]);
		}
		for (int i = 0; i < couponStatus.Length; i++)
		{
			PlayerPrefData.SetCouponStatus(i, couponStatus[i]);
		}
		PlayerPrefData.SetGold(gold);
		PlayerPrefData.SetTotalGold(totalCollectedGold);
		PlayerPrefData.SetSelectedCharIndex(playerIndex);
		PlayerPrefData.SetLastSavedStage(lastSavedStage);
		PlayerPrefData.SetSoundValue(option.sound);
		PlayerPrefData.SetLanguageString(option.languageString);
	}

	public void SaveGameData()
	{
		PlayerPrefs.Save();
	}

	// the property's value at the character's current level of it
	public float GetcurrentMaxProperties(int characterIndex, GameEnum.eCharacterProperties property)
	{
		int p = (int)property;
		// Level 1 gives the base value, and each further level adds the growth. Droid (index 2) at
		// HP level 3 has 120 + 12 × 2 = 144.
		return propertyBase[characterIndex, p] + propertyGrowth[characterIndex, p] * (characterStates[characterIndex].currentLevel[p] - 1);
	}

	// The menu plays this music; a stage plays its own, so it stops here.
	public void PlayBackgroundAudio(bool menu)
	{
		if (menu)
		{
			backgroundAudio.volume = option.sound;
			backgroundAudio.loop = true;
			// Music already playing continues rather than restarting, while volume and looping are
			// refreshed either way.
			if (!backgroundAudio.isPlaying)
			{
				backgroundAudio.Play();
			}
		}
		else
		{
			backgroundAudio.Stop();
		}
	}

	public void MainSoundChange()
	{
		backgroundAudio.volume = option.sound;
	}

	public bool IsGoogleSigned()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public void GoogleSignin(bool silent, bool showLeaderboard)
	{
		// The leaderboard opens only after a successful sign-in, and only when asked for.
		PlayGamesPlatform.Instance.Authenticate(silent, (bool success) =>
		{
			if (success && showLeaderboard)
			{
				ShowLeaderboard();
			}
		});
	}

	public void GoogleSignout()
	{
		PlayGamesPlatform.Instance.SignOut();
	}

	public void ShowLeaderboard()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}

	public void ShowAchievement()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	// the current stage's high score
	public void ReportScore()
	{
		int stage = (int)currentGameStatus.currentStage;
		// Sends the rounded stored high score of the current stage, not the last run's score.
		PlayGamesPlatform.Instance.ReportScore(Mathf.RoundToInt(highScores[stage]), LEADERBOARD_STAGES[stage]);
	}

	public void ReportUnlockScores(float score)
	{
		for (int i = 0; i < unlockScores.Length; i++)
		{
			// Every threshold at or below the rounded score is reported on each call, so a score
			// of 120 reports both the 50 and the 100 achievements.
			if (Mathf.RoundToInt(score) >= unlockScores[i])
			{
				PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_SCORES[i], 100.0);
			}
		}
	}

	public void ReportTotalGold()
	{
		PlayGamesPlatform.Instance.ReportScore(totalCollectedGold, LEADERBOARD_TOTAL_GOLD);
	}

	public void ReportUnlockCharacter(int index)
	{
		PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_CHARACTERS[index], 100.0);
	}

	// A won stage is marked cleared and saved; the service keeps the achievement.
	public void ReportUnlockDefeatBoss(int stage)
	{
		// Written straight to PlayerPrefData as well as held in memory, but not flushed until
		// SaveGameData runs.
		stageStates[stage].cleard = 1;
		PlayerPrefData.SetStageClear(stage, 1);
		PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_BOSSES[stage], 100.0);
	}

	public void ReportDefeatCount(int stage)
	{
		// Each call raises both the saved defeat count and the incremental achievement by one.
		PlayerPrefData.SetDefeatCount(stage, PlayerPrefData.GetDefeatCount(stage) + 1);
		PlayGamesPlatform.Instance.IncrementAchievement(ACHIEVEMENT_DEFEAT_COUNTS[stage], 1);
	}

	public bool IsAdReady()
	{
		return rewardedAd.IsLoaded();
	}

	public void loadNewAd()
	{
		rewardedAd.Load();
	}

	// A watched ad pays AD_REWARD_GOLD; then a new ad is requested.
	public void ShowAd()
	{
		rewardedAd.Show((bool watched) =>
		{
			if (watched)
			{
				// Gold and the collected total rise together and are saved at once; the message is
				// then built from the locale with the reward amount.
				gold += AD_REWARD_GOLD;
				totalCollectedGold += AD_REWARD_GOLD;
				UpdatePlayerPrefabs();
				SaveGameData();
				adMessagText = string.Format(locale.GetText(33), AD_REWARD_GOLD);
			}
			// A new ad is requested whether or not this one was watched.
			loadNewAd();
		});
	}
}
