/*
 * Drives the gameplay HUD and its dialogs: the objective shown on entry, pause, level complete and
 * failed, level-up, rate-us, the health bar and the score panels used on level 13. HealthScript
 * calls in with health fractions, kills for the score and the player's death. Level choice, XP,
 * player level and unlock progress live in static Constant fields and PlayerPrefs, which this
 * class reads and writes. Button handlers play sounds, set Time.timeScale and leave through the
 * loading scene, with Constant.CurrentScene naming where to go next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayHud : MonoBehaviour {
	public GameObject HighestScore;
	public GameObject CurrentScore;
	public Text HighScore;
	public Text CUrrentScore;
	int SelectedLevel;
	public GameObject WatchVideoButton;
	public GameObject BackMirrorButton;
	public GameObject BackMirrorButtonTransparent;
	bool isBackMirror;
	public  GameObject HealthBar;
	public GameObject PauseDialog;
	public GameObject LevelComplete,LevelFail;
	public GameObject rateUs;
	public GameObject MainCamera;
	public GameObject AnimCamera;
	public  GameObject Objectivedialog;
	public  Text Objective;
	public GameObject LevelupDialog;
	public  Text PlayerLevel;
	bool isLevelComplete;
	GameObject SoundManager;
	public GameObject GameplayMusic;
	public GameObject Crod1Sound;
	public GameObject Crod2Sound;
	public GameObject Crod3Sound;
	public GameObject Crod4Sound;
	public Material DaySkyBox;
	public Material NightSkyBox;
	GameObject Player;
	bool isCloseObjective;
	bool isClosePauseDialog;
	int localscore;
	/// <summary>
	/// Runs before Start, so the skybox and objective are set before the first frame; SelectedLevel
	/// keeps the chosen level, and OnRestartPressed writes it back to Constant.
	/// </summary>
	void Awake()
	{
	    SelectedLevel =	Constant.Selected_Level;
		Time.timeScale = 1.0f;

		ShowObjective (); 
	}

	void OnEnable() {
		// Subscribing here and unsubscribing in OnDisable stops the ad library's static event from
		// calling into a disabled or destroyed HUD.
		ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
	}

	void OnDisable() {
		ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
	}

	/// <summary>
	/// Odd levels 1 to 11 get the day skybox, even levels and 13 the night one; any other value
	/// shows no objective dialog, so isCloseObjective stays false and Escape never pauses.
	/// </summary>
	void ShowObjective()
	{
		if (Constant.Selected_Level == 1) {
			RenderSettings.skybox = DaySkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl1;

		} else if (Constant.Selected_Level == 2) {
			RenderSettings.skybox = NightSkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl2;

		} else if (Constant.Selected_Level == 3) {
			RenderSettings.skybox = DaySkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl3;

		} else if (Constant.Selected_Level == 4) {
			RenderSettings.skybox = NightSkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl4;

		} else if (Constant.Selected_Level == 5) {
			RenderSettings.skybox = DaySkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl5;

		} else if (Constant.Selected_Level == 6) {
			RenderSettings.skybox = NightSkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl6;

		} else if (Constant.Selected_Level == 7) {
			RenderSettings.skybox = DaySkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl7;

		}else if (Constant.Selected_Level == 8) {
			RenderSettings.skybox = NightSkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl8;

		} else if (Constant.Selected_Level == 9) {
			RenderSettings.skybox = DaySkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl9;

		} else if (Constant.Selected_Level == 10) {
			RenderSettings.skybox = NightSkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl10;

		}else if (Constant.Selected_Level == 11) {
			RenderSettings.skybox = DaySkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl10;

		} else if (Constant.Selected_Level == 12) {
			RenderSettings.skybox = NightSkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl10;

		} else if (Constant.Selected_Level == 13) {
			RenderSettings.skybox = NightSkyBox;
			Objectivedialog.SetActive (true);
			Objective.text = Constant.ObjectiveLvl11;

		}
	}

	public void CloseObjectiveDialog()
	{
		// This flag is what lets Update react to Escape.
		isCloseObjective = true;
	    SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		Time.timeScale = 1.0f;
		Objectivedialog.SetActive (false);
	}
	void  Start()
	{
		PlayerPrefs.SetInt ("ChartBoastPart", 1);
		SoundManager = GameObject.FindGameObjectWithTag ("Sound");
		Player  = GameObject.FindGameObjectWithTag ("Player");
		// Music and the four crowd sources play only when Constant.GetMusicStatus() returns false.
		if (!Constant.GetMusicStatus ()) {
			GameplayMusic.GetComponent<AudioSource> ().Play ();
			Crod1Sound.GetComponent<AudioSource> ().Play ();
			Crod2Sound.GetComponent<AudioSource> ().Play ();
			Crod3Sound.GetComponent<AudioSource> ().Play ();
			Crod4Sound.GetComponent<AudioSource> ().Play ();
		} else {
			GameplayMusic.GetComponent<AudioSource> ().Stop ();
			Crod1Sound.GetComponent<AudioSource> ().Stop ();
			Crod2Sound.GetComponent<AudioSource> ().Stop ();
			Crod3Sound.GetComponent<AudioSource> ().Stop ();
			Crod4Sound.GetComponent<AudioSource> ().Stop ();
		}
		// Level 13 is the score level: both panels show, the best comes from PlayerPrefs and the
		// run starts at 0.
		if(Constant.Selected_Level == 13)
		    {
			HighestScore.SetActive (true);
			CurrentScore.SetActive (true);
			HighScore.text  = PlayerPrefs.GetInt (Constant.HighScore).ToString();
			CUrrentScore.text  = "0";
		}
	}

	public void UpdateScore(int score)
	{
		// Example: a run at 4 with a stored best of 4 becomes 5 and the best becomes 5 at once, so
		// both texts match while the run leads.
		localscore = localscore + score;
		CUrrentScore.text = localscore.ToString ();
		// Once the run passes the stored best, the run's score is the new best.
		if (localscore > PlayerPrefs.GetInt (Constant.HighScore)) {
			PlayerPrefs.SetInt (Constant.HighScore, localscore);
			HighScore.text = PlayerPrefs.GetInt (Constant.HighScore).ToString ();
		
		}
	}

	void  Update()
	{
		// isClosePauseDialog tracks whether the pause dialog is open; this resume branch skips the
		// sounds and logging that OnResumePressed does.
		if (Input.GetKeyDown (KeyCode.Escape) && isCloseObjective) {
			if (!isClosePauseDialog) {
				OnPausePressed ();
				isClosePauseDialog = true;
			} else {
				isClosePauseDialog = false;
				Time.timeScale = 1;
				PauseDialog.SetActive (false);
			}
		}
	}

	public void UpdateHeealth(float health)
	{
		// health is the fraction currentHealth / startingHealth sent by HealthScript, so 1 is a
		// full bar.
		HealthBar.GetComponent<Image>().fillAmount = health;
	}

	/// <summary>
	/// Adds the run's XP to the stored total and compares it with the stored cap. Example: stored
	/// 80, run 30, cap 100 gives 110, which levels up: XP becomes 0 with the 10 over dropped, the
	/// cap becomes 250, player level goes 1 to 2, and all are saved. Below the cap only the run XP
	/// is cleared and the new total saved.
	/// </summary>
	void ShowLevelUp()
	{
		Constant.CurrentXP = PlayerPrefs.GetFloat (Constant.XP);
		PlayerPrefs.SetFloat (Constant.XP, Constant.PlayerCurrentXP + Constant.CurrentXP);
		Constant.CurrentXP = PlayerPrefs.GetFloat (Constant.XP);
		Constant.MaxXp = PlayerPrefs.GetFloat (Constant.MaxXP);
		Constant.Playerlevel = PlayerPrefs.GetInt (Constant.PlayerLevel);
		if (Constant.CurrentXP >= Constant.MaxXp)
		{
			LevelupDialog.SetActive (true);
			PlayerLevel.text = Constant.Playerlevel.ToString ();
			Constant.CurrentXP = 0;
			Constant.PlayerCurrentXP = 0;
			Constant.MaxXp = Constant.MaxXp + 150;
			Constant.Playerlevel++;
			// The text is set again so the dialog shows the new level.
			PlayerLevel.text = Constant.Playerlevel.ToString ();
			PlayerPrefs.SetFloat (Constant.MaxXP, Constant.MaxXp);
			PlayerPrefs.SetFloat (Constant.XP, Constant.CurrentXP);
			PlayerPrefs.SetInt (Constant.PlayerLevel, Constant.Playerlevel);
		} else {
			Constant.PlayerCurrentXP = 0;
			LevelupDialog.SetActive (false);
			PlayerPrefs.SetFloat (Constant.MaxXP, Constant.MaxXp);
			PlayerPrefs.SetFloat (Constant.XP, Constant.CurrentXP);
			PlayerPrefs.SetInt (Constant.PlayerLevel, Constant.Playerlevel);
		}
	}

	public void CloseLevelUpDialog()
	{
		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		LevelupDialog.SetActive (false);
	}

	public void ShowLevelCompleteDialog()
	{
		StartCoroutine (ShowLevelComplete ());
	}

	IEnumerator ShowLevelComplete()
	{
		// The dialog appears 3 seconds after ShowLevelCompleteDialog.
		yield return new WaitForSeconds (3.0f);
		ConsoliGSSUtills.logScreen("Level Completed:Lvl:"+Constant.Selected_Level);
		showAdsOnSomeEvent(2);
		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (1);
		// The rate prompt appears only on level 3 and only until RateUs or RateUsLater records a
		// status.
		if (SelectedLevel == 3 && (!Constant.GetRateUsStatus())) {
			rateUs.SetActive (true);
		}
		LevelComplete.SetActive (true);
		ShowLevelUp ();
		// Unlocks the next level only when the played level is the highest unlocked, so replaying
		// an older level changes nothing.
		if (Constant.currentLevel == SelectedLevel )
		{
			PlayerPrefs.SetInt(Constant.level,Constant.currentLevel + 1);
		}
	}

	public void ShowFailedDialog()
	{
		StartCoroutine (ShowDialog ());
	}

	IEnumerator ShowDialog()
	{
		// Failure shows 2 seconds after the call, and uses the same ad id 2 as the complete
		// dialog.
		yield return new WaitForSeconds (2.0f);
		ConsoliGSSUtills.logScreen("Level Failed:Lvl:"+Constant.Selected_Level);
		showAdsOnSomeEvent(2);
		LevelFail.SetActive (true);

		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (2);
	}

	public void OnRestartPressed()
	{
		ConsoliGSSUtills.logScreen("Level ReStart:Lvl:"+Constant.Selected_Level);
		
		SoundManager.GetComponent<SoundManager> ().PlaySound (38);

		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		// Run XP is dropped on restart, home and next, so only ShowLevelUp turns it into saved XP.
		Constant.PlayerCurrentXP = 0;
		Time.timeScale = 1.0f;
		PauseDialog.SetActive (false);
		// Selected_Level is restored and Constant.CurrentScene tells the loading scene to reopen
		// gameplay.
		Constant.Selected_Level = SelectedLevel;
		Constant.CurrentScene = Constant.GameplayScreen;
		Application.LoadLevel (Constant.LoadingScreen);
	}

	public void OnHomePressed()
	{
		ConsoliGSSUtills.logScreen("Back To Main Menu From gamePlay");
		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (38);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		Constant.PlayerCurrentXP = 0;
		Time.timeScale = 1.0f;
		PauseDialog.SetActive (false);
		Constant.CurrentScene = Constant.HomeScreen;
		Application.LoadLevel (Constant.LoadingScreen);
	}

	public void OnNextPressed()
	{
		ConsoliGSSUtills.logScreen("Next:Lvl:"+(Constant.Selected_Level+1));
		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (38);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);
		// Next goes to the home scene with Constant.Isnext set rather than straight to gameplay.
		Constant.Isnext = true;
		Constant.PlayerCurrentXP = 0;
		Constant.CurrentScene = Constant.HomeScreen;
		Application.LoadLevel (Constant.LoadingScreen);
	}

	public void OnPausePressed()
	{
		ConsoliGSSUtills.logScreen("Pause GamPlay");
		showAdsOnSomeEvent(3);
		
		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (38);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		// A tiny nonzero scale rather than 0 nearly freezes play; timed coroutines then barely
		// advance.
		Time.timeScale = 0.0001f;
		PauseDialog.SetActive (true);
		isClosePauseDialog = true;
	}

	public void OnResumePressed()
	{
		ConsoliGSSUtills.logScreen("Resume GamPlay");
		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (38);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		Time.timeScale = 1.0f;
		PauseDialog.SetActive (false);
		isClosePauseDialog = false;
	}

	public void OnBackPressed()
	{
	}

	public void OnBackCameraPressed()
	{
		// Player is found once in Start; without it the button does nothing.
		if(Player)
		{
          Player.GetComponent<HealthScript> ().OnBackCamera ();
		  // isBackMirror flips with HealthScript's own back-camera flag, so the transparent button
		  // shows while the back camera is on.
		  if (!isBackMirror) {
			BackMirrorButton.SetActive (false);
			BackMirrorButtonTransparent.SetActive (true);
			isBackMirror = true; 
		  }
		  else
		  {
			BackMirrorButton.SetActive (true);
			BackMirrorButtonTransparent.SetActive (false);
			isBackMirror = false; 
		  }
		}
	}

	public  void RateUs()
	{
		ConsoliGSSUtills.logScreen("Rate Us GamPlay: Yes");
		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (38);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		rateUs.SetActive (false);
		Constant.SetRateUsStatus (true);
		Application.OpenURL ("market://details?id=" + Constant.Package_Name);
	}

	public  void RateUsLater()
	{
		ConsoliGSSUtills.logScreen("Rate Us GamPlay: No");
		SoundManager.GetComponent<SoundManager> ().PlaySound (11);

		SoundManager.GetComponent<SoundManager> ().PlaySound (38);

		SoundManager.GetComponent<SoundManager> ().PlaySound (0);

		rateUs.SetActive (false);
		// Both answers record the status, so the prompt never returns on level 3.
		Constant.SetRateUsStatus (true);
	}
	/*********************Consoli_adlib**************************/
	void showAdsOnSomeEvent(int adID)
	{
		ConsoliGSSUtills.showAd(adID);
	}
	public  void WatchVideoPressed()
	{
        ConsoliGSSUtills.showRewardedVideo();
		// The button stays disabled until onRewardedVideoCompleted enables it.
		WatchVideoButton.GetComponent<Button>().interactable = false;
	}
	
	public void onRewardedVideoCompleted() {
		Debug.Log(" Event received : Rewarded Video Complete");
		WatchVideoButton.GetComponent<Button>().interactable = true;
      // Completing the video revives the player at half health and hides the fail dialog a second
      // later.
      Player.GetComponent<HealthScript> ().reSpawnPlayerCar ();

      StartCoroutine (hideLevelfailDialog ());
	}

	IEnumerator hideLevelfailDialog()
	{
		yield return new WaitForSeconds (1.0f);
		LevelFail.SetActive (false);
	}
}
