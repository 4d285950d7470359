/*
 * Runs the loading screen: localizes its texts, shows one random panel and loads the Stage scene
 * asynchronously, reporting progress on a slider and text each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BridgeCanvas : MonoBehaviour
{
	/// <summary>
	/// dummy loading background panels
	/// </summary>
	[SerializeField] GameObject[] loadingPanels;
	[SerializeField] UnityEngine.UI.Text loadingDataText;
	[SerializeField] UnityEngine.UI.Slider slider;
	[SerializeField] UnityEngine.UI.Text[] loadingScreenTexts;

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < loadingPanels.Length; i++) {
			loadingPanels [i].SetActive (false);
		}

		for (int i = 0; i < loadingScreenTexts.Length; i++) {
			// Texts draw consecutive locale entries starting at LOADING, so their array order must
			// match the locale table.
			loadingScreenTexts [i].text = GlobalGameManager.instance.locale.GetText ((int)GameEnum.eLocaleTextIndex.LOADING + i);
			loadingScreenTexts [i].font = GlobalGameManager.instance.locale.GetFont (((int)Locale.eFontType.TYPE_BOLD));
		}

		StartCoroutine (PlaySoundAndLoad ());
	}

	IEnumerator PlaySoundAndLoad ()
	{
		// random background to play
		int activeIndex = Random.Range (0, loadingPanels.Length);
		for (int i = 0; i < loadingPanels.Length; i++) {
			if (i == activeIndex) {
				loadingPanels [i].SetActive (true);
			} else {
				loadingPanels [i].SetActive (false);
			}
		}

		loadingDataText.text = "Loading requested ...";

		AsyncOperation asyn = SceneManager.LoadSceneAsync ("_Scenes/Stage");
		// do not activate until done
		asyn.allowSceneActivation = false;

		while (!asyn.isDone) {
			slider.value = asyn.progress;
			// With activation held back, Unity stops progress at 0.9 until activation is allowed.
			// This check releases it, so isDone can become true and the loop ends.
			if (asyn.progress == 0.9f) {
				slider.value = 1f;
				asyn.allowSceneActivation = true;
			}
				
			loadingDataText.text = "Loading progress " + Mathf.RoundToInt (asyn.progress * 100f) + "%";
			yield return null;
		}
	}
}
