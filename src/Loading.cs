/*
 * Loading-screen script that loads the scene named in Constant.CurrentScene in the background and
 * drains the LoadingFiller image a little each frame while the load runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

    public Image LoadingFiller;
    public float time = 0.2f;

    
	void Start () {
        StartCoroutine(LevelCoroutine(Constant.CurrentScene));
        Resources.UnloadUnusedAssets();
    }
	
	void Update () {
    }

    IEnumerator LevelCoroutine(string levelName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        async.allowSceneActivation = true; // Scene will be loaded

        while (!async.isDone)
        {
            // With time at 0.2 the bar loses a fifth of its fill each second, so a full bar
            // empties in about five seconds.
            LoadingFiller.fillAmount = LoadingFiller.fillAmount - (Time.deltaTime * time);
            if (LoadingFiller.fillAmount < 0)
            {
                gameObject.SetActive(false);
            }
            yield return null;
        }
    }
}
