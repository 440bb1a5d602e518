// One short test for each job of the game.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the state the Run constructor builds: reset Constant statics, an emptied
/// save and a booted main menu.
/// </summary>
public class JobTests : Run
{
	[Fact]
	public void Boot_SeedsTheSaveOnce_AndCleardataWipesIt()
	{
		Assert.Equal(Constant.HomeScreen, Application.loadedLevelName);
		// A first boot on an empty save is expected to write these defaults: level 1, XP 0 of 100,
		// player level 1, 100000 coins, full energy and high score 0. Comparing two tuples checks
		// all seven values in one assertion.
		Assert.Equal((1, 0f, 100f, 1, 100000, Constant.MaxEnergy, 0), (PlayerPrefs.GetInt(Constant.level), PlayerPrefs.GetFloat(Constant.XP), PlayerPrefs.GetFloat(Constant.MaxXP),
			PlayerPrefs.GetInt(Constant.PlayerLevel), PlayerPrefs.GetInt(Constant.PlayerCoins), PlayerPrefs.GetInt(Constant.PlayerEnergy), PlayerPrefs.GetInt(Constant.HighScore)));
		PlayerPrefs.SetInt(Constant.PlayerCoins, 7);
		// Boot without clearData must keep an existing save, so the changed coin count survives
		// it.
		Boot();
		Assert.Equal(7, PlayerPrefs.GetInt(Constant.PlayerCoins));
		// clearData: true makes the boot write the defaults again, bringing coins back to 100000.
		Boot(clearData: true);
		Assert.Equal(100000, PlayerPrefs.GetInt(Constant.PlayerCoins));
	}

	[Fact]
	public void MenuNavigation_WalksThePanelsAndBack()
	{
		// Each Back press is expected to undo one forward step: from the episode's level panel to
		// Episodes, then to the play panel, where Back itself hides.
		Do("press Play");
		Assert.True(Shown("Episodes") && Shown("Back") && !Shown("PlayPanel"));
		Do("press Episode2");
		Assert.True(Shown("EpisodeLevel2") && !Shown("Episodes"));
		Do("press Back");
		Assert.True(Shown("Episodes") && Shown("Back"));
		Do("press Back");
		Assert.True(Shown("PlayPanel") && !Shown("Back") && !Shown("Episodes"));
		// The returned text is discarded, so the next check sees only what escape prints.
		Printed();
		// With no panel left to go back to, escape is expected to request the exit ad.
		Do("key escape");
		Assert.Contains("ad: exit", Printed());
	}

	[Fact]
	public void Settings_SoundAndMusicAreSavedAndFollowed()
	{
		Do("press SettingUp", "press Settings");
		Assert.True(Shown("Setting") && Shown("SoundOn") && Shown("MusicOn") && !Shown("SoundOff"));
		// After SoundOn is pressed, the saved sound status reads true and the button swaps to
		// SoundOff.
		Do("press SoundOn");
		Assert.True(Constant.GetSoundStatus() && Shown("SoundOff"));
		Printed();
		// MusicOn sets the music status the same way and stops the menu music at once.
		Do("press MusicOn");
		Assert.Contains("sound MenuMusic stops", Printed());
		Assert.True(Constant.GetMusicStatus());
		// While the sound status is set, a button press must print no play of Sound0.
		Do("press Play");
		Assert.DoesNotContain("sound Sound0 plays", Printed());
		Do("press MusicOff");
		Assert.Contains("sound MenuMusic plays", Printed());
		// The bar and the dialog close in two separate steps, SettingDown for the bar and
		// SettingClose for the dialog.
		Do("press SettingDown");
		Assert.False(Shown("SettingBar"));
		Do("press SettingClose");
		Assert.False(Shown("Setting"));
	}

	[Fact]
	public void MenuLinks_OpenTheirPages()
	{
		// Rate opens the store page for this package and closes the dialog. Later only closes it,
		// and the play panel stays shown.
		Do("press RateUs", "press Rate");
		Assert.Contains("opens page market://details?id=" + Constant.Package_Name, Printed());
		Assert.False(Shown("RateUsDialog"));
		Do("press RateUs", "press Later");
		Assert.True(!Shown("RateUsDialog") && Shown("PlayPanel"));
		Do("press SettingUp", "press Privacy");
		Assert.True(Shown("ConsentDialog"));
		// All three presses come before one Printed() read, so both pages and the analytics event
		// are checked against the same output.
		Do("press PrivacyPolicy", "press MoreGames", "press RemoveAds");
		var printed = Printed();
		Assert.Contains("opens page http://studio.example/privacy/", printed);
		Assert.Contains("opens page " + Constant.More_App_URL, printed);
		Assert.Contains("analytics: Remove Ads Selected", printed);
	}

