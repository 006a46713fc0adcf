/*
 * Drives the main menu scene. Awake loads global settings and data tables, and asks the
 * application to quit if any loader reports failure. Start scales the NGUI root, hides the
 * sub-menus and decides whether the intro sequence runs. Update waits until the fake loading
 * screen's time runs out, then shows the world selection menu or starts the intro, and after that
 * routes the Escape key to whichever overlay or sub-menu is open. Other menus reach this
 * controller through MonoInstance<S_MainMenuController>.instance to refresh the money labels or
 * toggle music.
 */
using System;
using System.Collections;
using UnityEngine;

public class S_MainMenuController : MonoInstance<S_MainMenuController>
{
    public UIRoot menuRoot;
    public S_MenuMain menuMain;
    public MenuSelect menuSelect;

    public S_MenuCrouseSelect menuTutorialSelect;
    public S_MenuAccomplish menuAccomplish;
    public S_MenuSettings menuSettings;
    public MenuDailyReward menuDailyReward;
    public UIInAppPurchase menuInAppBuy;
    public UIPurchaseConfirmationInMain menuBuyComfirmation;
    public UIQuit menuExit;
    public MenuRate menuRate;
    public UICredit menuCredit;
    public S_MenuIntro menuIntro;
    public GameObject menuStaticLoading;
    public GameObject menuVideoBouns;
    public UILabel textGold;
    public UILabel textGem;
    public AudioSource bgAudio;


    /// <summary>
    /// Static, so it keeps its value when the scene is loaded again (WorldSelectHide reloads
    /// MenuScene). It is true only for the first Awake of the process, which skips the daily-bonus
    /// server time request and the immediate music start.
    /// </summary>
    private static bool firstOpen = true;
    /// <summary>
    /// Set in Start and compared in Update against Platform.fakeLoadingTimeLeft to decide when the
    /// loading screen ends.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Holds the PlayerPrefs "FIRSTGAME" value read in Start.
    /// </summary>
    public int FirstGamePlay;

    public UIButton btTutorial;
    public UIButton btOption;
    public GameObject PlayFinger;

    public UIButton btPlay;
    public UIPanel pnCreateNewWorld;


    private void Awake()
    {
        GlobalData.InitialSettings();
        Platform.PlatformInit();
        base.Awake();
        // On a reload of the scene the music starts here, because the first-open path starts it in
        // Update only after the fake loading ends.
        if (!S_MainMenuController.firstOpen)
        {
            Platform.GetServerTimeForDailyBonus();
            if (GlobalData.musicSwitch)
                this.bgAudio.Play();
        }

        // Each loader returns false on failure. Application.Quit does not return from Awake, so
        // the later loaders, the localization setup and the firstOpen reset still run after a
        // failure.
        if (!AchievementFileReader.SetAchievementAttribute())
        {

            Application.Quit();

        }

        if (!MoneyFileReader.SetConsumableMoney())
        {
            Application.Quit();
        }

        if (!ItemFileReader.SetItemDrawing())
        {
            Application.Quit();
        }

        if (!GlobalStringManager.Initialize())
        {
            Application.Quit();
        }
        LocalizationText.InitText();
        // Cleared only after all loading, so the next instance of this scene takes the reload
        // branch above.
        S_MainMenuController.firstOpen = false;

    }

    /// <summary>
    /// Hides menuSelect rather than menuMain; HIdeAccomplish reverses exactly this pair.
    /// </summary>
    public void EnterAccomplishment()
    {
        this.menuSelect.Hide();
        this.menuAccomplish.Show();
    }

    /// <summary>
    /// Leaves from menuMain, but HideCourseSelect and the Escape handler return to menuSelect
    /// instead.
    /// </summary>
    public void EnterCourseSelect()
    {
        this.menuMain.Hide();
        //初级教程
        this.menuTutorialSelect.Show();
    }

    public void EnterDailyReward()
    {

        this.menuMain.Hide();
        this.menuSelect.Hide();
        this.menuDailyReward.Show();
    }

    public void EnterLS()
    {
    }

    public void EnterMenuRate()
    {
    }

    public void EnterMenuSettings()
    {
        this.menuMain.Hide();

        this.menuSettings.Show();
    }

    public void HIdeAccomplish()
    {
        this.menuAccomplish.Hide();
        this.menuSelect.Show();
    }

