/*
 * Keeps the character selection screen in step with the shared character states.
 * checkedCharacterIndex is the character being browsed, and playerIndex is the one in use.
 * UpdateComponents redraws check marks, tints, prices and the action label from those two, and
 * SelectCharacter changes the browsed index. After the click sound ends, SelectOrPurchase buys or
 * selects the browsed character, calls UpdatePlayerPrefabs and redraws.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SelectCharacterController : MonoBehaviour
{	
	public CharacterComponents characterComponents;
	public int checkedCharacterIndex;
	void Start()
	{
		checkedCharacterIndex = GlobalGameManager.instance.playerIndex;
		UpdateComponents();
	}
	public void UpdateComponents()
	{
		for (int i = 0; i < GlobalGameManager.instance.characterStates.Count; i++)
		{
			// Buttons are found by name as CharBtn0, CharBtn1 and so on, and missing ones are
			// skipped, so there may be more states than buttons.
			if (GameObject.Find("CharBtn" + i + "/CheckMark"))
			{
				if (i == GlobalGameManager.instance.playerIndex)
				{
					GameObject.Find("CharBtn" + i + "/CheckMark").GetComponent<Image>().enabled = true;
				}
				else
				{
					GameObject.Find("CharBtn" + i + "/CheckMark").GetComponent<Image>().enabled = false;
				}
			}
			if (GameObject.Find("CharBtn" + i))
			{
				if (i == checkedCharacterIndex)
				{
					// The browsed button gets a half-transparent white tint, and every other
					// button a half-transparent black one.
					GameObject.Find("CharBtn" + i).GetComponent<Button>().image.color = new Color32(255,255,255,125);
				}
				else
				{
					GameObject.Find("CharBtn" + i).GetComponent<Button>().image.color = new Color32(0,0,0,125);
				}
			}

			if (GameObject.Find("CharBtn" + i + "/Price"))
			{
				if (GlobalGameManager.instance.characterStates[i].own == 1)
				{
					GameObject.Find("CharBtn" + i + "/Price").GetComponent<Text>().text = "Own";
				}
				else
				{
					GameObject.Find("CharBtn" + i + "/Price").GetComponent<Text>().text = GlobalGameManager.instance.characterStates[i].price.ToString("N0");
				}
			}
		}
		// own 0 means the character is not owned. Unlike the loop above, this step requires
		// PurchaseBtn/Text to exist.
		if (GlobalGameManager.instance.characterStates[checkedCharacterIndex].own == 0)
		{
			GameObject.Find("PurchaseBtn/Text").GetComponent<Text>().text = "Purchase";
		}
		else
		{
			if (checkedCharacterIndex == GlobalGameManager.instance.playerIndex)
			{
				GameObject.Find("PurchaseBtn/Text").GetComponent<Text>().text = "Selected";
			}
			else
			{
				GameObject.Find("PurchaseBtn/Text").GetComponent<Text>().text = "Select";
			}
		}
		characterComponents.UpdateProperties(checkedCharacterIndex, null);
	}
	public void SelectCharacter(int charIndex)
	{
		checkedCharacterIndex = charIndex;
		UpdateComponents();
	}
	public void SelectOrPurchase()
	{
		StartCoroutine(PlaySoundAndPurchaseOrSelect());
	}
	private IEnumerator PlaySoundAndPurchaseOrSelect()
	{
		AudioSource clickSound = GameObject.Find("ClickSound").GetComponent<AudioSource>();
		clickSound.volume = GlobalGameManager.instance.option.sound;
		clickSound.Play();
		// Acts only after the clip's length has passed in scaled time.
		yield return new WaitForSeconds(clickSound.clip.length);
		if (GlobalGameManager.instance.characterStates[checkedCharacterIndex].own == 0)
		{
			// A purchase spends the price and selects the character. With too little gold nothing
			// changes, but the save call and redraw still run.
			if (GlobalGameManager.instance.gold >= GlobalGameManager.instance.characterStates[checkedCharacterIndex].price)
			{
				GlobalGameManager.instance.gold -= GlobalGameManager.instance.characterStates[checkedCharacterIndex].price;
				GlobalGameManager.instance.characterStates[checkedCharacterIndex].own = 1;
				GlobalGameManager.instance.playerIndex = checkedCharacterIndex;
			}
		}
		else
		{
			GlobalGameManager.instance.playerIndex = checkedCharacterIndex;
		}
		GlobalGameManager.instance.UpdatePlayerPrefabs();
		UpdateComponents();
	}
}
