/*
 * The main menu panel. Awake picks a default map size level from screen size and memory, and a
 * saved "MapSize" preference overrides it. Show updates the achievement prompt and may open the
 * rating menu through the controller. CheckDailyBonus and CheckLimitSales decide whether the daily
 * bonus or the limited sale should appear. showedLimitSales limits the sale to one entry per
 * instance.
 */
using UnityEngine;

public class S_MenuMain : NewUIBase
{
    [UnityEngine.Serialization.FormerlySerializedAs("imgAchievementPrompt")]
    public UISprite imgAccomplishmentPrompt;
    [UnityEngine.Serialization.FormerlySerializedAs("imgDailyBonusPrompt")]
    public UISprite imgDailyRewardTip;
    [UnityEngine.Serialization.FormerlySerializedAs("imgMoreGamesPrompt")]
    public UISprite imgMoreGamesTip;
    [UnityEngine.Serialization.FormerlySerializedAs("imgLimitSales")]
    public UISprite LimitImager;
    [UnityEngine.Serialization.FormerlySerializedAs("imgTutotial")]
    public UISprite CourseImager;
    [UnityEngine.Serialization.FormerlySerializedAs("Btplay")]
    public UIButton btPlay;
    [UnityEngine.Serialization.FormerlySerializedAs("btOption")]
    public UIButton btOption;
    public UISprite finger;
    public GameObject maskCollider;

    [HideInInspector]
    public bool showedDailyBonus;
    [HideInInspector]
    public bool showedLimitSales;
    public GameObject groupedTutorial;

    private void Awake()
    {
        int defaultMapSize;

        // systemMemorySize is in megabytes. Example: a 1280x720 device with 2048 MB passes both
        // checks and gets level 2. A 960x540 device with the same memory fails the width 1024 test
        // and gets 1.
        if ((Screen.width < 800) || (Screen.height < 480) || (SystemInfo.systemMemorySize < 0x200))
        {
            defaultMapSize = 0;
        }
        else if ((Screen.width < 0x400) || (Screen.height < 600) || (SystemInfo.systemMemorySize < 0x500))
        {
            defaultMapSize = 1;
        }
        else
        {
            defaultMapSize = 2;
        }
        // The computed value is only a fallback, used when no preference has been saved.
        GlobalData.mapSizeLevel = PlayerPrefs.GetInt("MapSize", defaultMapSize);
        this.showedDailyBonus = false;
        this.showedLimitSales = false;
    }
    public void Update()
    {

    }
    private void CheckAchievement()
    {
        if (GlobalData.achievementManager != null)
        {
            this.imgAccomplishmentPrompt.enabled = GlobalData.achievementManager.HasUnchecked();
        }
    }

    private bool CheckDailyBonus()
    {
        // No bonus on the first game open, after it was already shown, or while FIRSTGAME is
        // nonzero.
        if (GlobalData.firstOpenGame || this.showedDailyBonus || PlayerPrefs.GetInt("FIRSTGAME", 0) != 0)
        {
            return false;
        }
        if (!GlobalData.dailyBonusController.NeedShowDailyBonus())
        {
            return false;
        }
        // May open the rating menu as a side effect, and still returns true.
        if (!GlobalData.isRateShown && PlayerPrefs.GetInt("FirstRate", 0) == 0)
        {
            MonoInstance<S_MainMenuController>.instance.EnterMenuRate();
        }
        return true;
    }

    private void CheckLimitSales()
    {
        if (GlobalData.firstOpenGame)
        {
            // On the first game open the limited-sale icon and all its children are deactivated.
            this.LimitImager.gameObject.SetActiveRecursively(false);
        }
        else
        {
            bool flag = GlobalData.limitSalesController.NeedShowLimitSales();
            if ((!this.showedLimitSales) && flag)
            {
                MonoInstance<S_MainMenuController>.instance.EnterLS();
                this.showedLimitSales = true;
                // Stores today's date as a yyyy-MM-dd string along with the sale being shown.
                PlayerPrefs.SetString("LimitSalesDay", System.DateTime.Today.ToString("yyyy-MM-dd"));
            }
            else if (!flag)
            {
                this.LimitImager.gameObject.SetActiveRecursively(false);
            }
        }
    }

    public override void Show()
    {
        base.Show();
        if (!MonoInstance<S_MainMenuController>.instance.menuIntro.IsEnabled)
        {
            // The mask collider is turned off only when no intro is running. During the intro it
            // keeps its current state.
            this.maskCollider.gameObject.active = false;
        }
        this.CheckAchievement();
        // The three checks reduce to FirstRate == 1 with the rating not yet shown this session.
        if (((PlayerPrefs.GetInt("FirstRate", 0) != 0) && !GlobalData.isRateShown) && (PlayerPrefs.GetInt("FirstRate", 0) == 1))
        {
            MonoInstance<S_MainMenuController>.instance.EnterMenuRate();
        }
    }
}
