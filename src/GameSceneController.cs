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

    public void ShowCraftingInterface() { throw new NotImplementedException(); }

    public void ShowPortalInterface(Vector3i key) { throw new NotImplementedException(); }

    public void ShowPortalBossInterface() { throw new NotImplementedException(); }

    public void HidePortalInterface() { throw new NotImplementedException(); }

    public void ShowProgress() { throw new NotImplementedException(); }

    public void HideProgress() { throw new NotImplementedException(); }

    public void SetLoadedProgress(float progress) { throw new NotImplementedException(); }

    public void SetRenderLevel(int level) { throw new NotImplementedException(); }

    public void ShowRevive() { throw new NotImplementedException(); }

    public void TweenBlackMask() { throw new NotImplementedException(); }

    public void BackToTitle() { throw new NotImplementedException(); }
}
