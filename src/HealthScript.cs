/*
 * Tracks health for player and enemy cars, branching on the GameObject tag. Damage lowers
 * currentHealth; enemies scale a health bar, smoke at half health and on death lower
 * Constant.EnemyTaskLevelBase, disable their driving, AI and deformation components and run
 * HideCar; the player updates the HUD bar, smokes at 40% and on death shows the fail dialog.
 * HideCar swaps intact for wrecked models and later removes enemies. GamePlayHud and
 * FreeModeScript call back to revive the player or restore health.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HealthScript : MonoBehaviour {
	
    //This is the starting health at the start
    public float startingHealth;
    
    //This is the car health at any moment of the game, damage is subtracted from currentHealth when a car is hit
    public float currentHealth;
   
    public GameObject destroyedObjects;
    public GameObject NotDestroyedObjects;
    public GameObject HealthBar;
    public GameObject SmokeParticle;
    public GameObject Wheel;
    GamePlayHud Menu;
    public GameObject  BackCameraObject;
    bool isBackCameraOn;
	Vector3 healthBarScale;
	// Use this for initialization
	void Start () {
		currentHealth = startingHealth;
		if (Application.loadedLevelName == Constant.GameplayScreen) {
			// Menu stays null outside the gameplay scene; Damage checks the scene name before each
			// use.
			Menu = Object.FindObjectOfType (typeof(GamePlayHud)) as GamePlayHud;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//This is the method that is called when a car is hit, amount is the amount that is being subtracted from currentHealth
	public void Damage(float damage)
	{
		currentHealth -= damage;
	
		if (this.gameObject.tag == "Enemy") {

			healthBarScale = HealthBar.transform.localScale;
			// The bar's z scale is the remaining fraction, e.g. 30 of 100 gives 0.3.
			healthBarScale.z = currentHealth / startingHealth;
			HealthBar.transform.localScale = healthBarScale;
			// The enabled check stops a later hit counting the same kill again, since this
			// component is disabled below; death needs health below 0, so exactly 0 survives.
			if (currentHealth < 0 &&  this.gameObject.GetComponent<HealthScript> ().enabled) {
				Constant.EnemyTaskLevelBase--;
				if (Constant.Selected_Level == 13)
				{
					Menu.UpdateScore (1);
				}
				HealthBar.SetActive (false);
				this.gameObject.GetComponent<RCC_CarControllerV3> ().enabled = false;
				this.gameObject.GetComponent<RCC_AICarController> ().enabled = false;
				this.gameObject.GetComponent<EnemyDamage> ().enabled = false;
				this.gameObject.GetComponent<HealthScript> ().enabled = false;
				Wheel.SetActive (false);
				StartCoroutine (HideCar ());
			}
			else if ((currentHealth / startingHealth) <= .5)
			{
				SmokeParticle.SetActive (true);
			}
		}

		if(this.gameObject.tag == "Player")
		{
			if (Application.loadedLevelName == Constant.GameplayScreen) {
				Menu.UpdateHeealth (currentHealth / startingHealth);
			}
			if (currentHealth < 0) {
				if (Application.loadedLevelName == Constant.GameplayScreen) {
					Menu.ShowFailedDialog ();
				}
				StartCoroutine (HideCar ());
			}
			else if ((currentHealth / startingHealth) <= .4)
			{
				SmokeParticle.SetActive (true);
			}
		}
	}

	IEnumerator HideCar()
	{
		// Health is clamped to 0, and the wrecked model appears 0.3 seconds after the intact one
		// hides.
		if (currentHealth < 0) {
			currentHealth = 0;
			NotDestroyedObjects.SetActive (false);
			yield return new  WaitForSeconds (0.3f);
			destroyedObjects.SetActive (true);
		}
		yield return new WaitForSeconds(3f);
		// The player car stays on the gameplay scene so reSpawnPlayerCar can revive it; enemies
		// are destroyed 3 seconds later.
		if (Application.loadedLevelName == Constant.HomeScreen || this.gameObject.CompareTag("Enemy")) { 
			Destroy (this.gameObject);
			Resources.UnloadUnusedAssets ();
		}
	}

	public void OnBackCamera()
	{
		if (!isBackCameraOn) {
			BackCameraObject.SetActive (true);
			this.gameObject.GetComponent<RadarSystem>().enabled = false;
			isBackCameraOn = true;
		}
		else
		{
			BackCameraObject.SetActive (false);
			this.gameObject.GetComponent<RadarSystem>().enabled = true;
			isBackCameraOn = false;
		}
	}

	public void reSpawnPlayerCar()
	{
		// Revival sets half health, swaps the wreck back, and sets the car upright 3 units above
		// where it lay.
		currentHealth = startingHealth/2;
		Menu.UpdateHeealth (currentHealth / startingHealth);
		NotDestroyedObjects.SetActive (true);
		destroyedObjects.SetActive (false);
		SmokeParticle.SetActive (false);
		this.transform.rotation = Quaternion.identity;
		this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y + 3f,this.transform.position.z);
	}

	public void UpdateHealth()
	{
		// Heals 30% of current health, capped at startingHealth: 40 of 100 becomes 52, 90 becomes
		// 100.
		currentHealth = currentHealth + (currentHealth * 30 / 100);
		if (currentHealth >=startingHealth) {
			currentHealth = startingHealth;
		}
		Menu.UpdateHeealth (currentHealth / startingHealth);
	}

}
