/*
 * Runs repeating waves of enemy cars. Update watches the shared Constant.EnemyTaskLevelBase
 * counter, which HealthScript lowers per kill; at zero it loads the next target from WaveTask and
 * starts Showgarage. Showgarage waits 4 seconds, swaps the menu and play cameras for a garage
 * animation, then chains HidegarageAnimation, which after 10 more seconds restores them, spawns
 * two enemy cars and has the player's HealthScript restore health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeModeScript : MonoBehaviour {

	public  GameObject BackCamera;
	public  int EnemyWaves;

	public  int[] WaveTask;
	GameObject MainCamera;
	public  GameObject[] EnemyCars;
	GameObject canvas;

	public  GameObject GarageCamera;
	public  GameObject[] CarAnimation;
	public  Animation GarageCameraAnimation;
	public  GameObject[] carsWave2;
	public  GameObject[] carsWave3;

	GameObject SoundManager;
	bool isLevelComplete,isWave = false;
	int index;
	bool IsBackcamera;
	public Vector3[] EnemyCarPos;
	int EnemycarIndex;
	GameObject PlayerCar;
	// Use this for initialization
	void Start () {
		Constant.EnemyTaskLevelBase = WaveTask [index];
		MainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		canvas = GameObject.FindGameObjectWithTag ("Menu");
		SoundManager = GameObject.FindGameObjectWithTag ("Sound");
		PlayerCar = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per frame

	void Update () {
		if (Constant.EnemyTaskLevelBase <= 0 && !isLevelComplete) {
			if (EnemyWaves > 1) {

				// The wrap comes before the increment, so index runs 1, 2, 3, 4, then 1 again;
				// WaveTask[0] is read only in Start.
				if(index == 4)
				{
					index = 0;
				}

				EnemyWaves--;
				index++;
				Constant.EnemyTaskLevelBase = WaveTask [index];
				StartCoroutine (Showgarage ());
			} else {
				// The count refills to 5, so the next frame takes the branch above.
				EnemyWaves = 5;
			}

		}
		
	}

	IEnumerator Showgarage()
	{
		yield return new WaitForSeconds (4.0f);

		canvas.SetActive (false);
		if (BackCamera.activeSelf) {
			BackCamera.SetActive (false);
			IsBackcamera = true;
		}
		MainCamera.SetActive (false);

		GarageCamera.SetActive (true);

		CarAnimation [index-1].SetActive (true);
		GarageCameraAnimation.Play ();

		SoundManager.GetComponent<SoundManager> ().PlaySound (43);
		StartCoroutine (HidegarageAnimation ());

	}

	IEnumerator HidegarageAnimation()
	{
		yield return new WaitForSeconds (10.0f);
		canvas.SetActive (true);

		if (IsBackcamera) {
			BackCamera.SetActive (true);
			IsBackcamera = false;
		}
		MainCamera.SetActive (true);
	
		GarageCamera.SetActive (false);
		CarAnimation [index-1].SetActive (false);
		GarageCameraAnimation.Stop ();
		// Each wave spawns at EnemyCarPos[0] and [1]; EnemycarIndex cycles through EnemyCars 0 to
		// 7.
		for (int i = 0; i < 2; i++) {
			if (EnemycarIndex == 8) {
				EnemycarIndex = 0;
			}
			Object.Instantiate (EnemyCars [EnemycarIndex], EnemyCarPos [i], Quaternion.identity);
			EnemycarIndex++;
		}


		PlayerCar.GetComponent<HealthScript> ().UpdateHealth ();
	}
}