	[Fact]
	public void PlayerPanel_ShowsTheSave()
	{
		// The save is written before Boot so the panel reads these values when it starts.
		PlayerPrefs.SetInt(Constant.PlayerCoins, 1234);
		PlayerPrefs.SetFloat(Constant.XP, 25);
		PlayerPrefs.SetInt(Constant.PlayerLevel, 3);
		Boot();
		Assert.Equal(("1234", "3", "25 / 100"), (Text("Coins"), Text("PlayerLevel"), Text("XP")));
		// The fill is XP over max XP: 25 / 100 = 0.25.
		Assert.Equal(0.25f, Get<UnityEngine.UI.Image>("XpBar").fillAmount);
	}

	[Fact]
	public void LevelSelect_FollowsProgress_AndPlaysThroughTheLoadingScreen()
	{
		// On a fresh save only level 1 is unlocked.
		Do("press Play", "press Episode1");
		Assert.True(Pressable("Level1") && !Shown("Lock1"));
		Assert.True(!Pressable("Level2") && Shown("Lock2"));
		// Level2's button is not pressable, so the press leaves the scene unchanged.
		Do("press Level2");
		Assert.Equal(Constant.HomeScreen, Application.loadedLevelName);
		Do("press Level1");
		Assert.Contains("ad: interstitial 5", Printed());
		// A tenth of a second after the press, the level is selected and the loading scene is up.
		Do("wait 0.1");
		Assert.Equal((1, Constant.LoadingScreen), (Constant.Selected_Level, Application.loadedLevelName));
		// About 1.5 s after the press, loading hands over to gameplay.
		Do("wait 1.5");
		Assert.Equal(Constant.GameplayScreen, Application.loadedLevelName);
		PlayerPrefs.SetInt(Constant.level, 11);
		Boot();
		// The set commands put 1 in the button's own level field and change its size flags, yet
		// pressing Level11 must still select 11.
		Do("set Level11 IsSmallLevel 0", "set Level11 IsMediumLevel 1", "set Level11 level 1", "press Play", "press Episode3", "press Level11");
		Assert.Equal(11, Constant.Selected_Level);
	}

	[Fact]
	public void BuyNextLevel_PaysCoinsAndOpensTheLevel()
	{
		// Only pressing the next level's lock opens the unlock dialog, which shows over the
		// episodes panel.
		Do("press Play", "press Episode1", "press Lock2");
		Assert.True(Shown("UnlockDialog") && Shown("Episodes"));
		Assert.Equal("5000", Text("UnlockPrice"));
		Do("press Unlock");
		// Paying takes the coins from 100000 to 100000 - 5000 = 95000, both in the save and in the
		// coin text, and moves progress to 2.
		Assert.Equal((2, 95000, "95000"), (PlayerPrefs.GetInt(Constant.level), PlayerPrefs.GetInt(Constant.PlayerCoins), Text("Coins")));
		Do("press Episode1");
		Assert.True(Pressable("Level2") && !Shown("Lock2"));
		// The bought level plays through loading and spawns its own prefab clone.
		Do("press Level2", "wait 1.5");
		Assert.Equal(2, Constant.Selected_Level);
		Assert.True(Shown("Level2(Clone)"));
	}

	[Fact]
	public void InAppPurchases_ChangeNothingUnpaid_AndAPaidAnswerUnlocks()
	{
		// The store answers neither purchase as paid, so the save's level and RemoveAds stay
		// unchanged.
		Do("press SettingUp", "press InApp", "press BuyAllLevels", "press BuyNoAds");
		Assert.Contains("store: " + Constant.Package_Name + "." + Constant.InApp_Package07 + " is not paid", Printed());
		Assert.Equal((1, 0), (PlayerPrefs.GetInt(Constant.level), PlayerPrefs.GetInt("RemoveAds")));
		var menu = Get<MainMenuScript>("Canvas");
		// A paid answer is simulated by calling PurchaseSuccessful directly with the full product
		// id.
		menu.PurchaseSuccessful(Constant.Package_Name + "." + Constant.InApp_Package07);
		Do("wait 1");
		// A second later the saved level is 13, which opens every level and hides UnlockAll in
		// episode 3.
		Assert.Equal(13, PlayerPrefs.GetInt(Constant.level));
		Do("press Play", "press Episode3");
		Assert.True(Pressable("Level13") && !Shown("UnlockAll"));
		Get<MainMenuScript>("Canvas").PurchaseSuccessful(Constant.Package_Name + "." + Constant.InApp_Package11);
		// The output is cleared so the final check sees only ad calls made after the no-ads
		// answer.
		Printed();
		Do("wait 1.5");
		// RemoveAds is saved as 1, its button is disabled and no banner is requested.
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		Assert.False(Get<UnityEngine.UI.Button>("RemoveAds").interactable);
		Assert.DoesNotContain("ad: banner", Printed());
	}

