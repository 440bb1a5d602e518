/*
 * Runs a wave-based level: the shared counter Constant.EnemyTaskLevelBase holds how many enemies
 * remain in the current wave, and Update watches for it to reach zero. While waves remain, Update
 * loads the next wave's target from WaveTask and starts Showgarage. After a delay, Showgarage
 * hides the HUD and gameplay cameras and plays a garage camera sequence; HidegarageAnimation then
 * restores the view and activates the next wave's cars. When the last wave is cleared, the
 * level-complete dialog opens once. Other code must decrement Constant.EnemyTaskLevelBase as
 * enemies are dealt with.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelBaseTask : MonoBehaviour
{
    public GameObject BackCamera;                        //Reference to back Camera

    /// <summary>
    /// Counts down as waves finish; a value of 1 means the current wave is the last one.
    /// </summary>
    public int EnemyWaves;                              //How many waves

    /// <summary>
    /// WaveTask needs at least as many entries as EnemyWaves, because index advances once per
    /// finished wave.
    /// </summary>
    public int[] WaveTask;                              //How many Enemey in 1st,2nd and 3rd Wave

    GameObject MainCamera;

    GameObject canvas;

    public GameObject GarageCamera;                      //Reference to Garage Camera

    public GameObject[] CarAnimation;                    //Reference to NextGarage Animatio

    public Animation GarageCameraAnimation;              //Reference to GarageCamera Animation

    public GameObject[] carsWave2;                       //Refernce to cars Wave2

    public GameObject[] carsWave3;                       //Reference to cars Wave3

    GameObject SoundManager;

    /// <summary>
    /// Set when the final wave is cleared, so the dialog opens once rather than every frame the
    /// counter stays at zero.
    /// </summary>
    bool isLevelComplete;                               //Refernce level complete

    bool isWave;                                        //Reference Wave complete

    int index;                                          //Index of the current wave

    /// <summary>
    /// Records whether the back camera was on, so HidegarageAnimation switches it back on only in
    /// that case.
    /// </summary>
    bool IsBackcamera;                                  //if backcamera is On.

    void Start()
    {
        // Seeds the counter with the first wave's target, since index starts at 0.
        Constant.EnemyTaskLevelBase = WaveTask[index];
        MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        canvas = GameObject.FindGameObjectWithTag("Menu");
        SoundManager = GameObject.FindGameObjectWithTag("Sound");
    }


    void Update()
    {
        // The counter is reloaded in the same frame the coroutine starts, so this branch fires
        // once per cleared wave. Example: with EnemyWaves 3 and WaveTask {4,6,8}, clearing wave
        // one leaves EnemyWaves 2, index 1 and counter 6.
        if (Constant.EnemyTaskLevelBase <= 0 && !isLevelComplete)
        {
            if (EnemyWaves > 1)
            {
                EnemyWaves--;
                index++;
                Constant.EnemyTaskLevelBase = WaveTask[index];
                StartCoroutine(Showgarage());
            }
            else
            {
                GameObject.FindGameObjectWithTag("Menu").GetComponent<GamePlayHud>().ShowLevelCompleteDialog();
                isLevelComplete = true;
            }
        }
    }

    IEnumerator Showgarage()                                       //Showing garage After and Before Level compelte for next wave.
    {
        yield return new WaitForSeconds(4f);
        canvas.SetActive(false);
        if (BackCamera.activeSelf)
        {
            BackCamera.SetActive(false);
            IsBackcamera = true;
        }
        MainCamera.SetActive(false);
        GarageCamera.SetActive(true);
        // Update has already advanced index, so index - 1 selects the animation for the wave just
        // finished.
        CarAnimation[index - 1].SetActive(true);
        GarageCameraAnimation.Play();
        SoundManager.GetComponent<SoundManager>().PlaySound(43);
        StartCoroutine(HidegarageAnimation());
    }

    IEnumerator HidegarageAnimation()
    {
        yield return new WaitForSeconds(10f);
        canvas.SetActive(true);
        if (IsBackcamera)
        {
            BackCamera.SetActive(true);
            IsBackcamera = false;
        }
        MainCamera.SetActive(true);
        GarageCamera.SetActive(false);
        CarAnimation[index - 1].SetActive(false);
        GarageCameraAnimation.Stop();

        // For levels up to 5 the next wave's cars are always carsWave2. For later levels
        // EnemyWaves tells which wave comes next: 2 remaining means wave two, 1 means wave three.
        if (Constant.Selected_Level <= 5)
        {                                            //if 1-5 (waves 2 only)
            for (int i = 0; i < carsWave2.Length; i++)
            {
                carsWave2[i].SetActive(true);
            }
        }
        else if (Constant.Selected_Level > 5)
        {
            if (EnemyWaves == 2)
            {
                for (int i = 0; i < carsWave2.Length; i++)
                {
                    carsWave2[i].SetActive(true);
                }
            }
            else if (EnemyWaves == 1)
            {                                //if 6-10 or so on (waves 3-1)
                for (int i = 0; i < carsWave3.Length; i++)
                {
                    carsWave3[i].SetActive(true);
                }
            }
        }
    }
}
