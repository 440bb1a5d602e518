/*
 * Menu-scene car that drives itself until its first collision; three seconds later it switches the
 * menu camera's target and enables the menu animator. When Constant.Isnext is set, Start makes the
 * same switch at once and skips the drive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu3D : MonoBehaviour {

    public GameObject AnotherCar;

    private GameObject Menu;

    bool isCollison;

    // Use this for initialization
    void Start () {
        Menu = GameObject.FindGameObjectWithTag("Menu");
        if (Constant.Isnext)
        {
            GetComponent<RCC_AICarController>().enabled = false;
            GetComponent<RCC_CarControllerV3>().minEngineSoundPitch = 0.35f;
            Camera.main.GetComponent<SmoothFollowMainMenu>().switchTarget();
            AnotherCar.SetActive(false);
            Menu.GetComponentInChildren<Animator>().enabled = true;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    void OnCollisionEnter( Collision collision )
    {
        // isCollison is never reset, so only the first contact starts the camera switch.
        if (!isCollison)
        {
            isCollison = true;
            GetComponent<RCC_AICarController>().enabled = false;
            GetComponent<RCC_CarControllerV3>().minEngineSoundPitch = 0.35f;
            StartCoroutine(StartCamraRotation());
        }
    }

    IEnumerator StartCamraRotation()
    {
        yield return new WaitForSeconds(3f);
        Camera.main.GetComponent<SmoothFollowMainMenu>().switchTarget();
        Menu.GetComponentInChildren<Animator>().enabled = true;
    }
}
