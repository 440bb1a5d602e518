/*
 * Boot step: Awake can wipe PlayerPrefs, seeds first-run values and loads progress into Constant;
 * Start keeps this object across scenes and opens the home scene 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class GameState : MonoBehaviour {

	public  bool Cleardata;
	void Awake()
	{
		if (Cleardata) {
			PlayerPrefs.DeleteAll ();
		}

		Constant.currentLevel = PlayerPrefs.GetInt (Constant.level);
		// PlayerPrefs.GetInt returns 0 for a missing key, so 0 means first run.
		if (Constant.currentLevel == 0) {
			PlayerPrefs.SetInt (Constant.level,1);
			PlayerPrefs.SetFloat (Constant.MaxXP,100);
			PlayerPrefs.SetInt (Constant.PlayerLevel,1);
			PlayerPrefs.SetFloat (Constant.XP,0); 
			Constant.currentLevel = PlayerPrefs.GetInt (Constant.level);
			PlayerPrefs.SetInt (Constant.PlayerCoins, 100000);
			PlayerPrefs.SetInt (Constant.PlayerEnergy, Constant.MaxEnergy);
			PlayerPrefs.SetInt (Constant.HighScore, 0);
		}

		// Example: stored level 13 gives 3.
		Constant.NumberOfLeveUnlock = PlayerPrefs.GetInt (Constant.level) % 10;
		}  

	void Start()
	{
		
		StartCoroutine (LoadMenuScene ());
        DontDestroyOnLoad (this.gameObject);
	}

	IEnumerator LoadMenuScene()
	{
		yield return new WaitForSeconds(0.1f);
		Application.LoadLevel (Constant.HomeScreen);
	}
	

    void Update()
    {
	}
	

	void OnApplicationQuit()
	{
	}
}
