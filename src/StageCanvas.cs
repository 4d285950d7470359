/*
 * Runs the stage HUD and the end of a run. Start hides the boss and stage panels, sets localized
 * texts and starts the stage's looping background audio, which it finds by name. LateUpdate then
 * redraws HP, gold, score, high score, speed and distance from the shared status and the Player.
 * GameOver freezes time, shows the win or loss screen, unlocks the next stage by score, adds run
 * results to the global totals, reports them and saves. The player's death coroutine calls it with
 * false, and StageClear reaches it with true after a short slowdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StageCanvas : MonoBehaviour
{
	public CharacterComponents characterComponents;
	public Player player;
	public GameObject HPBar;
	public Text currentScore;
	public Text currentGold;
	public Text highScore;
	public GameOverCanvas gameOverScreen;
	public GameOverCanvas gamePausedScreen;
	private RectTransform hPBarRectTransform;
	private float startTime;
	[SerializeField]
	private Text speedTxt;
	[SerializeField]
	private Text meterTxt;
	private float meterFloat;
	[SerializeField]
	private Text stageText;
	[SerializeField]
	private Text stageClearText;
	[SerializeField]
	private Text gamePauseWarnText;
	private AudioSource backgroundAudio;

	[SerializeField]
	private GameObject bossPanel;
	[SerializeField]
	private Image bossHPBar;
	[SerializeField]
	private Image bossHPBarBackground;
	[SerializeField]
	private Text bossName;
	[SerializeField]
	private Text gameOverText;
	[SerializeField]
	private GameObject stagePanel;
	[SerializeField]
	private Image[] characterImgsOnGameOver;
	[SerializeField]
	private AudioSource gameEndSound;
	[SerializeField]
	private AudioSource gameClearSound;
	private void Start()
	{
		Debug.Log("Stage Scene Start() Start");
		meterFloat = 0;
		bossPanel.SetActive(false);
		stagePanel.SetActive(false);
		GlobalGameManager.instance.PlayBackgroundAudio(false);
		this.hPBarRectTransform = HPBar.GetComponent<Image>().rectTransform;
		startTime = Time.time;
		bossName.text = GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].bossName;
		// Stages 1 and 4 share one title text id, stage 2 and STAGE_MAX a second, and stage 3 and
		// stage value 5 a third; any other stage keeps the scene's text.
		if (GlobalGameManager.instance.currentGameStatus.currentStage == GameEnum.eStages.STAGE_1 || GlobalGameManager.instance.currentGameStatus.currentStage == GameEnum.eStages.STAGE_4)
		{
			stageText.text = GlobalGameManager.instance.locale.GetText(11);
		}else if (GlobalGameManager.instance.currentGameStatus.currentStage == GameEnum.eStages.STAGE_2 || GlobalGameManager.instance.currentGameStatus.currentStage == GameEnum.eStages.STAGE_MAX)
		{
			stageText.text = GlobalGameManager.instance.locale.GetText(22);
		}else if (GlobalGameManager.instance.currentGameStatus.currentStage == GameEnum.eStages.STAGE_3 || GlobalGameManager.instance.currentGameStatus.currentStage == (GameEnum.eStages)5)
		{
			stageText.text = GlobalGameManager.instance.locale.GetText(29);	
		}
		stageText.font = GlobalGameManager.instance.locale.GetFont(-1);
		stageClearText.text = GlobalGameManager.instance.locale.GetText(12);
		stageClearText.font = GlobalGameManager.instance.locale.GetFont(-1);
		gamePauseWarnText.text = GlobalGameManager.instance.locale.GetText(30);
		gamePauseWarnText.font = GlobalGameManager.instance.locale.GetFont(-1);
		//BackgroundAudio
		this.backgroundAudio = GameObject.Find("Stage" + ((int)GlobalGameManager.instance.currentGameStatus.currentStage + 1) + "BackgroundAudio").GetComponent<AudioSource>();
		this.backgroundAudio.Play();
		this.backgroundAudio.loop = true;
		Debug.Log("Stage Scene Start() End");
	}
	private void LateUpdate()
	{
		// The stage title hides 3 s of scaled time after Start.
		if (Time.time > startTime + 3f)
		{
			stageText.gameObject.SetActive(false);
		}
		this.backgroundAudio.volume = GlobalGameManager.instance.option.sound;
		characterComponents.UpdateProperties(GlobalGameManager.instance.playerIndex,player);
		// Bar width is 2 units per HP, so 35 HP gives 70, and the height is kept.
		this.hPBarRectTransform.sizeDelta = new Vector2(this.player.currentHP * 2, HPBar.GetComponent<Image>().rectTransform.sizeDelta.y);
		this.currentGold.text = GlobalGameManager.instance.currentGameStatus.gameGold.ToString("N0");
		this.currentScore.text = Mathf.RoundToInt(GlobalGameManager.instance.currentGameStatus.gameScore).ToString("N0");
		this.highScore.text = Mathf.RoundToInt(GlobalGameManager.instance.currentGameStatus.gameHighScore).ToString("N0");
		speedTxt.text = GlobalGameManager.instance.currentGameStatus.baseSpeed.ToString();
		// Distance sums baseSpeed over scaled time, so a raised speed and any slowdown both show
		// up; it resets only in Start.
		meterFloat += Time.deltaTime * GlobalGameManager.instance.currentGameStatus.baseSpeed;
		meterTxt.text = Mathf.RoundToInt(meterFloat).ToString() + " m";
	}
	public void bossHP(float hp)
	{
		bossPanel.SetActive(true);
		// hp is used as a fraction of the background's x scale, so 0.5 gives half its width; any
		// call also reveals the boss panel.
		bossHPBar.transform.localScale = new Vector3(bossHPBarBackground.transform.localScale.x * hp, bossHPBarBackground.transform.localScale.y, bossHPBarBackground.transform.localScale.z);
	}
	public void GameOver(bool won = false)
	{
		Time.timeScale = 0;
		this.backgroundAudio.Stop();
		gameOverText.font = GlobalGameManager.instance.locale.GetFont(-1);
		// Setting gameOver here means a win also stops the player's HP drain and death check.
		GlobalGameManager.instance.currentGameStatus.gameOver = true;
		if (won)
		{
			gameClearSound.Play();
			gameOverText.text = GlobalGameManager.instance.locale.GetText(31);
			gameOverText.color = Color.green;
			for (int i = 0; i < characterImgsOnGameOver.Length; i++)
			{
				// A win shows the image at index 5 plus the stage value, and a loss shows the one
				// at playerIndex; if no index matches, all images stay hidden.
				if (i == 5 + (int)GlobalGameManager.instance.currentGameStatus.currentStage)
				{
					characterImgsOnGameOver[i].enabled = true;
				}
				else
				{
					characterImgsOnGameOver[i].enabled = false;
				}
			}
		}
		else
		{
			gameEndSound.Play();
			gameOverText.text = GlobalGameManager.instance.locale.GetText(32);
			gameOverText.color = Color.red;
			for (int i = 0; i < characterImgsOnGameOver.Length; i++)
			{
				if (i == GlobalGameManager.instance.playerIndex)
				{
					characterImgsOnGameOver[i].enabled = true;
				}
				else
				{
					characterImgsOnGameOver[i].enabled = false;
				}
			}
		}
		// The next stage opens once the rounded score reaches its openScore. Stages from STAGE_4
		// on do not check a next stage.
		if (GlobalGameManager.instance.currentGameStatus.currentStage < GameEnum.eStages.STAGE_4 && Mathf.RoundToInt(GlobalGameManager.instance.currentGameStatus.gameScore) >= GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage + 1].openScore)
		{
			GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage + 1].opened = true;
		}
		gameOverScreen.gameObject.SetActive(true);
		// The stored per-stage record only rises, and only when this run's high score beats it.
		if (GlobalGameManager.instance.currentGameStatus.gameHighScore > GlobalGameManager.instance.highScores[(int)GlobalGameManager.instance.currentGameStatus.currentStage])
		{
			GlobalGameManager.instance.highScores[(int)GlobalGameManager.instance.currentGameStatus.currentStage] = GlobalGameManager.instance.currentGameStatus.gameHighScore;
		}
		// Run gold goes to both the spendable and lifetime totals before they are reported and
		// saved.
		GlobalGameManager.instance.gold += GlobalGameManager.instance.currentGameStatus.gameGold;
		GlobalGameManager.instance.totalCollectedGold += GlobalGameManager.instance.currentGameStatus.gameGold;
		GlobalGameManager.instance.UpdatePlayerPrefabs();
		GlobalGameManager.instance.ReportScore();
		GlobalGameManager.instance.ReportUnlockScores(GlobalGameManager.instance.currentGameStatus.gameScore);
		GlobalGameManager.instance.ReportTotalGold();
		if (won)
		{
			GlobalGameManager.instance.ReportUnlockDefeatBoss((int)GlobalGameManager.instance.currentGameStatus.currentStage);
			GlobalGameManager.instance.ReportDefeatCount((int)GlobalGameManager.instance.currentGameStatus.currentStage);

		}
		GlobalGameManager.instance.SaveGameData();
	}
	public void GamePaused()
	{
		Time.timeScale = 0;
		gamePausedScreen.gameObject.SetActive(true);
	}
	public void StageClear(GameEnum.eStages stage)
	{
		stagePanel.SetActive(true);
		StartCoroutine(ClearSecondStage());
	}
	private IEnumerator ClearSecondStage()
	{
		// At a time scale of 0.1, the 0.3 s wait lasts about 3 s of real time before the panel
		// hides and the run ends as a win.
		Time.timeScale = 0.1f;
		yield return new WaitForSeconds(0.3f);
		stagePanel.SetActive(false);
		GameOver(true);
	}
}
