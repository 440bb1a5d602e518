/*
 * Main menu controller: it restores saved progress, XP and coins from PlayerPrefs into the shared
 * Constant fields, shows the menu panels and settings, and handles level and in-app purchases.
 * Panels are navigated through BackStack.stack: each opened panel is pushed, and OnBackPressed
 * pops the top one and shows the one beneath. Level buttons call loadGameplayScene. Locked buttons
 * call ShowNextLevelUnlockDialog with a callback, which UnlockNextLevel runs once the coin price
 * is paid. As the purchase listener, it receives PurchaseSuccessful, which applies the bought item
 * and reloads the home screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class MainMenuScript : MonoBehaviour,IGSSInAppPurchases
{
    public GameObject InAppsScreen;      //Reference to InApp Screen

    //ForLevelUnlock
    public GameObject UnlockDialog;         //Reference to Unlock Dialog
    public Text UnlockLevelValue;           //Reference to Unlock Level Value text

    /// <summary>
    /// unlockAllEpisode is hidden once progress reaches 13 or the unlock-all purchase succeeds.
    /// </summary>
    public Transform unlockAllEpisode, unlockAllLevelEpisode01, unlockAllLevelEpisode02, unlockAllLevelEpisode03;

    //For Xp system///
    public Image Episode1, Episode2, Episode3, XpFiller;
    public Text PlayerLevel, XpShowText, Levelvalue, PlayerCoins;
    private int Playerlevel;
    private float currentXp, MaxXp;

    GameObject SoundManager;

    public GameObject Episode, play, LevelupDialog, rateUs, EpisodeLevel1, EpisodeLevel2, EpisodeLevel3, backButton, MenuMusic, //Reference To MenuMusic
    //Reference for Setting
    SettingUp, SettingDown, RemoveAds, SettingBG, SoundON, SoundOff, MusicON, MusicOFF, Setting, consentDialogue;
    /// <summary>
    /// Holds the callback from the locked button whose level is on offer, so UnlockNextLevel can
    /// hide that button's overlay after payment.
    /// </summary>
    Action LevelUnlock;

    void Start () {
        SoundManager = GameObject.FindGameObjectWithTag("Sound");                                               //Sound Manager
        ConsoliGSSUtills.logScreen("Main Menu");

        // A true music status means music is off, because OnMusicPressed sets it to true when it
        // stops the music.
        if (!Constant.GetMusicStatus())
        {
            MenuMusic.GetComponent<AudioSource>().Play();           
        }
        else
        {
            MenuMusic.GetComponent<AudioSource>().Stop();
        }
        	

        // The banner is requested one second after Start, through Invoke by method name.
        Invoke("showAds", 1f);
        // When Constant.Isnext is set, the menu opens straight on the episode panel; play is
        // pushed first so Back can return to it.
        if (Constant.Isnext)
        {
            BackStack.stack.Push(play);
            Play();
        }
        else
        {
            showAdsOnSomeEvent();
            BackStack.stack.Push(play);
        }
        // Saved progress is copied only when above 1; otherwise Constant.currentLevel keeps its
        // current value. NumberOfLeveUnlock is the level within its group of ten, so a saved level
        // of 14 gives 4.
        if (PlayerPrefs.GetInt(Constant.level) > 1)
        {
            Constant.currentLevel = PlayerPrefs.GetInt(Constant.level);
            Constant.NumberOfLeveUnlock = PlayerPrefs.GetInt(Constant.level)%10;
        }

        if (Constant.currentLevel >= 13)
        {
            unlockAllEpisode.gameObject.SetActive(false);
        }

        if(PlayerPrefs.GetInt("RemoveAds",0) == 1)
        {
            RemoveAds.GetComponent<Button>().interactable = false;
        }

        // XP, its threshold and the player level are loaded before UpdatHud so the panel shows the
        // saved values.
        Constant.CurrentXP = PlayerPrefs.GetFloat(Constant.XP);                 //Player panel from the save
        Constant.MaxXp = PlayerPrefs.GetFloat(Constant.MaxXP);
        Constant.Playerlevel = PlayerPrefs.GetInt(Constant.PlayerLevel);
        UpdatHud();
        UpdateCoins();
    }

    void UpdateCoins()
    {
        PlayerCoins.text = PlayerPrefs.GetInt(Constant.PlayerCoins).ToString();
    }

    void showAds() {
        ConsoliGSSUtills.showBanner();
    }

    void OnApplicationQuit() {
    }

    //XpSystem Functions

    void LevelUp() {
        // Resets XP to zero and raises the next threshold by 150, so 300 becomes 450. Levelvalue
        // shows Constant.Playerlevel unchanged; this method does not increase it.
        Constant.CurrentXP = 0;
        Constant.MaxXp = Constant.MaxXp + 150;
        Levelvalue.text = Constant.Playerlevel.ToString(); 
        UpdatHud();
    }

    void UpdatHud() {
        PlayerLevel.text = Constant.Playerlevel.ToString();
        XpShowText.text = Constant.CurrentXP.ToString() + " / " + Constant.MaxXp.ToString();
        FillerXP(XpFiller, Constant.CurrentXP, Constant.MaxXp);
    }

    void FillerXP(Image Filler, float currentvalue, float Maxvalue) {
        // The bar shows the ratio of current to maximum; for example, 75 of 300 fills a quarter of
        // it.
        Filler.fillAmount = currentvalue / Maxvalue;
    }

    // Update is called once per frame
    void Update () {
        // Escape, which is also the Android back key, shows the exit ad rather than walking the
        // BackStack.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ConsoliGSSUtills.showExitAd();
        }
    }

    public void Play()                                  //Play Button
    {
        ConsoliGSSUtills.logScreen("Play BTN");
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        // Episode is pushed so OnBackPressed can hide it and show play again.
        BackStack.stack.Push(Episode);
        Episode.SetActive(true);
        play.SetActive(false);
    }

    public void CloseLevelUpDialog()                              //Level Up Dialog
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        LevelupDialog.SetActive(false);
    }

 //Episode option

    public void OnEpisode1Click()                           //For GreenCity
    {

        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound

        BackStack.stack.Push(EpisodeLevel1);
        Episode.SetActive(false);
        EpisodeLevel1.SetActive(true);
    }

    public void OnEpisode2Click()                           //WorkBurn City
    {
        BackStack.stack.Push(EpisodeLevel2);
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        Episode.SetActive(false);
        EpisodeLevel2.SetActive(true);

    }

    public void OnEpisode3Click()                           //Spiral City
    {
        BackStack.stack.Push(EpisodeLevel3);
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        Episode.SetActive(false);
        EpisodeLevel3.SetActive(true);
    }

    //Loading Gameoplay Scene(Loading Function)
    public void loadGameplayScene()             
    {
        // Cleared before leaving the scene so that no panel from this menu stays on the shared
        // stack. CurrentScene tells the Loading script which scene to load once the loading screen
        // opens.
        BackStack.stack.Clear();
        Constant.Isnext = false;
        Constant.LevelBaseCoins = 0;
        Constant.CurrentScene = Constant.GameplayScreen;
        Application.LoadLevel(Constant.LoadingScreen);
    }

    public void OnBackPressed()                             //Back Button
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        // Isnext is cleared here, so this branch's ad is shown only on the first Back after
        // arriving with it set.
        if (Constant.Isnext)
        {
            Constant.Isnext = false;
            ConsoliGSSUtills.showAd(1);
        }

        // Pop followed by Peek needs at least two entries on the stack. When only the play panel
        // pushed in Start remains, the back button is hidden.
        GameObject temp = BackStack.stack.Pop();
        if (BackStack.stack.Count == 1)
        {
            backButton.SetActive(false);
            ConsoliGSSUtills.showAd(1);
        }
        temp.SetActive(false);
        BackStack.stack.Peek().SetActive(true);
    }


    public void OnSoundPressed()                        //Sound On/OFF Button
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        // Sound status uses the same inverted flag as music: true means sound is off.
        if (!Constant.GetSoundStatus())
        {
            ConsoliGSSUtills.logScreen("Setting:Sounds:OFF");
            SoundOff.SetActive(true);
            SoundON.SetActive(false);
            Constant.SetSoundStatus(true);
            SoundManager.GetComponent<SoundManager>().PlaySound(11);	//Btn Sound
            SoundManager.GetComponent<SoundManager>().PlaySound(37);
        }
        else
        {
            ConsoliGSSUtills.logScreen("Setting:Sounds:ON");
            SoundOff.SetActive(false);
            SoundON.SetActive(true);
            Constant.SetSoundStatus(false);
        }
    }

    public void OnMusicPressed()                        //Music On/OFF Button
    {
        // The saved flag, the on/off icons and MenuMusic playback change together, so they stay in
        // step.
        if (!Constant.GetMusicStatus())
        {
            ConsoliGSSUtills.logScreen("Setting:Music:OFF");
            MusicOFF.SetActive(true);
            MusicON.SetActive(false);
            Constant.SetMusicStatus(true);
            MenuMusic.GetComponent<AudioSource>().Stop();
        }
        else
        {
            ConsoliGSSUtills.logScreen("Setting:Music:ON");
            MusicOFF.SetActive(false);
            MusicON.SetActive(true);
            Constant.SetMusicStatus(false);
            MenuMusic.GetComponent<AudioSource>().Play();
        }
    }

    public void RateUs()                                //Internal Rate Menu
    {
        ConsoliGSSUtills.logScreen("Rate US MENU:YES");
        rateUs.SetActive(false);
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        play.SetActive(true);
        // Opens the app's store listing, built from Constant.Package_Name.
        Application.OpenURL("market://details?id=" + Constant.Package_Name);
    }

    public void PrivacyPolicy()                         //For PrivacyPolicy
    {
        ConsoliGSSUtills.logScreen("Privacy Policy:YES");
        Application.OpenURL("http://studio.example/privacy/");
    }

    public void RateUsLater()                           //When Late Button pressed
    {
        Debug.Log("InApp: PurchaseSuccessful was called");
        ConsoliGSSUtills.logScreen("Rate US MENU:NO");
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        play.SetActive(true);
        rateUs.SetActive(false);
    }

    public void OnRateUSButtonPressed()                 //Rate Us button Open rateUs prompt
    {
        rateUs.SetActive(true);
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
    }

    public void OnSettingUpPressed()                    //When Setting button Pressed
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        SettingBG.SetActive(true);
        SettingUp.SetActive(false);
        SettingDown.SetActive(true);
    }
    public void OnSettingDownPressed()                  //when Setting down pressed
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        SettingBG.SetActive(false);
        SettingUp.SetActive(true);
        SettingDown.SetActive(false);
    }

    public void OnRemoveAdsPressed()                    //On Remove Ads Button
    {
        ConsoliGSSUtills.logScreen("Remove Ads Selected");
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
    }
    public void OnSettingPresssed()                     //Open Setting Menu            
    {
        ConsoliGSSUtills.logScreen("Setting:Sounds/Music");
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        Setting.SetActive(true);
        // The icons are set from the saved flags each time settings open, because the toggles
        // change them only when pressed.
        if (!Constant.GetSoundStatus())
        {
            SoundOff.SetActive(false);
            SoundON.SetActive(true);
        }
        else
        {
            SoundOff.SetActive(true);
            SoundON.SetActive(false);
        }

        if (!Constant.GetMusicStatus())
        {
            MusicOFF.SetActive(false);
            MusicON.SetActive(true);

        }
        else
        {
            MusicOFF.SetActive(true);
            MusicON.SetActive(false);

        }

        // Also opens the settings drop-down, so the background and up/down buttons match.
        OnSettingUpPressed();
    }

    public void RateUsPressed()                         //Open Rate Us in Setting one
    {
        ConsoliGSSUtills.logScreen("Rate US Button");
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        rateUs.SetActive(true);
        play.SetActive(false);
        OnSettingUpPressed();
    }

    public void MoregamesPressed()                       //Opening Moregames URL in Store
    {
        ConsoliGSSUtills.logScreen("More Games");
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        Application.OpenURL(Constant.More_App_URL);
    }

    public void Privacy()                               //Opening Privacy consent dialog from Setting
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);
        consentDialogue.SetActive(true);
    }

    public void OnSettingBackPressed()                  //Closing Setting and going back to prevoius menu
    {
        ConsoliGSSUtills.logScreen("Setting Close");
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        Setting.SetActive(false);
    }

    void showAdsOnSomeEvent() {
        // Acts only when the saved flag read here is 1, then resets it to 0, so the ad shows once
        // each time the flag is set. Both branches call showAd(1), and MM_Ad_Call alternates
        // between 0 and 1 on each call.
        if (PlayerPrefs.GetInt("ChartBoastPart") == 1)
        {
            if (PlayerPrefs.GetInt("MM_Ad_Call") == 0)
            {
                ConsoliGSSUtills.showAd(1);
                Debug.Log("MM AD HZ");
                PlayerPrefs.SetInt("MM_Ad_Call", 1);
            }
            else
            {
                ConsoliGSSUtills.showAd(1);
                Debug.Log("MM AD Unity");
                PlayerPrefs.SetInt("MM_Ad_Call", 0);
            }

            PlayerPrefs.SetInt("ChartBoastPart", 0);

        }

    }

    public void ShowNextLevelUnlockDialog(Action UnlockLevel)          //Func for Show Dialog "New Level unlock by Paying"
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);
        UnlockDialog.SetActive(true);
        // The dialog shows Constant.NextLevelUnlockValue as the price. OnBackPressed then pops the
        // current panel off BackStack.stack and shows the one beneath.
        UnlockLevelValue.text = Constant.NextLevelUnlockValue.ToString();
        OnBackPressed();
        LevelUnlock = UnlockLevel;
    }

    public void OnInAppBackPressed()                                  //Off Func Open InApps Purchase Screen
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        InAppsScreen.SetActive(false);
    }

    public void OnInAppPressed()                                     //On Interapp Onpress
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);	//Btn Sound
        InAppsScreen.SetActive(true);
    }

    public void UnlockNextLevel()                                   //Func For Unlock next LEvel
    {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);
        UnlockDialog.SetActive(false);
        // Buys only when the saved coins cover the price: the saved level and currentLevel rise by
        // one, the price is deducted, and the locked button's callback hides its overlay. Example:
        // 500 coins and a price of 200 leave 300. Otherwise the in-app screen opens.
        // ShowNextLevelUnlockDialog must run first so that LevelUnlock is set.
        if (Constant.NextLevelUnlockValue <= PlayerPrefs.GetInt(Constant.PlayerCoins))
        {
            PlayerPrefs.SetInt(Constant.level, Constant.currentLevel + 1);
            Constant.currentLevel++;
            PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins) - Constant.NextLevelUnlockValue);
            LevelUnlock();
            Constant.IsNeXtLevelUnlock = true;
            UpdateCoins();
        }
        else
        {
            InAppsScreen.SetActive(true);
        }
    }

   
    //InApp Section

    public void buyItem(string inappID) {
        SoundManager.GetComponent<SoundManager>().PlaySound(0);
        ConsoliGSSUtills.logScreen("InApp:Selected:"+inappID);
        // The product ID is the package name, a dot and inappID; PurchaseSuccessful compares
        // against IDs built the same way.
        GSSInAppPurchases.PurchaseItem(Constant.Package_Name + "." + inappID, this);
    }

    public void PurchaseFailed(string sku) {

    }

    public void PurchaseSuccessful(string sku) {
        
            Debug.Log("InApp: PurchaseSuccessful was called");

            // The remove-ads product disables its button and reloads the home scene. The
            // unlock-all product saves level 13 as progress, which on the next Start sets
            // currentLevel to 13 and hides unlockAllEpisode. Any other SKU does nothing.
            if (sku.Equals(Constant.Package_Name + "." + Constant.InApp_Package11))
            {
                ConsoliGSSUtills.removeAds();                               //Remove ADS
                ConsoliGSSUtills.logScreen("InApp: Ads Removed successfully:");
                Debug.Log("InApp: Ads Removed successfully");
                RemoveAds.GetComponent<Button>().interactable = false;
                Application.LoadLevel(Constant.HomeScreen);
            }
            else if (sku.Equals(Constant.Package_Name + "." + Constant.InApp_Package07))
            {
                unlockAllEpisode.gameObject.SetActive(false);
                PlayerPrefs.SetInt(Constant.level, 13);                         //Unlock All levels
                PlayerPrefs.Save();
                // Cleared before reloading the home screen, because Start pushes fresh entries.
                BackStack.stack.Clear();
                ConsoliGSSUtills.logScreen("InApp:Unlock All Levels successfully");
                Debug.Log("InApp: Unlock All Levels successfully");
                Application.LoadLevel(Constant.HomeScreen);
            }

    }

    void SaveCoins(int coins) {

        // Adds to the saved balance and saves at once; for example, 100 coins plus 50 stores 150.
        PlayerPrefs.SetInt(Constant.PlayerCoins, PlayerPrefs.GetInt(Constant.PlayerCoins) + coins);
        PlayerPrefs.Save();
    }

    public void PurchaseCanceled(string sku)
    {
    }
}
