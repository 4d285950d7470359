using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The result and pause screens of the stage.
/// </summary>
public class GameOverCanvas : MonoBehaviour
{
	public void OnBackToMenu()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene("Menu");
	}

	public void OnResume()
	{
		gameObject.SetActive(false);
		Time.timeScale = 1;
	}
}
