using System;
using UnityEngine;

/// <summary>
/// The game scene's UI: the panels it holds and the interfaces it opens.
/// </summary>
public class GameSceneController : MonoInstance<GameSceneController>
{
    public UIMessage uiMessage;
    public NewUIPlaying uiPlaying;
    public NewUIPackage uiPackage;
    public UIPortal uiPortal;
    public UIInAppPurchase uiInAppPurchase;
    public UIShop uiShop;
    public UIPurchaseComfirmation uiPurchaseComfirmation;
    public UIPause uiPause;
    public NewUIConverter uiConverter;
    public NewUIChest uiChest;
    public NewUITabTool newUITabItems;
    public AdDisplayManager adDisplayManager;
    public DiggingProgress diggingProgress;
    // The loading cover: its bar and percentage.
    public GameObject progress;
    public UISlider progressBar;
    public UILabel txtProgress;

    /// <summary>
    /// A crafting table was tapped: the HUD makes way for the package on its crafting tab.
    /// </summary>
    public void ShowCraftingInterface()
    {
        uiPlaying.Hide();
        uiPackage.ShowCrafting();
    }

    /// <summary>
    /// The portal window for the portal centred at key.
    /// </summary>
    public void ShowPortalInterface(Vector3i key)
    {
        uiPortal.Show(key);
    }

    /// <summary>
    /// In a boss stage the window lists the portals to go back to.
    /// </summary>
    public void ShowPortalBossInterface()
    {
        uiPortal.ShowInBossStage();
    }

    public void HidePortalInterface()
    {
        uiPortal.Hide();
    }

    /// <summary>
    /// The loading cover over the game.
    /// </summary>
    public void ShowProgress()
    {
        SetLoadedProgress(0f);
        NGUITools.SetActive(progress, true);
    }

    /// <summary>
    /// The HUD is shown from the start, under the loading cover, before the world starts.
    /// </summary>
    private void Start()
    {
        uiPlaying.Show();
    }

    /// <summary>
    /// Loading is over: the cover goes and the HUD is seen.
    /// </summary>
    public void HideProgress()
    {
        NGUITools.SetActive(progress, false);
    }

    public void SetLoadedProgress(float progress)
    {
        progressBar.value = progress;
        txtProgress.text = (int)(progress * 100f) + "%";
    }

    /// <summary>
    /// How far the camera sees: half the map size of the level, (level + 2) * 4 chunks, in
    /// blocks.
    /// </summary>
    public void SetRenderLevel(int level)
    {
        Camera.main.farClipPlane = (level + 2) * 4 * 16 / 2;
    }

    public UIRevive uiRevive;

    /// <summary>
    /// The player died: the revive panel asks to revive or respawn.
    /// </summary>
    public void ShowRevive()
    {
        uiRevive.Show();
    }

    /// <summary>
    /// The screen fades through black while a night is slept away. No black mask came with the
    /// project's UI and nothing is drawn here, so there is nothing to fade: it is dark from the next
    /// frame, when a tutorial's wheat grows.
    /// </summary>
    public void TweenBlackMask()
    {
        if (MonoInstance<World>.instance.isTutorial) MonoInstance<TutorialManager>.instance.Invoke("ChangeAfterDark", 0f);
    }

    /// <summary>
    /// Leaves the world for the title menu.
    /// </summary>
    public void BackToTitle()
    {
        Application.LoadLevel("MenuScene");
    }
}
