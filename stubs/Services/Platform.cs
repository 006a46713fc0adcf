// Stand-in for the block world's platform bridge (native loading cover, ads, Flurry analytics): no cover, no ads, analytics only log.
using UnityEngine;

public static class Platform
{
    /// <summary>No native loading cover here: it counts as gone once the menu hides it.</summary>
    public static bool isFakeLoadingHidden;
    public static float fakeLoadingTimeLeft = 0f;
    /// <summary>Not an Android device.</summary>
    public static int AndroidSDK = 0;

    public static void PlatformInit() { }
    public static void GetServerTimeForDailyBonus() { }
    public static void HideAndroidFakeLoading() { }
    public static void HideFakeLoading() => isFakeLoadingHidden = true;

    // Ads: none is ever ready or shown, and none rewards.
    public static void ShowFullScreen() { }
    public static void ShowFullScreenExit() { }
    public static void CloseFullScreen() { }
    public static bool IsFullScreenReady() => false;
    public static bool IsFullScreenShowing() => false;
    public static void ShowFeatureView(int index) { }
    public static void CloseFeatureView() { }
    public static bool IsVideoReady() => false;
    public static void ShowVideoAd(string objectName, string callbackMethod, GameObject receiver) => Log("video ad not available");
    public static void ShowMoreGames() { }
    public static void OnGameFinished() { }

    // Analytics: logged only.
    public static void FlurryMoreGames() => Log("MoreGames");
    public static void FlurrySetting(int setting) => Log("Setting " + setting);
    public static void FlurryAchievement(int index, int level) => Log("Achievement " + index + " " + level);
    public static void FlurryPurchaseJump(int type) => Log("PurchaseJump " + type);
    public static void FlurryLevelUp(int level) => Log("LevelUp " + level);
    public static void FlurryResetLevel(int level) => Log("ResetLevel " + level);
    public static void FlurryResetTimes(int times) => Log("ResetTimes " + times);
    public static void FlurryPassiveLevelUp(string name, int level) => Log("PassiveLevelUp " + name + " " + level);
    public static void FlurryCombatLevelUp(string name, int level) => Log("CombatLevelUp " + name + " " + level);
    public static void FlurryPortalCreate() => Log("PortalCreate");
    public static void FlurryCraft(int itemId) => Log("Craft " + itemId);
    public static void FlurryDungeonEnter(int index) => Log("DungeonEnter " + index);
    public static void FlurryDungeonSuccess(int index) => Log("DungeonSuccess " + index);
    public static void FlurryWorldSlot(int count) => Log("WorldSlot " + count);
    public static void FlurryTutorialEnter(int worldId) => Log("TutorialEnter " + worldId);
    public static void FlurryTutorialStay(int worldId) => Log("TutorialStay " + worldId);
    public static void FlurryTutorialNext(int worldId) => Log("TutorialNext " + worldId);
    public static void FlurryTutorialQuit(int worldId) => Log("TutorialQuit " + worldId);

    static void Log(string message) => Debug.Log("[Platform] " + message);
}