    public void HideCourseSelect()
    {
        // While the intro runs, the course selection cannot be closed, which keeps the player
        // inside the tutorial flow.
        if (menuIntro.IsEnabled == false)
        {
            this.menuTutorialSelect.Hide();
            Debug.Log(11111111);
            this.menuSelect.Show();
        }

    }

    public void HideDailyReward()
    {
        this.menuDailyReward.Hide();
        this.menuSelect.Show();
    }

    /// <summary>
    /// Runs only when Start finds the fake loading still visible. It waits three end-of-frame
    /// points, so the menu has rendered for three frames before the Android loading overlay is
    /// removed.
    /// </summary>
    private IEnumerator HideFakeLoading()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Platform.HideAndroidFakeLoading();
        yield break;
    }

    public void HideMenuSettings()
    {
        this.menuSettings.Hide();
        Debug.Log(11111111);
        this.menuSelect.Show();
    }

    /// <summary>
    /// Redraws both labels from GlobalData. S_MenuAccomplish calls it after an achievement reward
    /// changes the balances.
    /// </summary>
    public void RefreshMoney()
    {
        this.textGold.text = GlobalData.coins.ToString();
        this.textGem.text = GlobalData.gems.ToString();
    }

    public void SelectWorld()
    {
        this.menuMain.Hide();
        this.menuSelect.Show();
    }

    /// <summary>
    /// Disabling the AudioSource component stops the music. S_MenuSettings.SwitchMusic calls
    /// bgAudio.Play separately after enabling it.
    /// </summary>
    public void SetMusicEnable(bool enable)
    {
        this.bgAudio.enabled = enable;
    }

    public void ShowVideoAd()
    {
        // The string argument matches the name of VideoBouns below, the method that grants the
        // reward.
        Platform.ShowVideoAd(base.gameObject.name, "VideoBouns", base.gameObject);
    }

    private void Start()
    {
        // Reference resolution. If the screen is taller than 16:9, the virtual height grows so
        // that 1280 virtual units still span the width.
        int nW = 1280;
        int nH = 720;
        if (menuRoot != null)
        {
            // Example: 1024x768 gives 0.75 > 0.5625, so manualHeight = round(1280 / 1024 * 768) =
            // 960. A 2560x1080 screen gives 0.42, which keeps 720. Converting to float avoids
            // integer division.
            if (Convert.ToSingle(Screen.height) /Screen.width> Convert.ToSingle(nH) /nW)
            {
                menuRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(nW) / Screen.width * Screen.height);
            }
            else
            {
                menuRoot.manualHeight = nH;
            }
        }
        GlobalData.isTutorial = false;
        SaveHelper.Init();
        WorldInfoManager.Init();
        GlobalDataFile.Init();
        // Hides every sub-menu except menuMain, so only the main panel and the loading state
        // remain.
        this.menuSelect.Hide();
        this.menuTutorialSelect.Hide();
        this.menuAccomplish.Hide();
        this.menuSettings.Hide();
        this.menuDailyReward.Hide();
        // On a scene reload the fake loading is already hidden, so world selection appears at
        // once. Otherwise Update shows it once the loading time has passed.
        if (Platform.isFakeLoadingHidden)
        {
            this.menuSelect.Show();
            Debug.Log(11111111);
            NGUITools.SetActive(this.menuStaticLoading, false);
        }
        else
        {
            base.StartCoroutine(this.HideFakeLoading());
        }

        this.startTime = Time.time;

        this.bgAudio.enabled = GlobalData.musicSwitch;
        PlayerPrefs.SetInt("FirstOpen", 0);
        this.FirstGamePlay = PlayerPrefs.GetInt("FIRSTGAME", 0);
        // Case first game open: the intro is built and enabled but not started here; Update calls
        // StartIntro after the loading ends, and FIRSTGAME is saved as 1.
        if (GlobalData.firstOpenGame == true)
        {
            this.menuIntro.Initialize();
            this.menuIntro.IsEnabled = true;
            GlobalData.firstTutorial = true;
            PlayerPrefs.SetInt("FIRSTGAME", 1);

        }
        else
        {
            // Case not the first open with FIRSTGAME still 1: Initialize builds the second intro
            // list, because firstOpenGame is false, and the intro starts immediately.
            if (GlobalData.firstOpenGame == false && PlayerPrefs.GetInt("FIRSTGAME", 0) == 1)
            {
                this.menuIntro.IsEnabled = true;
                GlobalData.firstTutorial = true;
                menuIntro.Initialize();
                menuIntro.StartIntro();
                this.FirstGamePlay = PlayerPrefs.GetInt("FIRSTGAME", 0);
            }
            else
            {
                // Case neither: the intro stays off, which unlocks Escape handling in Update.
                this.menuIntro.IsEnabled = false;
                GlobalData.firstTutorial = false;
            }
        }
    }

    public void TapMoreGames()
    {
        // Persisting "MoreGames" and hiding the tip icon keeps the prompt from returning.
        GlobalData.isOpenedMoreGames = true;
        this.menuMain.imgMoreGamesTip.enabled = false;
        PlayerPrefs.SetInt("MoreGames", 1);
        Platform.FlurryMoreGames();
        Platform.ShowMoreGames();

    }

    private void Update()
    {
        // Runs once, on the first frame after the loading time is exceeded. Until then the else-if
        // below returns, so Escape is ignored during loading.
        if ((!Platform.isFakeLoadingHidden) && (Time.time - this.startTime > Platform.fakeLoadingTimeLeft))
        {
            Platform.HideFakeLoading();
            NGUITools.SetActive(this.menuStaticLoading, false);
            Platform.ShowFullScreen();
            // When the intro starts, the early return skips the music start and the second loading
            // toggle for this frame.
            if (GlobalData.firstOpenGame && menuIntro.IsEnabled)
            {
                this.menuIntro.StartIntro();
                return;
            }
            else
            {
                Debug.Log(11111111);
                this.menuSelect.Show();
            }
            if (GlobalData.musicSwitch)
            {
                this.bgAudio.Play();
            }
            NGUITools.SetActive(this.menuStaticLoading, false);
        }
        else if (!Platform.isFakeLoadingHidden)
        {
            return;
        }

        // While the intro runs, Escape can only close a full-screen platform view.
        if (this.menuIntro.IsEnabled)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && Platform.IsFullScreenShowing())
            {

                Platform.CloseFullScreen();
            }
        }
        else
        {
            // Escape priority: in-app purchase, purchase confirmation, full-screen view, then
            // sub-menus only when menuMain is inactive. The first match handles the press and the
            // rest are skipped.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.menuInAppBuy.gameObject.active)
                {
                    this.menuInAppBuy.Hide();
                }
                else
                {
                    if (this.menuBuyComfirmation.gameObject.active)
                    {
                        this.menuBuyComfirmation.Hide();
                    }
                    else
                    {
                        if (Platform.IsFullScreenShowing())
                        {
                            Platform.CloseFullScreen();
                        }
                        else
                        {
                                if (!this.menuMain.gameObject.active)
                                {


                                    if (this.menuSelect.gameObject.active)
                                    {
                                        // In Edit mode, Escape leaves edit mode instead of closing
                                        // the selection menu.
                                        if (this.menuSelect.mode == MenuSelect.SelectMode.Edit)
                                        {
                                            this.menuSelect.ChangeMode();
                                        }
                                        else
                                        {
                                            this.menuSelect.Show();
                                            Debug.Log(11111111);
                                        }
                                    }
                                    else
                                    {
                                        if (this.menuTutorialSelect.gameObject.active)
                                        {
                                            this.menuTutorialSelect.Hide();
                                            Debug.Log(11111111);
                                            this.menuSelect.Show();
                                        }
                                        else
                                        {
                                            if (this.menuAccomplish.gameObject.active)
                                            {
                                                this.menuAccomplish.Hide();
                                                Debug.Log(11111111);
                                                this.menuSelect.Show();
                                            }
                                            else
                                            {
                                                if (this.menuSettings.gameObject.active)
                                                {
                                                    this.menuSettings.Hide();
                                                    Debug.Log(11111111);

                                                    this.menuSelect.Show();
                                                }
                                                else
                                                {
                                                    if (this.menuDailyReward.gameObject.active)
                                                    {
                                                        this.HideDailyReward();
                                                    }
                                                }
                                                
                                            }
                                        }
                                    }
                                }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grants the reward first, then shows the confirmation on the UIVideoComfirmation component of
    /// menuVideoBouns.
    /// </summary>
    public void VideoBouns()
    {
        GlobalData.GetVideoReward();
        menuVideoBouns.GetComponent<UIVideoComfirmation>().Show();
    }

    public void WorldSelectHide()
    {
        Debug.Log(11111111);
        // Reloads the whole menu scene. Because firstOpen is now false, Awake takes the reload
        // path.
        Application.LoadLevel("MenuScene");
    }
}