	[Fact]
	public void Loading_DrainsItsFillerWhileTheSceneLoads()
	{
		Do("press Play", "press Episode1", "press Level1", "wait 0.5");
		Assert.Equal(Constant.LoadingScreen, Application.loadedLevelName);
		// Half a second into loading, the filler is expected between 0.85 and 0.95.
		Assert.InRange(Get<UnityEngine.UI.Image>("LoadingFiller").fillAmount, 0.85f, 0.95f);
		Do("wait 1");
		Assert.Equal(Constant.GameplayScreen, Application.loadedLevelName);
	}

	[Fact]
	public void GameplayStart_SpawnsTheLevelAndShowsItsObjective()
	{
		Do("press Play", "press Episode1", "press Level1", "wait 1.5");
		// Level 1 spawns its prefab and opens the objective dialog, and keeps the score panel
		// hidden.
		Assert.True(Shown("Level1(Clone)") && Shown("ObjectiveDialog") && !Shown("ScorePanel"));
		Assert.Equal(Constant.ObjectiveLvl1, Text("Objective"));
		// Level 1 uses the day skybox and places the player at the origin.
		Assert.Equal("DaySky", RenderSettings.skybox.name);
		Assert.Equal(new Vector3(0, 0, 0), Obj("Player").transform.position);
		Assert.Contains("sound GameplayMusic plays", Printed());
		Do("press Go");
		Assert.False(Shown("ObjectiveDialog"));
	}

	[Fact]
	public void PauseMenu_PausesResumesRestartsAndGoesHome()
	{
		// Play presses Go, so the objective is already closed, which escape needs before it can
		// open the pause dialog.
		Play(1);
		Do("press Pause");
		// The check allows timeScale to be a tiny nonzero value rather than exactly 0.
		Assert.True(Shown("PauseDialog") && Time.timeScale < 0.001f);
		Do("press Resume");
		Assert.True(!Shown("PauseDialog") && Time.timeScale == 1);
		// Escape toggles the same dialog, opening it once and closing it the next time.
		Do("key escape");
		Assert.True(Shown("PauseDialog"));
		Do("key escape");
		Assert.False(Shown("PauseDialog"));
		// Restart reloads through the loading screen, so 1.5 s pass before the fresh objective
		// dialog is checked.
		Do("press Pause", "press Restart", "wait 1.5");
		Assert.True(Shown("Level1(Clone)") && Shown("ObjectiveDialog"));
		Do("press Go", "press Pause", "press Home", "wait 1.5");
		Assert.Equal(Constant.HomeScreen, Application.loadedLevelName);
	}

	[Fact]
	public void Waves_ShowTheGarageBetween_AndCompleteTheLevel()
	{
		Play(1);
		Kill("Enemy1", "Enemy2");
		// About 4 s after the first wave dies, the garage interlude hides the game canvas and main
		// camera and shows the garage camera and car.
		Do("wait 4.1");
		Assert.True(!Shown("Canvas") && !Shown("MainCamera") && Shown("GarageCamera") && Shown("GarageCar1"));
		Assert.Contains("sound Sound43 plays", Printed());
		// After ten more seconds play resumes with the second wave, and the enemy counter is set
		// to its two enemies.
		Do("wait 10");
		Assert.True(Shown("Canvas") && Shown("MainCamera") && Shown("Enemy3") && Shown("Enemy4"));
		Assert.Equal(2, Constant.EnemyTaskLevelBase);
		Kill("Enemy3", "Enemy4");
		Do("wait 3.1");
		// About 3 s after the last kill the complete dialog shows, and level 1 opens neither the
		// rate nor the level-up dialog.
		Assert.True(Shown("LevelComplete") && !Shown("RateUsDialog") && !Shown("LevelUpDialog"));
		Assert.Equal(2, PlayerPrefs.GetInt(Constant.level));
		Do("press Next", "wait 1.5");
		// Next returns to the episodes panel, with the showcase car hidden and the menu animation
		// running.
		Assert.True(Shown("Episodes") && !Shown("PlayPanel") && !Shown("Car2") && Get<Animator>("MenuAnimation").enabled);
	}

