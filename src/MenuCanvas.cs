/*
 * Runs the main menu. The player can pick a character and a stage, buy characters and attribute
 * upgrades with gold, change sound and language, use Google Play leaderboards and achievements,
 * watch rewarded ads and redeem coupon codes. All game state lives on the GlobalGameManager
 * singleton. Handlers change that state, then persist it through UpdatePlayerPrefabs or
 * SaveGameData. Start hides every popup and finds the click and upgrade AudioSources by scene
 * object name, so any handler that plays a sound relies on Start having run. Update re-reads the
 * manager every frame and rewrites labels, prices and image tints, so changes made elsewhere show
 * up without any explicit refresh.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuCanvas : MonoBehaviour {
	/// <summary>
	/// Shown by OnRun just before the scene switch, so it covers the screen while the next scene
	/// loads.
	/// </summary>
	[SerializeField]
	private GameObject loadingPanel;
	[SerializeField]
	private UnityEngine.UI.Text[] needGolds;
	[SerializeField]
	private UnityEngine.UI.Image characterImg;
	[SerializeField]
    private UnityEngine.UI.Image bossImg;
    /// <summary>
    /// Its UpdateProperties is called after nearly every change, and also every frame from Update.
    /// </summary>
    public CharacterComponents characterComponents;
    [SerializeField]
    private GameObject purchasePanel;
    /// <summary>
    /// Refreshed by OnCharacter just before the purchase dialog opens, so the dialog shows the
    /// character being offered.
    /// </summary>
    public CharacterComponents characterComponentsPurchaseDialog;  

    /// <summary>
    /// Hidden when gold is below the character's price, and hidden again after a successful
    /// purchase.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Button purchaseButton;

    [SerializeField]
    private GameObject optionPanel;
    [SerializeField]
    private UnityEngine.UI.Slider soundSlider;
    [SerializeField]
    private UnityEngine.UI.Text googleSign;
    [SerializeField]
    private GameObject creditPanel;
    [SerializeField]
    private UnityEngine.UI.Text adText;
    [SerializeField]
    private UnityEngine.UI.Text adMessage;
    [SerializeField]
    private GameObject confirmAdButton;
    [SerializeField]
    private GameObject adPanel;
    [SerializeField]
    private GameObject closePanel;
    [SerializeField]
    private UnityEngine.UI.Text currentLanguage;
    [SerializeField]
    private UnityEngine.UI.Text title;
    [SerializeField]
    private UnityEngine.UI.Text runButtonText;
    [SerializeField]
    private UnityEngine.UI.Text leaderboardText;
    [SerializeField]
    private UnityEngine.UI.Text achievementText;
    [SerializeField]
	private UnityEngine.UI.Text soundText;
	[SerializeField]
	private UnityEngine.UI.Text languageText;
	[SerializeField]
	private UnityEngine.UI.Text adSubTitle;
	[SerializeField]
	private UnityEngine.UI.Text[] attributeTexts;
	[SerializeField]
	private UnityEngine.UI.InputField inputfield;
	[SerializeField]
    private UnityEngine.UI.Text currentHighscroe;
    [SerializeField]
    private GameObject clearImage;
    [SerializeField]
    private UnityEngine.UI.Text quitMessage;
	[SerializeField]
	private UnityEngine.UI.Text noticeText;
	[SerializeField]
	private GameObject rebootBox;
	[SerializeField]
	private UnityEngine.UI.Text rebootMessage;
	/// <summary>
	/// Shown only for stages after STAGE_3, next to the red boss tint.
	/// </summary>
	[SerializeField]
	private GameObject bossTitle;

	// Use this for initialization
	void Start () {
		Debug.Log("Menu Canvas Start");
		GlobalGameManager.instance.PlayBackgroundAudio(true);
		purchasePanel.SetActive(false);
		optionPanel.SetActive(false);
		creditPanel.SetActive(false);
		rebootBox.SetActive(false);
        adPanel.SetActive(false);
        closePanel.SetActive(false);
        // GameObject.Find returns null when no active object has that name, so the scene must
        // contain active ClickSound and UpgradeSound objects or this line throws.
        clickSound = GameObject.Find("ClickSound").GetComponent<AudioSource>();
        upgradeSound = GameObject.Find("UpgradeSound").GetComponent<AudioSource>();
        loadingPanel.SetActive(false);
        UpdateMenuScreen();
    }

    /// <summary>
    /// Every handler sets the volume from option.sound right before Play, so a new volume takes
    /// effect on the next click.
    /// </summary>
    AudioSource clickSound, upgradeSound;
    /// <summary>
    /// The sign-in state that HandleGoogleLogin last reacted to. It starts false, so a player who
    /// is already signed in triggers one refresh on the first Update.
    /// </summary>
    bool prevSignStatus;
    /// <summary>
    /// Runs on every Update as well as at Start, so every label follows the current stage and
    /// language without an explicit refresh call.
    /// </summary>
    void UpdateMenuScreen()
    {
        currentLanguage.text = GlobalGameManager.instance.option.languageString;
        // The stage enum is cast to an index, so stageStates and highScores need an entry for
        // every stage that OnPrevStage and OnNextStage can select.
        if (GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].cleard == 1)
        {
            clearImage.SetActive(true);
        }
        else
        {
            clearImage.SetActive(false);
        }
		// High scores are stored as floats and shown rounded to the nearest integer; for example,
		// 1234.6 is shown as 1235.
		currentHighscroe.text = Mathf.RoundToInt(GlobalGameManager.instance.highScores[(int)GlobalGameManager.instance.currentGameStatus.currentStage]).ToString();
		if (GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].cleard == 1)
        {
            clearImage.SetActive(true);
        }
        else
        {
            clearImage.SetActive(false);
        }

        UpdateCharacterImage();
        ChangeTexts();
    }
	/// <summary>
	/// Sets each fixed label from a numeric locale text id and applies the locale's current font,
	/// so a language change updates both the wording and the glyph set.
	/// </summary>
	void ChangeTexts()
	{
		title.text = GlobalGameManager.instance.locale.GetText(0);
		title.font = GlobalGameManager.instance.locale.GetFont();
		runButtonText.text = GlobalGameManager.instance.locale.GetText(1);
		runButtonText.font = GlobalGameManager.instance.locale.GetFont();
        leaderboardText.text = GlobalGameManager.instance.locale.GetText(2);
        leaderboardText.font = GlobalGameManager.instance.locale.GetFont();
        achievementText.text = GlobalGameManager.instance.locale.GetText(3);
        achievementText.font = GlobalGameManager.instance.locale.GetFont();
        soundText.text = GlobalGameManager.instance.locale.GetText(6);
		soundText.font = GlobalGameManager.instance.locale.GetFont();
		languageText.text = GlobalGameManager.instance.locale.GetText(7);
		languageText.font = GlobalGameManager.instance.locale.GetFont();
		adSubTitle.text = GlobalGameManager.instance.locale.GetText(8);
		adSubTitle.font = GlobalGameManager.instance.locale.GetFont();
		quitMessage.text = GlobalGameManager.instance.locale.GetText(26);
		quitMessage.font = GlobalGameManager.instance.locale.GetFont();
		noticeText.text = GlobalGameManager.instance.locale.GetText(27);
		// The attribute labels take consecutive text ids; with four labels, these are ids 18 to
		// 21.
		for (int i = 0; i < attributeTexts.Length; i++)
		{
			attributeTexts[i].text = GlobalGameManager.instance.locale.GetText(18 + i);
			attributeTexts[i].font = GlobalGameManager.instance.locale.GetFont();
		}
		if (!GlobalGameManager.instance.IsGoogleSigned())
		{
			googleSign.text = GlobalGameManager.instance.locale.GetText(4);
		}
		else
		{
			googleSign.text = GlobalGameManager.instance.locale.GetText(5);
		}
		googleSign.font = GlobalGameManager.instance.locale.GetFont();
	}
	/// <summary>
	/// Signing in may finish after this call returns; the label then follows on a later Update
	/// through HandleGoogleLogin. Signing out refreshes the labels at once.
	/// </summary>
	public void OnSignIn()
	{
		clickSound.volume = GlobalGameManager.instance.option.sound;
		clickSound.Play();
		if (!GlobalGameManager.instance.IsGoogleSigned())
			GlobalGameManager.instance.GoogleSignin(false ,false);
		else
		{
			GlobalGameManager.instance.GoogleSignout();
			ChangeTexts();
		}
	}
	/// <summary>
	/// Waits two seconds and then quits. WaitForSeconds runs on scaled time, so the wait does not
	/// end while Time.timeScale is 0.
	/// </summary>
	IEnumerator QuitApp()
	{
		yield return new WaitForSeconds(2.0f);
		Application.Quit();
	}

	/// <summary>
	/// Does its work only when the status differs from prevSignStatus, so the label is rewritten
	/// once per change rather than every frame.
	/// </summary>
	void HandleGoogleLogin(bool signStatus)
	{
		if (prevSignStatus != signStatus)
		{
			Debug.Log("Sing status changed");
			// Checks the manager again instead of using signStatus; when the signed-in branch runs
			// and needReboot is set, the character properties are refreshed as well.
			if (!GlobalGameManager.instance.IsGoogleSigned())
			{
				googleSign.text = GlobalGameManager.instance.locale.GetText(4);
			}
			else
			{
				googleSign.text = GlobalGameManager.instance.locale.GetText(5);
				if(GlobalGameManager.instance.needReboot)
				{
					characterComponents.UpdateProperties();
				}
			}
			googleSign.font = GlobalGameManager.instance.locale.GetFont();
			// Records the status it handled, so the same status on the next frame is skipped.
			prevSignStatus = signStatus;
		}
	}

	/// <summary>
	/// Polled every frame: sign-in status, the whole menu screen, upgrade prices, the escape
	/// key and the ad button state are all re-evaluated here.
	/// </summary>
	void Update () {
		HandleGoogleLogin(GlobalGameManager.instance.IsGoogleSigned());
		UpdateMenuScreen();
		for (int i = 0; i < needGolds.Length; i++)
		{
			// Upgrade slot 3 costs 500 per current level and the other slots cost 100. For
			// example, level 4 costs 2000 in slot 3 and 400 in slot 0. These prices match
			// OnUpgrade.
			if(i == 3)
            {
				needGolds[i].text = (500 * GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].currentLevel[i]).ToString();
			}
			else
            {
				needGolds[i].text = (100 * GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].currentLevel[i]).ToString();
			}
		}
		characterComponents.UpdateProperties();
        // Escape, which is also the Android back button, opens the quit confirmation instead of
        // quitting straight away.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClosePanel();
        }
        // Unity's bool conversion on the object skips this step when no ad message label is
        // assigned.
        if (adMessage)
        {
            adMessage.text = GlobalGameManager.instance.adMessagText;
        }
        // Runs only while the confirm button is active in the hierarchy. Once the ad stops being
        // ready, the button is hidden and this block stops running until OnAddCoin shows the
        // button again.
        if (confirmAdButton.activeInHierarchy)
        {
            if (GlobalGameManager.instance.IsAdReady())
            {
                confirmAdButton.SetActive(true);
                adText.text = GlobalGameManager.instance.locale.GetText(9);
            }
            else
            {
                confirmAdButton.SetActive(false);
                adText.text = GlobalGameManager.instance.locale.GetText(10);
            }
            adText.font = GlobalGameManager.instance.locale.GetFont();
        }
	}

	/// <summary>
	/// what indexes the selected character's currentLevel array and picks the base price.
	/// </summary>
	public void OnUpgrade(int what)
	{
		int basePrice = 100;
		if (what == 3)
		{
			basePrice = 500;
		}
		// For example, what = 3 at level 2 gives 500 × 2 = 1000 gold.
		int price = basePrice * GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].currentLevel[what];
		// With too little gold nothing changes, but the upgrade sound still plays and the data is
		// still saved below.
		if (GlobalGameManager.instance.gold >= price)
		{
			GlobalGameManager.instance.gold -= price;
			GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].currentLevel[what]++;
		}
		upgradeSound.volume = GlobalGameManager.instance.option.sound;
		upgradeSound.Play();
		GlobalGameManager.instance.UpdatePlayerPrefabs();
        GlobalGameManager.instance.SaveGameData();
    }
    /// <summary>
    /// Deletes every PlayerPrefs key, selects the first character and reloads the manager from the
    /// now-empty prefs, so all progress returns to its defaults.
    /// </summary>
    public void ResetPrefabs()
    {
        PlayerPrefs.DeleteAll();
        GlobalGameManager.instance.playerIndex = 0;
        GlobalGameManager.instance.LoadFromPrefabs();
        UpdateCharacterImage();
    }
    void UpdateCharacterImage()
    {
        if (characterImg)
        {
			// own == 1 means the character is owned; any other value counts as not owned.
			if (GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].own != 1)
			{
				characterImg.GetComponent<UnityEngine.UI.Image>().color = Color.black;
			}
			else
			{
				characterImg.GetComponent<UnityEngine.UI.Image>().color = Color.white;
			}
		}

		if (bossImg)
		{
			// A locked or disabled stage does not change bossTitle, so the title keeps whatever
			// visibility it had before.
			if (!GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].enabled
                || !GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].opened)
			{
				bossImg.GetComponent<UnityEngine.UI.Image>().color = Color.black;
			}
			else if (GlobalGameManager.instance.currentGameStatus.currentStage > GameEnum.eStages.STAGE_3)
			{
				bossImg.GetComponent<UnityEngine.UI.Image>().color = Color.red;
				bossTitle.SetActive(true);
			}
			else
			{
				bossImg.GetComponent<UnityEngine.UI.Image>().color = Color.white;
				bossTitle.SetActive(false);
			}
		}
		// Called by every selection and purchase handler, so the character properties panel always
		// matches the current selection.
		characterComponents.UpdateProperties();
    }
    public void OnPrevCharacter()
    {
        // The click sound plays even when the purchase dialog blocks the action.
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        if (purchasePanel.activeInHierarchy)
        {
            return;
        }
        GlobalGameManager.instance.playerIndex--;
        // Wraps to the last character; for example, with 5 characters, stepping back from index 0
        // selects index 4.
        if (GlobalGameManager.instance.playerIndex < 0)
        {
            GlobalGameManager.instance.playerIndex = GlobalGameManager.instance.characterStates.Count - 1;
        }

        UpdateCharacterImage();
    }
    public void OnNextCharacter()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        if (purchasePanel.activeInHierarchy)
        {
            return;
        }
        GlobalGameManager.instance.playerIndex++;
        // Wraps to the first character once the index reaches Count.
        if (GlobalGameManager.instance.playerIndex == GlobalGameManager.instance.characterStates.Count)
        {
            GlobalGameManager.instance.playerIndex = 0;
        }
        UpdateCharacterImage();
    }
    /// <summary>
    /// Opens the purchase dialog only for a character that is not owned; for an owned character the
    /// click does nothing more.
    /// </summary>
    public void OnCharacter()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        if (purchasePanel.activeInHierarchy)
        {
            return;
        }
        if(GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].own != 1)
        {
            characterComponentsPurchaseDialog.UpdateProperties();
            purchasePanel.SetActive(true);
            // The buy button appears only when gold covers the price, so OnPurchase is normally
            // reached only when the player can afford the character.
            if (GlobalGameManager.instance.gold < GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].price)
            {
                purchaseButton.gameObject.SetActive(false);
            }
            else
            {
                purchaseButton.gameObject.SetActive(true);
            }
        }
    }
    public void OnPrevStage()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        if (purchasePanel.activeInHierarchy)
        {
            return;
        }
        GlobalGameManager.instance.currentGameStatus.currentStage--;
        // Wraps to STAGE_4, while OnNextStage wraps at STAGE_MAX. This assumes four stages, with
        // STAGE_1 at 0 and STAGE_4 at 3.
        if (GlobalGameManager.instance.currentGameStatus.currentStage < 0)
        {
            GlobalGameManager.instance.currentGameStatus.currentStage = GameEnum.eStages.STAGE_4;
        }
        UpdateCharacterImage();
    }
    public void OnNextStage()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        if (purchasePanel.activeInHierarchy)
        {
            return;
        }
        GlobalGameManager.instance.currentGameStatus.currentStage++;
        // Stepping past the last stage before STAGE_MAX wraps back to STAGE_1.
        if (GlobalGameManager.instance.currentGameStatus.currentStage >= GameEnum.eStages.STAGE_MAX)
        {
            GlobalGameManager.instance.currentGameStatus.currentStage = GameEnum.eStages.STAGE_1;
        }
        UpdateCharacterImage();
    }
    public void OnRun()
    {
        // Starts a run only with an owned character on an opened and enabled stage; otherwise
        // nothing happens, not even the click sound.
        if (GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].own == 1
			&& GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].opened
			&& GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].enabled)
		{
			clickSound.volume = GlobalGameManager.instance.option.sound;
			clickSound.Play();
			if (purchasePanel.activeInHierarchy)
			{
				return;
			}
			if (!GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].enabled)
			{
				return;
			}

			// Records the chosen stage as lastSavedStage and persists it before the scene changes.
			GlobalGameManager.instance.lastSavedStage = (int)GlobalGameManager.instance.currentGameStatus.currentStage;
			GlobalGameManager.instance.UpdatePlayerPrefabs();

			loadingPanel.SetActive(true);
			SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name);
            
            // LoadScene's default single mode replaces the menu scene with the Bridge scene.
            SceneManager.LoadScene("Bridge");
        }
	}
    /// <summary>
    /// Works only when the selected character is not owned. A successful buy takes the price from
    /// gold, marks the character owned and reports the unlock. The dialog stays open until
    /// OnCancelPurchase closes it.
    /// </summary>
    public void OnPurchase()
    {
		if(GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].own != 1)
		{
			clickSound.volume = GlobalGameManager.instance.option.sound;
			clickSound.Play();
			if (GlobalGameManager.instance.gold >= GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].price)
			{
				GlobalGameManager.instance.gold -= GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].price;
				GlobalGameManager.instance.characterStates[GlobalGameManager.instance.playerIndex].own = 1;
				purchaseButton.gameObject.SetActive(false);
                GlobalGameManager.instance.ReportUnlockCharacter(GlobalGameManager.instance.playerIndex);
			}
			// Persists and refreshes whether or not the purchase went through.
			GlobalGameManager.instance.UpdatePlayerPrefabs();
			UpdateCharacterImage();
		}
       
    }
    public void OnCancelPurchase()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        purchasePanel.SetActive(false);
        UpdateCharacterImage();
    }
    public void OnOption()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        soundSlider.value = GlobalGameManager.instance.option.sound;
        if (!GlobalGameManager.instance.IsGoogleSigned())
        {
            googleSign.text = GlobalGameManager.instance.locale.GetText(4);
        }
        else
        {
            googleSign.text = GlobalGameManager.instance.locale.GetText(5);
        }
        // Picks the font by language: "English" uses fonts[0] and any other language uses
        // fonts[1].
        googleSign.font = GlobalGameManager.instance.fonts[GlobalGameManager.instance.option.languageString == "English" ? 0 : 1];
        optionPanel.SetActive(true);
    }
    public void OnConfirmOption()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        // Applies the slider value, lets the manager update the main audio, and then persists the
        // option.
        GlobalGameManager.instance.option.sound = soundSlider.value;
        GlobalGameManager.instance.MainSoundChange();
        GlobalGameManager.instance.UpdatePlayerPrefabs();
        optionPanel.SetActive(false);
    }
    public void OnCancelOption()
    {
        // Closes the panel without reading the slider, so the saved volume stays unchanged.
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        optionPanel.SetActive(false);
    }
    public void OnLeaderboard()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        // When the player is not signed in, this starts a sign-in attempt instead of showing the
        // leaderboard.
        if (GlobalGameManager.instance.IsGoogleSigned())
            GlobalGameManager.instance.ShowLeaderboard();
        else
        {
            Debug.Log("Try Google Initialize again");
            GlobalGameManager.instance.GoogleSignin(false,true);
        }
    }
    public void OnAchievement()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        if (GlobalGameManager.instance.IsGoogleSigned())
            GlobalGameManager.instance.ShowAchievement();
        else
            Debug.Log("Cannot show Achievements, not logged in");
    }

    public void OnFacebook()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        // Opens the studio's Facebook page in an external browser.
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    public void OnCredit()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        creditPanel.SetActive(true);
    }
    public void OnCloseCredit()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        creditPanel.SetActive(false);
    }
    /// <summary>
    /// Chooses one of three states. If ads are marked unavailable, it shows text 34 with no confirm
    /// button. If an ad is ready, it shows text 9 and the confirm button. Otherwise it shows text
    /// 10, hides the button and asks the manager to load a new ad.
    /// </summary>
    public void OnAddCoin()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        if (GlobalGameManager.instance.adNotAvailable)
        {
			confirmAdButton.SetActive(false);
			adText.text = GlobalGameManager.instance.locale.GetText(34);
        }
        else if (GlobalGameManager.instance.IsAdReady())
        {
            Debug.Log("It said im ready");
            confirmAdButton.SetActive(true);
			adText.text = GlobalGameManager.instance.locale.GetText(9);
		}
        else
        {
            Debug.Log("It said im NOT ready");
            confirmAdButton.SetActive(false);
			adText.text = GlobalGameManager.instance.locale.GetText(10);
			GlobalGameManager.instance.loadNewAd();
        }
        adText.font = GlobalGameManager.instance.fonts[GlobalGameManager.instance.option.languageString == "English" ? 0 : 1];
        // The panel opens in every state; once it is open, Update keeps re-checking readiness
        // while the confirm button is visible.
        adPanel.SetActive(true);
    }
    public void OnCloseAd()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        adPanel.SetActive(false);
    } 
    public void OnConfirmWatchAd()
    {
        clickSound.volume = GlobalGameManager.instance.option.sound;
        clickSound.Play();
        // The previous reward message is cleared before showing the ad; Update then copies in
        // the manager's new message.
        adMessage.text = string.Empty;
        adPanel.SetActive(false);
        GlobalGameManager.instance.ShowAd();
    }
    /// <summary>
    /// Only opens the quit confirmation; OnQuitGame quits and OnCanceClose closes the panel.
    /// </summary>
    public void OnClosePanel()
    {
        closePanel.SetActive(true);
    }

    public void OnQuitGame()
    {
        Application.Quit();
    }
    public void OnCanceClose()
    {
        closePanel.SetActive(false);
    }
    public void OnChangeLanguage(int index)
    {
        // Index 0 selects English and index 1 selects Korean. Any other index leaves the language
        // unchanged, but the option is still saved and the texts refreshed.
        switch (index)
        {
            case 0:
                GlobalGameManager.instance.option.languageString = "English";
                break;
            case 1:
                GlobalGameManager.instance.option.languageString = "한국어";
                break;
        }
        currentLanguage.text = GlobalGameManager.instance.option.languageString;
        // The locale font is read after languageString changes, so the label gets the font of the
        // new language.
        currentLanguage.font = GlobalGameManager.instance.locale.GetFont();
        GlobalGameManager.instance.UpdatePlayerPrefabs();
        ChangeTexts();
    }
    public void OnCheckCoupon()
    {
        // Compares the input, lowercased, against six fixed codes. Each code owns one couponStatus
        // slot (0 to 5) and pays out only once: it adds 100000 to both gold and totalCollectedGold
        // and persists the result.
        if (inputfield.text.ToLower() == "thankalphatester")
        {
            if (GlobalGameManager.instance.couponStatus[0] != 1)
            {
                GlobalGameManager.instance.couponStatus[0] = 1;
                GlobalGameManager.instance.gold += 100000;
				GlobalGameManager.instance.totalCollectedGold += 100000;
				GlobalGameManager.instance.UpdatePlayerPrefabs();
            }
        }
        else if (inputfield.text.ToLower() == "betatesterthank")
        {
            if (GlobalGameManager.instance.couponStatus[1] != 1)
            {
                GlobalGameManager.instance.couponStatus[1] = 1;
                GlobalGameManager.instance.gold += 100000;
				GlobalGameManager.instance.totalCollectedGold += 100000;
				GlobalGameManager.instance.UpdatePlayerPrefabs();
            }
        }
        else if (inputfield.text.ToLower() == "runforpoweropen")
        {
            if (GlobalGameManager.instance.couponStatus[2] != 1)
            {
                GlobalGameManager.instance.couponStatus[2] = 1;
                GlobalGameManager.instance.gold += 100000;
				GlobalGameManager.instance.totalCollectedGold += 100000;
				GlobalGameManager.instance.UpdatePlayerPrefabs();
            }
        }
        else if (inputfield.text.ToLower() == "givemegolds")
        {
            if (GlobalGameManager.instance.couponStatus[3] != 1)
            {
                GlobalGameManager.instance.couponStatus[3] = 1;
                GlobalGameManager.instance.gold += 100000;
				GlobalGameManager.instance.totalCollectedGold += 100000;
				GlobalGameManager.instance.UpdatePlayerPrefabs();
            }
        }
        else if (inputfield.text.ToLower() =="showmethemoney")
        {
            if (GlobalGameManager.instance.couponStatus[4] != 1)
            {
                GlobalGameManager.instance.couponStatus[4] = 1;
                GlobalGameManager.instance.gold += 100000;
				GlobalGameManager.instance.totalCollectedGold += 100000;
				GlobalGameManager.instance.UpdatePlayerPrefabs();
            }
        }
        else if (inputfield.text.ToLower() == "newrelease")
        {
            if (GlobalGameManager.instance.couponStatus[5] != 1)
            {
                GlobalGameManager.instance.couponStatus[5] = 1;
                GlobalGameManager.instance.gold += 100000;
				GlobalGameManager.instance.totalCollectedGold += 100000;
				GlobalGameManager.instance.UpdatePlayerPrefabs();
            }
        }
		// Runs for every check, including unknown or already-used codes; the input is cleared in
		// every case.
		GlobalGameManager.instance.ReportTotalGold();
		inputfield.text = string.Empty;
        characterComponents.UpdateProperties();
    }
}
