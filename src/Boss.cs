using UnityEngine;

/// <summary>
/// The stage's boss. Each weapon the player throws at it takes one HP; at 0 the stage is cleared.
/// </summary>
public class Boss : MonoBehaviour
{
	public float maxHP = 10;
	float currentHP;
	StageCanvas stageCanvas;

	void Start()
	{
		currentHP = maxHP;
		stageCanvas = GameObject.Find("StageCanvas").GetComponent<StageCanvas>();
		stageCanvas.bossHP(1f);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Weapons still lying on the boss tiles move left and pass by; only thrown ones fly right.
		if (other.tag != "ItemForEnemy" || other.GetComponent<MoveObject>().direction != Vector2.right || currentHP <= 0)
		{
			return;
		}
		Destroy(other.gameObject);
		currentHP--;
		stageCanvas.bossHP(currentHP / maxHP);
		if (currentHP <= 0)
		{
			stageCanvas.StageClear(GlobalGameManager.instance.currentGameStatus.currentStage);
		}
	}
}
