// The host's part that Unity's scene files hold: the game's scenes, built by code and registered by
// name with the stand-in engine. Art is a blank placeholder: a car is an empty object with the
// children and components its scripts look up, and a body is a small mesh of six vertices.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs while Engine.Load marks a build, so no Awake or OnEnable fires as objects are
/// made. All fields are wired before Load wakes the new active root objects, in the order they were
/// made.
/// </summary>
public static class Scenes
{
	public const string Boot = "Boot";

	/// <summary>
	/// Engine.Load throws KeyNotFoundException for a name not registered here, so every scene name
	/// the scripts load must be one of these four.
	/// </summary>
	public static void Register(bool clearData)
	{
		Engine.Register(Boot, () => BootScene(clearData));
		Engine.Register(Constant.HomeScreen, MainMenu);
		Engine.Register(Constant.LoadingScreen, LoadingScene);
		Engine.Register(Constant.GameplayScreen, Gameplay);
	}

	/// <summary>
	/// A child is listed under its parent and placed at the parent's position, since positions are
	/// world values and would otherwise start at the origin; an inactive parent hides it whatever
	/// its own flag.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		if (parent != null)
		{
			g.transform.SetParent(parent.transform);
			g.transform.position = parent.transform.position;
		}
		g.SetActive(active);
		return g;
	}

	// A panel or dialog shows its title.
	static GameObject Panel(string name, GameObject parent, string title, bool active = false)
	{
		var g = Obj(name, parent, active);
		g.AddComponent<Text>().text = title;
		return g;
	}

	/// <summary>
	/// Engine.Press runs click only while the button is active in the hierarchy and interactable; a
	/// null click does nothing yet still counts as pressed.
	/// </summary>
	static GameObject Btn(string name, GameObject parent, Action click, bool active = true)
	{
		var g = Obj(name, parent, active);
		g.AddComponent<Button>().onClick = click;
		return g;
	}

	static Text Txt(string name, GameObject parent) => Obj(name, parent).AddComponent<Text>();
	static Image Img(string name, GameObject parent) => Obj(name, parent).AddComponent<Image>();
	static GameObject Sound(string name, GameObject parent = null) => Obj(name, parent).AddComponent<AudioSource>().gameObject;

	static void BootScene(bool clearData)
	{
		// SoundManager is a child of GameState, so it leaves or stays with it at each later load:
		// Engine.Load removes only root objects that are not kept, each with its whole tree.
		var state = Obj("GameState");
		state.AddComponent<GameState>().Cleardata = clearData;
		var sound = Obj("SoundManager", state, tag: "Sound");
		// Forty-four sources, Sound0 to Sound43, in index order, so PlaySound takes indices 0 to
		// 43.
		sound.AddComponent<SoundManager>().Sounds = Enumerable.Range(0, 44).Select(i => Sound("Sound" + i, sound).GetComponent<AudioSource>()).ToArray();
	}

	static void MainMenu()
	{
		var canvas = Obj("Canvas", tag: "Menu");
		var m = canvas.AddComponent<MainMenuScript>();
		m.play = Panel("PlayPanel", canvas, "Car Combat", true);
		// The lambda reads m.backButton only when clicked, by which time the next line has set it.
		Btn("Play", m.play, () => { m.Play(); m.backButton.SetActive(true); });
		m.backButton = Btn("Back", canvas, m.OnBackPressed, false);
		Btn("RateUs", canvas, m.OnRateUSButtonPressed);
		m.Episode = Panel("Episodes", canvas, "Choose an episode");
		m.Episode1 = Btn("Episode1", m.Episode, m.OnEpisode1Click).AddComponent<Image>();
		m.Episode2 = Btn("Episode2", m.Episode, m.OnEpisode2Click).AddComponent<Image>();
		m.Episode3 = Btn("Episode3", m.Episode, m.OnEpisode3Click).AddComponent<Image>();
		m.unlockAllEpisode = Btn("UnlockAll", m.Episode, m.OnInAppPressed).transform;
		m.EpisodeLevel1 = Panel("EpisodeLevel1", canvas, "Episode 1");
		m.EpisodeLevel2 = Panel("EpisodeLevel2", canvas, "Episode 2");
		m.EpisodeLevel3 = Panel("EpisodeLevel3", canvas, "Episode 3");
		// Levels 1 to 5 go to EpisodeLevel1, 6 to 10 to EpisodeLevel2 and 11 to 13 to
		// EpisodeLevel3, so level 7 lands in EpisodeLevel2; each level gets a play button and a
		// lock button, both active.
		for (int n = 1; n <= 13; n++)
		{
			var list = n <= 5 ? m.EpisodeLevel1 : n <= 10 ? m.EpisodeLevel2 : m.EpisodeLevel3;
			// Made without a click, since the handler belongs to the controller added on the same
			// object; the click is wired just below.
			var button = Btn("Level" + n, list, null).AddComponent<LevelButtonController>();
			(button.level, button.IsSmallLevel, button.menu) = (n, true, m);
			button.GetComponent<Button>().onClick = button.OnPlayPressed;
			var locked = Btn("Lock" + n, list, null).AddComponent<LockedButtonController>();
			(locked.level, locked.IsSmallLevel, locked.menu) = (n, true, m);
			locked.GetComponent<Button>().onClick = locked.OnLockedPressed;
		}

		var player = Panel("PlayerPanel", canvas, "Player", true);
		m.PlayerCoins = Txt("Coins", player);
		m.PlayerLevel = Txt("PlayerLevel", player);
		m.XpShowText = Txt("XP", player);
		m.XpFiller = Img("XpBar", player);

		m.SettingUp = Btn("SettingUp", canvas, m.OnSettingUpPressed);
		m.SettingDown = Btn("SettingDown", canvas, m.OnSettingDownPressed, false);
		m.SettingBG = Obj("SettingBar", canvas, false);
		Btn("Settings", m.SettingBG, m.OnSettingPresssed);
		Btn("RateUsSetting", m.SettingBG, m.RateUsPressed);
		Btn("MoreGames", m.SettingBG, m.MoregamesPressed);
		Btn("Privacy", m.SettingBG, m.Privacy);
		Btn("InApp", m.SettingBG, m.OnInAppPressed);
		m.RemoveAds = Btn("RemoveAds", m.SettingBG, m.OnRemoveAdsPressed);
		m.Setting = Panel("Setting", canvas, "Settings");
		m.SoundON = Btn("SoundOn", m.Setting, m.OnSoundPressed);
		m.SoundOff = Btn("SoundOff", m.Setting, m.OnSoundPressed);
		m.MusicON = Btn("MusicOn", m.Setting, m.OnMusicPressed);
		m.MusicOFF = Btn("MusicOff", m.Setting, m.OnMusicPressed);
		Btn("SettingClose", m.Setting, m.OnSettingBackPressed);

		m.rateUs = Panel("RateUsDialog", canvas, "Enjoying the game? Rate us!");
		Btn("Rate", m.rateUs, m.RateUs);
		Btn("Later", m.rateUs, m.RateUsLater);
		m.consentDialogue = Panel("ConsentDialog", canvas, "Your privacy");
		Btn("PrivacyPolicy", m.consentDialogue, m.PrivacyPolicy);
		Btn("ConsentClose", m.consentDialogue, () => m.consentDialogue.SetActive(false));
		m.InAppsScreen = Panel("InAppScreen", canvas, "Shop");
		Btn("BuyAllLevels", m.InAppsScreen, () => m.buyItem(Constant.InApp_Package07));
		Btn("BuyNoAds", m.InAppsScreen, () => m.buyItem(Constant.InApp_Package11));
		Btn("InAppBack", m.InAppsScreen, m.OnInAppBackPressed);
		m.UnlockDialog = Panel("UnlockDialog", canvas, "Unlock the next level for coins");
		m.UnlockLevelValue = Txt("UnlockPrice", m.UnlockDialog);
		Btn("Unlock", m.UnlockDialog, m.UnlockNextLevel);
		Btn("UnlockClose", m.UnlockDialog, () => m.UnlockDialog.SetActive(false));
		m.LevelupDialog = Panel("LevelUpDialog", canvas, "Level up!");
		m.MenuMusic = Sound("MenuMusic", canvas);
		Obj("MenuAnimation", canvas).AddComponent<Animator>().enabled = false;

		// The showcase: the menu car drives until it hits something, the camera follows.
		var car = Car("Car1", new Vector3(0, 0, 0));
		var other = Car("Car2", new Vector3(0, 0, 10));
		car.AddComponent<MainMenu3D>().AnotherCar = other;
		var turntable = Obj("Turntable");
		turntable.transform.position = new Vector3(20, 0, 0);
		turntable.AddComponent<SimpleRotate>();
		var camera = Obj("MainCamera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		// The follow camera aims at both cars, Car2 10 units further along z than Car1, with the
		// turntable as its extra target; as the enabled Camera tagged MainCamera, it is what
		// Camera.main returns.
		var follow = camera.AddComponent<SmoothFollowMainMenu>();
		(follow.target, follow.extraTarget) = (new[] { car.transform, other.transform }, turntable.transform);
	}

	static GameObject Car(string name, Vector3 position, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var car = Obj(name, parent, active, tag);
		car.transform.position = position;
		car.AddComponent<RCC_CarControllerV3>();
		car.AddComponent<RCC_AICarController>();
		return car;
	}

	static void LoadingScene()
	{
		var loading = Obj("Loading").AddComponent<Loading>();
		loading.LoadingFiller = Img("LoadingFiller", loading.gameObject);
	}

	static void Gameplay()
	{
		var canvas = Obj("Canvas", tag: "Menu");
		var h = canvas.AddComponent<GamePlayHud>();
		h.HighestScore = Obj("HighScorePanel", canvas, false);
		h.HighScore = Txt("HighScore", h.HighestScore);
		h.CurrentScore = Obj("ScorePanel", canvas, false);
		h.CUrrentScore = Txt("Score", h.CurrentScore);
		h.HealthBar = Img("PlayerHealth", canvas).gameObject;
		Btn("Pause", canvas, h.OnPausePressed);
		h.BackMirrorButton = Btn("Mirror", canvas, h.OnBackCameraPressed);
		h.BackMirrorButtonTransparent = Btn("MirrorOff", canvas, h.OnBackCameraPressed, false);
		h.Objectivedialog = Panel("ObjectiveDialog", canvas, "Objective");
		h.Objective = Txt("Objective", h.Objectivedialog);
		Btn("Go", h.Objectivedialog, h.CloseObjectiveDialog);
		h.PauseDialog = Panel("PauseDialog", canvas, "Paused");
		Btn("Resume", h.PauseDialog, h.OnResumePressed);
		h.LevelComplete = Panel("LevelComplete", canvas, "Level complete");
		Btn("Next", h.LevelComplete, h.OnNextPressed);
		h.LevelFail = Panel("LevelFail", canvas, "Level failed");
		h.WatchVideoButton = Btn("WatchVideo", h.LevelFail, h.WatchVideoPressed);
		// Each of these dialogs gets a Restart and a Home button with the same names; Host.Find
		// prefers an active one, so press Restart reaches the button in the dialog that is
		// showing.
		foreach (var dialog in new[] { h.PauseDialog, h.LevelComplete, h.LevelFail })
		{
			Btn("Restart", dialog, h.OnRestartPressed);
			Btn("Home", dialog, h.OnHomePressed);
		}
		h.rateUs = Panel("RateUsDialog", canvas, "Enjoying the game? Rate us!");
		Btn("Rate", h.rateUs, h.RateUs);
		Btn("Later", h.rateUs, h.RateUsLater);
		h.LevelupDialog = Panel("LevelUpDialog", canvas, "Level up!");
		h.PlayerLevel = Txt("NewPlayerLevel", h.LevelupDialog);
		Btn("LevelUpClose", h.LevelupDialog, h.CloseLevelUpDialog);
		h.GameplayMusic = Sound("GameplayMusic");
		(h.Crod1Sound, h.Crod2Sound, h.Crod3Sound, h.Crod4Sound) = (Sound("Crowd1"), Sound("Crowd2"), Sound("Crowd3"), Sound("Crowd4"));
		(h.DaySkyBox, h.NightSkyBox) = (new Material { name = "DaySky" }, new Material { name = "NightSky" });

		var player = Obj("Player", tag: "Player");
		player.transform.position = new Vector3(0, 0, -20);
		var health = player.AddComponent<HealthScript>();
		health.startingHealth = 100;
		health.NotDestroyedObjects = Obj("PlayerBody", player);
		health.destroyedObjects = Obj("PlayerWreck", player, false);
		health.SmokeParticle = Obj("PlayerSmoke", player, false);
		health.Wheel = Obj("PlayerWheel", player);
		health.BackCameraObject = Obj("BackCamera", player, false);
		health.BackCameraObject.AddComponent<Camera>();
		player.AddComponent<RadarSystem>();
		// The only object tagged MainCamera here, so Camera.main returns its Camera; the player's
		// back camera is untagged.
		Obj("MainCamera", tag: "MainCamera").AddComponent<Camera>();

		// Prefabs lie under an inactive holder: they never run, their clones do.
		var prefabs = Obj("Prefabs", active: false);
		// Eight free-mode enemies at place 0, the origin; because they sit under the inactive
		// holder, none of them wakes.
		var freeEnemies = Enumerable.Range(1, 8).Select(i => Enemy("FreeEnemy" + i, prefabs, 0)).ToArray();
		var loader = Obj("LevelLoader").AddComponent<LevelLoader>();
		// levelsArray[0] is Level1 and levelsArray[12] is Level13; every level shares the player's
		// back camera and the free enemies.
		loader.levelsArray = Enumerable.Range(1, 13).Select(n => Level(n, prefabs, health.BackCameraObject, freeEnemies).transform).ToArray();
		loader.PlayerPOs = new Vector3[13];                     // every level starts the player at the origin
	}

	// Levels 1-5: two waves of two cars, 6-12: three; 13: free mode with new cars after each wave.
	static GameObject Level(int n, GameObject prefabs, GameObject backCamera, GameObject[] freeEnemies)
	{
		// The level object is itself active and only hidden by the holder, so a clone of it,
		// having no parent, is active and wakes at once while the original never runs.
		var level = Obj("Level" + n, prefabs);
		var garage = Obj("GarageCamera", level, false);
		garage.AddComponent<Camera>();
		var animation = garage.AddComponent<Animation>();
		var garageCars = Enumerable.Range(1, 4).Select(i => Obj("GarageCar" + i, level, false)).ToArray();
		// For level 8: three waves and six cars, Enemy1 to Enemy6 at z 10 to 60, with the first
		// two active; level 13 gets just Enemy1 and Enemy2.
		int waves = n <= 5 ? 2 : 3;
		var cars = Enumerable.Range(1, n == 13 ? 2 : waves * 2).Select(i => Enemy("Enemy" + i, level, i, i <= 2)).ToArray();
		var drum = Obj("Drum", level, tag: "Drum");
		drum.transform.position = new Vector3(5, 0, 0);
		// The drum, 5 units along x and tagged Drum, does 30 damage and has a hidden explosion;
		// the probe, 5 units the other way, does 10 with no explosion set.
		var drumDamage = drum.AddComponent<ProbesDamage>();
		(drumDamage.damage, drumDamage.Explosion) = (30, Obj("Explosion", drum, false));
		var probe = Obj("Probe", level);
		probe.transform.position = new Vector3(-5, 0, 0);
		probe.AddComponent<ProbesDamage>().damage = 10;
		if (n == 13)
		{
			// Five waves of two, drawn from the shared free-enemy prefabs and placed at z 30 and
			// 40; the return below leaves this level without a LevelBaseTask.
			var free = level.AddComponent<FreeModeScript>();
			(free.EnemyWaves, free.WaveTask, free.BackCamera, free.GarageCamera, free.GarageCameraAnimation) = (5, new[] { 2, 2, 2, 2, 2 }, backCamera, garage, animation);
			(free.CarAnimation, free.EnemyCars) = (garageCars, freeEnemies);
			free.EnemyCarPos = new[] { new Vector3(0, 0, 30), new Vector3(0, 0, 40) };
			return level;
		}
		var task = level.AddComponent<LevelBaseTask>();
		(task.EnemyWaves, task.WaveTask, task.BackCamera, task.GarageCamera, task.GarageCameraAnimation) = (waves, Enumerable.Repeat(2, waves).ToArray(), backCamera, garage, animation);
		(task.CarAnimation, task.carsWave2, task.carsWave3) = (garageCars, cars[2..4], waves == 3 ? cars[4..6] : new GameObject[0]);
		return level;
	}

	// An enemy car along the z axis from the player, so that a hit from the player meets a vertex.
	static GameObject Enemy(string name, GameObject parent, int place, bool active = true)
	{
		// Tagged Enemy and placed at z = 10 × place.
		var car = Car(name, new Vector3(0, 0, 10 * place), parent, active, "Enemy");
		var health = car.AddComponent<HealthScript>();
		health.startingHealth = 100;
		health.HealthBar = Part("HealthBar", car, "Health");
		health.SmokeParticle = Obj("Smoke", car, false);
		health.Wheel = Part("Wheel", car);
		health.destroyedObjects = Obj("Wreck", car, false);
		health.NotDestroyedObjects = Part("Body", car);
		var damage = car.AddComponent<EnemyDamage>();
		(damage.useDamage, damage.deformableMeshFilters) = (true, new MeshFilter[0]);
		var wheel = health.Wheel.transform;
		(damage.FrontLeftWheelTransform, damage.FrontRightWheelTransform, damage.RearLeftWheelTransform, damage.RearRightWheelTransform) = (wheel, wheel, wheel, wheel);
		return car;
	}

	static GameObject Part(string name, GameObject car, string tag = "Untagged")
	{
		var part = Obj(name, car, tag: tag);
		// Six vertices one unit out on each axis around the part, which sits at the car's
		// position. Through Engine.Collide, the player at z −20 hitting Enemy1 at z 10 gives the
		// enemy a normal (0, 0, 1) and a contact point at z 9, which is its parts' (0, 0, −1)
		// vertex.
		var v = new[] { new Vector3(1, 0, 0), new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1) };
		part.AddComponent<MeshFilter>().mesh = new Mesh { vertices = v };
		return part;
	}
}