	[Fact]
	public void EnemyHealth_SmokesThenDiesAndIsRemoved()
	{
		Play(1);
		var enemy = Get<HealthScript>("Enemy1");
		Do("send Enemy1 Damage 60");
		// 60 of 100 damage leaves 40 %, so the bar's z scale is 0.4 and smoke shows.
		Assert.Equal(0.4f, enemy.HealthBar.transform.localScale.z, 3);
		Assert.True(enemy.SmokeParticle.activeSelf);
		// The second 60 takes health to -20. The counter drops from 2 to 1, and the bar, body,
		// wheel, AI, controller and EnemyDamage are all turned off.
		Do("send Enemy1 Damage 60");
		Assert.Equal(1, Constant.EnemyTaskLevelBase);
		Assert.False(enemy.HealthBar.activeSelf || enemy.NotDestroyedObjects.activeSelf || enemy.Wheel.activeSelf);
		Assert.False(Get<RCC_AICarController>("Enemy1").enabled || Get<RCC_CarControllerV3>("Enemy1").enabled || Get<EnemyDamage>("Enemy1").enabled);
		// The wreck appears 0.4 s later. About 3 s after that the object is destroyed, and Unity's
		// bool conversion of a destroyed object reads false.
		Do("wait 0.4");
		Assert.True(enemy.destroyedObjects.activeSelf);
		Do("wait 3");
		Assert.False(enemy.gameObject);
	}

	[Fact]
	public void PlayerHealth_HazardsHurt_AndDeathOpensTheFailDialog()
	{
		Play(1);
		Do("hit Drum Player 10");
		// A drum hit takes 30 from the player's 100, and the HUD fill follows as 70 / 100.
		Assert.Equal(70, Health("Player"));
		Assert.Equal(0.7f, Get<UnityEngine.UI.Image>("PlayerHealth").fillAmount, 3);
		Assert.True(Shown("Explosion"));
		// The probe hits are spaced 2.1 s apart so that each counts, and the extra 15 damage takes
		// health below the 40 smoke line.
		Do("hit Probe Player 10", "wait 2.1", "hit Probe Player 10", "send Player Damage 15");
		Assert.True(Shown("PlayerSmoke"));
		// 50 more damage kills the player. About 2 s later the fail dialog shows, and the body is
		// swapped for the wreck.
		Do("send Player Damage 50", "wait 2.1");
		Assert.True(Shown("LevelFail") && !Shown("PlayerBody") && Shown("PlayerWreck"));
	}

	[Fact]
	public void Revive_ByRewardedVideo()
	{
		Play(1);
		// After a 150-damage death, the rewarded video revives the player at 50 health and 3 units
		// above the origin.
		Do("send Player Damage 150", "wait 2.1", "press WatchVideo");
		Assert.Equal(50, Health("Player"));
		Assert.Equal(new Vector3(0, 3, 0), Obj("Player").transform.position);
		// The body comes back at once, while the fail dialog stays about a second longer.
		Assert.True(Shown("PlayerBody") && !Shown("PlayerWreck") && Shown("LevelFail"));
		Do("wait 1");
		Assert.False(Shown("LevelFail"));
		Assert.True(Get<UnityEngine.UI.Button>("WatchVideo").interactable);
	}

	[Fact]
	public void FreeMode_EndlessWavesScoreAndHeal()
	{
		// Level 13 is free mode, and the save must have reached it before its button can be
		// pressed.
		PlayerPrefs.SetInt(Constant.level, 13);
		Boot();
		Play(13);
		Assert.True(Shown("ScorePanel") && Shown("HighScorePanel"));
		Assert.Equal(Constant.ObjectiveLvl11, Text("Objective"));
		// This damage lets the heal after the first wave be measured: 50 + 15 = 65.
		Do("send Player Damage 50");
		string[] wave = { "Enemy1", "Enemy2" };
		// Each round kills the current wave, waits for the next one and names it. The names cycle
		// through eight clones: i = 0 gives 1 and 2, i = 3 gives 7 and 8, and i = 4 wraps back to
		// 1 and 2.
		for (int i = 0; i < 6; i++)
		{
			Kill(wave);
			Do("wait 14.1");
			if (i == 0) Assert.Equal(65, Health("Player"), 3);
			wave = new[] { $"FreeEnemy{i * 2 % 8 + 1}(Clone)", $"FreeEnemy{i * 2 % 8 + 2}(Clone)" };
		}
		// Two kills in each of six rounds score 12, and 12 also becomes the high score, both as
		// text and in the save.
		Assert.Equal(("12", "12", 12), (Text("Score"), Text("HighScore"), PlayerPrefs.GetInt(Constant.HighScore)));
		// The last round, i = 5, names 5 * 2 % 8 = 2, that is FreeEnemy3 and FreeEnemy4, the wave
		// now on the field.
		Assert.True(Shown("FreeEnemy3(Clone)") && Shown("FreeEnemy4(Clone)"));
		// Six heals of 15 would pass 100, so health is expected to stop at 100.
		Assert.Equal(100, Health("Player"));
	}

