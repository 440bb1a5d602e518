/*
 * Lock overlay for a level-select button: it hides itself when the level is available and, when
 * pressed, offers to sell the next level through MainMenuScript. refreshLevel makes the same
 * progress checks as LevelButtonController, with visibility inverted. OnLockedPressed converts
 * level to a global number for the medium and high groups. Only when that number is the very next
 * level does it pass UnlockLevel as the callback MainMenuScript runs after payment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LockedButtonController : MonoBehaviour {

    public int LevelNumber;                                 //Reference to LevelNumber

    public bool IsSmallLevel;                               //Reference To first

    public bool IsMediumLevel;                              //Reference to Second

    public bool IsHighLevel;                                //Reference To Third

    public int level = 1;

    public Action LevelUnlock;

    public MainMenuScript menu;

    void Start () {
        // LevelNumber keeps the group-local value, which lets OnLockedPressed tell whether the
        // offset has already been added.
        LevelNumber = level;
        refreshLevel();
    }
	
	void Update () {
        
    }

    public void refreshLevel()
    {
        if (IsSmallLevel)
        {
            if (Constant.currentLevel >= level)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        if (IsMediumLevel)
        {
            // Below 20, medium overlays follow NumberOfLeveUnlock; from 20 upward they compare
            // currentLevel directly.
            if (Constant.currentLevel < 20)
            {
               if(Constant.NumberOfLeveUnlock >= level)
               {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if (Constant.currentLevel >= level)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
        }
        if (IsHighLevel)
        {
            if (Constant.currentLevel < 30)
            {
                if (Constant.NumberOfLeveUnlock >= level)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
            else
            {
                if (Constant.currentLevel >= level)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
        }
    }

    public void OnLockedPressed()                                                       //LevelNumber for next level
    {
        // The LevelNumber == level test lets each offset be added at most once, because level
        // changes after it is added. Example: medium level 2 with currentLevel 11 becomes 12,
        // which equals currentLevel + 1 and so opens the dialog.
        if (IsMediumLevel && Constant.currentLevel >10 && LevelNumber == level)
        {
            level = level +10;
        }
        if (IsHighLevel && Constant.currentLevel > 20 && LevelNumber ==level)
        {
            level = level + 20;
        }

        if (Constant.currentLevel + 1 == level)
        {
            LevelUnlock= UnlockLevel;
            menu.ShowNextLevelUnlockDialog(LevelUnlock);
        }
    }

    /// <summary>
    /// Called by MainMenuScript.UnlockNextLevel after coins are spent, to hide the overlay for the
    /// level just bought.
    /// </summary>
    public void UnlockLevel()
    {
        gameObject.SetActive(false);
    }

}
