using UnityEngine;

/// <summary>
/// A pickup or hazard on the map. value is the gold it gives, the HP it takes, how long its effect lasts,
/// or how long a thrown weapon flies.
/// </summary>
public class ItemCollect : MonoBehaviour
{
	// Player keeps one inventory slot per kind, so every value stays below 15.
	public enum eItemKind
	{
		ITEM_GOLD,
		ITEM_OBSTACLE,
		ITEM_WEAPON,
		ITEM_MAGNET,
		ITEM_HEART,
		ITEM_SWORD = 7,
		ITEM_LEMON = 8
	}
	public eItemKind itemKind;
	public float value;

	void OnTriggerEnter2D(Collider2D other)
	{
		Player player = other.GetComponent<Player>();
		if (!player)
		{
			return;
		}
		switch (itemKind)
		{
			case eItemKind.ITEM_GOLD:
				GlobalGameManager.instance.currentGameStatus.gameGold += (int)value;
				Destroy(gameObject);
				break;
			case eItemKind.ITEM_OBSTACLE:
				player.Collision(value);
				break;
			case eItemKind.ITEM_WEAPON:
				// Weapons tagged ItemForEnemy fly on to the boss.
				GetComponent<MoveObject>().SetToRight(value);
				break;
			default:
				player.GotItem(itemKind, value);
				Destroy(gameObject);
				break;
		}
	}
}