	[Fact]
	public void CarBodyDamage_DentsNearTheHit_AndRepairs()
	{
		Play(1);
		var enemy = Get<HealthScript>("Enemy1");
		var body = enemy.NotDestroyedObjects.GetComponent<MeshFilter>().mesh;
		Do("hit Enemy1 Player 20");
		// A force-20 hit is expected to move the body's vertex 5 from z = -1 to about -0.6, while
		// vertex 0 stays put.
		Assert.InRange(body.vertices[5].z, -0.62f, -0.58f);
		Assert.Equal(new Vector3(1, 0, 0), body.vertices[0]);
		// The wheel and health-bar meshes keep their vertex 5 at (0, 0, -1), so the dent changes
		// only the body.
		Assert.Equal(new Vector3(0, 0, -1), enemy.Wheel.GetComponent<MeshFilter>().mesh.vertices[5]);
		Assert.Equal(new Vector3(0, 0, -1), enemy.HealthBar.GetComponent<MeshFilter>().mesh.vertices[5]);
		// repairNow plus 5 s brings the vertex back to within 0.01 of -1.
		Do("set Enemy1 repairNow 1", "wait 5");
		Assert.InRange(body.vertices[5].z, -1.01f, -0.99f);
	}

	[Fact]
	public void BackMirror_TogglesTheBackCameraAndRadar()
	{
		Play(1);
		// Mirror shows the back camera, turns off the radar and swaps to MirrorOff, and MirrorOff
		// undoes all three.
		Do("press Mirror");
		Assert.True(Shown("BackCamera") && !Get<RadarSystem>("Player").enabled && Shown("MirrorOff") && !Shown("Mirror"));
		Do("press MirrorOff");
		Assert.True(!Shown("BackCamera") && Get<RadarSystem>("Player").enabled && Shown("Mirror"));
	}

	[Fact]
	public void GameplayRateUs_AfterLevel3_IsAskedUntilAnswered()
	{
		PlayerPrefs.SetInt(Constant.level, 3);
		Boot();
		Play(3);
		WinTwoWaves();
		// Winning level 3 is expected to open the rate dialog.
		Assert.True(Shown("RateUsDialog"));
		Do("press Rate");
		Assert.Contains("opens page market://details?id=" + Constant.Package_Name, Printed());
		// Once the rate status is saved, winning the same level again does not ask.
		Assert.True(Constant.GetRateUsStatus() && !Shown("RateUsDialog"));
		Do("press Restart", "wait 1.5", "press Go");
		WinTwoWaves();
		Assert.False(Shown("RateUsDialog"));
	}

	[Fact]
	public void MenuShowcase_CarStopsOnAHit_ThenTheCameraTurnsAndTheMenuAnimates()
	{
		// The starting yaw is kept to show that the turntable turns later.
		var turntable = Obj("Turntable").transform.eulerAngles.y;
		Do("hit Car1 Car2 10");
		// A hit from Car2 drops the showcase car's engine pitch to 0.35 and turns off its AI.
		Assert.Equal(0.35f, Get<RCC_CarControllerV3>("Car1").minEngineSoundPitch);
		Assert.False(Get<RCC_AICarController>("Car1").enabled);
		// The menu animation is off at 2.9 s and on by 3.1 s, so it restarts about 3 s after the
		// hit.
		Do("wait 2.9");
		Assert.False(Get<Animator>("MenuAnimation").enabled);
		Do("wait 0.2");
		Assert.True(Get<Animator>("MenuAnimation").enabled);
		Assert.Equal(Obj("Turntable").transform, Get<SmoothFollowMainMenu>("MainCamera").target[0]);
		Assert.NotEqual(turntable, Obj("Turntable").transform.eulerAngles.y);
		// The camera then follows the turntable from 20 units away on the ground plane, and 1.5 s
		// later it is 20 units from Car2.
		Assert.Equal(20, Flat(Obj("MainCamera").transform.position - Obj("Turntable").transform.position), 1);
		Do("wait 1.5");
		Assert.Equal(20, Flat(Obj("MainCamera").transform.position - Obj("Car2").transform.position), 1);
	}

	/// <summary>
	/// Measures distance in the x-z plane only, so camera height does not count.
	/// </summary>
	static float Flat(Vector3 v) => new Vector3(v.x, 0, v.z).magnitude;
}
