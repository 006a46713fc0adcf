/*
 * A tutorial step for picking an item from the short package. Enter turns on the HUD button mask,
 * shows the short package, hides imgPackage and lifts the entry for itemID. The step ends when the
 * hand holder's current item id equals itemID. OnComplete hides the hand object, removes the mask,
 * resets the depth, hides the finger and shows the joystick.
 */
using UnityEngine;

public class TutorialSelectItem : Tutorial
{
    private Unnamed messageEntry;
    public int itemID;
    private NewUIItemPackageEntry itemEntry;

    public TutorialSelectItem(string description, int itemID)
    {
        this.description = description;
        this.itemID = itemID;
    }

    public override bool CheckComplete()
    {
        if (itemEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(itemEntry.transform.position));
        }
        // Checks what is held, not which entry was tapped, so holding itemID by any route ends the
        // step.
        return MonoInstance<World>.instance.handHolder.currentHoldItemId == itemID;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.ShowShortPackage();
        MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.gameObject.active = false;

        itemEntry = MonoInstance<GameSceneController>.instance.uiPlaying.GetItemEntry(itemID);
        if (itemEntry != null)
        {
            itemEntry.SetDepthUp();
        }
    }

    public override void OnComplete()
    {
        HandHolder._instance.ojHand.SetActive(false);
        messageEntry.ShowOver();
        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
        if (itemEntry != null)
        {
            itemEntry.ResetDepth();
        }
        MonoInstance<TutorialManager>.instance.HidePressFinger();
        MonoInstance<GameSceneController>.instance.uiPlaying.joyStick.Show();
    }
}
