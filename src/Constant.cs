/*
 * Shares fixed names and values across the game's scripts: the scene names the loaders open,
 * PlayerPrefs keys, store ids, prices and objective texts. Its static fields carry run state from
 * one scene to the next, since they belong to no scene object. The three settings are kept in
 * PlayerPrefs as 1 or 0.
 */
using UnityEngine;

public static class Constant {

	// Scene names
	public const string HomeScreen = "MainMenu";
	/// <summary>
	/// These three names are also the keys Scenes registers its builders under, so a load by any
	/// other name fails.
	/// </summary>
	public const string LoadingScreen = "Loading";
	public const string GameplayScreen = "Gameplay";
	public static string CurrentScene;                      //Scene the loading screen opens

	// PlayerPrefs keys
	public const string level = "level";
	public const string XP = "XP";
	public const string MaxXP = "MaxXP";
	public const string PlayerLevel = "PlayerLevel";
	public const string PlayerCoins = "PlayerCoins";
	public const string PlayerEnergy = "PlayerEnergy";
	public const string HighScore = "HighScore";

	// Run state
	public static int currentLevel;                         //Highest unlocked level
	public static int Selected_Level;
	public static int NumberOfLeveUnlock;
	public static int EnemyTaskLevelBase;                   //Enemies left in the current wave
	/// <summary>
	/// These are static run state, unlike the XP and MaxXP constants above, which only name saved
	/// PlayerPrefs entries.
	/// </summary>
	public static float CurrentXP, PlayerCurrentXP, MaxXp;
	public static int Playerlevel;
	public static bool Isnext, IsNeXtLevelUnlock;
	public static int LevelBaseCoins;

	public const int MaxEnergy = 100;
	public const int NextLevelUnlockValue = 5000;           //Coins to unlock the next level

	public const string Package_Name = "example.studio.carcombat";
	public const string More_App_URL = "http://studio.example/games/";
	public const string InApp_Package07 = "unlockalllevels";
	public const string InApp_Package11 = "removeads";

	/// <summary>
	/// Eleven objective texts, ObjectiveLvl1 to ObjectiveLvl11; the eleventh describes the free
	/// mode.
	/// </summary>
	public const string ObjectiveLvl1 = "Destroy the two waves of enemy cars.";
	public const string ObjectiveLvl2 = "Two waves of enemy cars are out tonight. Destroy them all.";
	public const string ObjectiveLvl3 = "Smash both enemy waves and keep your car alive.";
	public const string ObjectiveLvl4 = "Beware the drums and probes. Destroy the two enemy waves.";
	public const string ObjectiveLvl5 = "Win the last two-wave battle of the green city.";
	public const string ObjectiveLvl6 = "Three waves of enemy cars are coming. Destroy them all.";
	public const string ObjectiveLvl7 = "Destroy the three enemy waves before they wreck you.";
	public const string ObjectiveLvl8 = "Three waves at night: destroy every enemy car.";
	public const string ObjectiveLvl9 = "Survive and destroy three waves of enemy cars.";
	public const string ObjectiveLvl10 = "Clear the arena of three waves of enemy cars.";
	public const string ObjectiveLvl11 = "Free mode: destroy as many enemy cars as you can.";

	// Settings, saved in PlayerPrefs: true means off (sound, music) or already answered (rate us)
	public static bool GetSoundStatus() { return PlayerPrefs.GetInt ("SoundOff") == 1; }
	public static void SetSoundStatus(bool off) { PlayerPrefs.SetInt ("SoundOff", off ? 1 : 0); }
	public static bool GetMusicStatus() { return PlayerPrefs.GetInt ("MusicOff") == 1; }
	public static void SetMusicStatus(bool off) { PlayerPrefs.SetInt ("MusicOff", off ? 1 : 0); }
	public static bool GetRateUsStatus() { return PlayerPrefs.GetInt ("RateUsDone") == 1; }
	public static void SetRateUsStatus(bool done) { PlayerPrefs.SetInt ("RateUsDone", done ? 1 : 0); }
}
