/*
 * Shows one chosen value as a rounded int: the run score, the run gold, or the stored high score
 * for the current stage. Whenever that value changes from the previous frame, the Text switches to
 * bigSize for one frame and then back to normalSize. Score grows by fractions each frame, so its
 * rounded value changes about once per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreEffect : MonoBehaviour
{
	public enum eWhatScore
	{
		SCORE_ITEM,
		SCORE_GOLD,
		SCORE_HIGHSCORE
	}
	public int normalSize;
	public int bigSize;
	public eWhatScore whatScore;
	private int lastScore;
	private int currentScore;
	// Use this for initialization
	void Start()
	{
		lastScore = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if (whatScore == eWhatScore.SCORE_ITEM)
		{
			currentScore = Mathf.RoundToInt(GlobalGameManager.instance.currentGameStatus.gameScore);
		}
		else
		{
			if (whatScore == eWhatScore.SCORE_GOLD)
			{
				currentScore = Mathf.RoundToInt(GlobalGameManager.instance.currentGameStatus.gameGold);
			}
			else
			{
				if (whatScore == eWhatScore.SCORE_HIGHSCORE)
				{
					currentScore = Mathf.RoundToInt(GlobalGameManager.instance.highScores[(int)GlobalGameManager.instance.currentGameStatus.currentStage]);
				}
			}
		}
		if (lastScore != currentScore)
		{
			lastScore = currentScore;
			this.gameObject.GetComponent<Text>().fontSize = bigSize;
		}
		else this.gameObject.GetComponent<Text>().fontSize = normalSize;
	}
}
