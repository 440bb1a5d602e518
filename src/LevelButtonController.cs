/*
 * Decides whether a level-select button can be pressed and turns the choice into a global level
 * number before gameplay loads. refreshLevel runs each time the button is enabled and compares
 * saved progress in Constant.currentLevel or Constant.NumberOfLeveUnlock with this button's level.
 * OnPlayPressed writes Constant.Selected_Level, adding 10 or 20 for the medium and high groups,
 * and asks MainMenuScript to load the loading screen.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelButtonController : MonoBehaviour {

    public int LevelNumber;                                 //Reference to LevelNumber

    public Text LevelText;                                  //Reference to LevelText

    public  bool IsSmallLevel;                              //Reference To first 

    public bool IsMediumLevel;                              //Reference to Second

    public bool IsHighLevel;                                //Reference To Third
    /// <summary>
    /// Position within its group; OnPlayPressed adds the group offset to get the global level
    /// number.
    /// </summary>
    public int level=1;

    public MainMenuScript menu;
    // Runs each time its level list is shown
    void OnEnable () {
        refreshLevel();

    }
	
    public void refreshLevel()
    {
        if (IsSmallLevel)                                           //Level Number (1-10)
        {
            // A small-group button becomes pressable once progress reaches its level; for example,
            // currentLevel 4 enables levels 1 to 4.
            if (Constant.currentLevel >= level)
            {
                gameObject.GetComponent<Button>().interactable = true;
            }
            else
            {
                gameObject.GetComponent<Button>().interactable = false;
            }
        }
        if (IsHighLevel)                                            //Level Number (11-20)
        {
            // Below 30, high-group buttons are gated by NumberOfLeveUnlock, which MainMenuScript
            // sets to the saved level modulo 10. From 30 upward the raw currentLevel is compared
            // instead. The level text is hidden whenever the button is disabled.
            if (Constant.currentLevel < 30)
            {
                if (Constant.NumberOfLeveUnlock >= level)
                {
                    gameObject.GetComponent<Button>().interactable = true;
                    LevelText.gameObject.SetActive(true);
                }
                else
                {
                    gameObject.GetComponent<Button>().interactable = false;
                    LevelText.gameObject.SetActive(false);
                }
            }
            else
            {
                if (Constant.currentLevel >= level)
                {
                    gameObject.GetComponent<Button>().interactable = true;
                    LevelText.gameObject.SetActive(true);
                }
                else
                {
                    gameObject.GetComponent<Button>().interactable = false;
                    LevelText.gameObject.SetActive(false);
                }
            }
        }
    }
    public void OnPlayPressed()
    {
        ConsoliGSSUtills.showAd(5);
        GameObject.FindGameObjectWithTag("Sound").GetComponent<SoundManager>().PlaySound(0);	//Btn Sound

        if (IsSmallLevel)
        {
            // Example: a medium button with level 3 selects global level 13, and a high button
            // with level 3 selects 23.
            Constant.Selected_Level = level;
        }
        if (IsMediumLevel)
        {
            Constant.Selected_Level = level + 10;
        }
        if (IsHighLevel)
        {
            Constant.Selected_Level = level + 20;
        }

        menu.loadGameplayScene();                                   //Loading Gameplay and Current level
    }
}
