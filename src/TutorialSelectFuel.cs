/*
 * A tutorial step for fuel in the converter. It points the finger at the fuel entry for fuelID,
 * clears TutorialManager.IsFuelOK, sets EnableUpdate, and finishes once IsFuelOK is true.
 * OnComplete closes the message, the finger and the fuel dialog.
 */
using UnityEngine;
using CacheData;

public class TutorialSelectFuel : Tutorial
{
    private Unnamed messageEntry;
    public int fuelID;
    private NewUIItemPackageEntry fuelEntry;

    public TutorialSelectFuel(string description, int fuelID)
    {
        this.description = description;
        this.fuelID = fuelID;
    }

    public override bool CheckComplete()
    {
        if (fuelEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(fuelEntry.transform.position));
        }
        return MonoInstance<TutorialManager>.instance.IsFuelOK;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        fuelEntry = MonoInstance<GameSceneController>.instance.uiConverter.GetFuelEntry(fuelID);
        // Reset before waiting, so a flag set true earlier cannot complete this step immediately.
        // Nothing in this class sets the flag back to true.
        MonoInstance<TutorialManager>.instance.IsFuelOK = false;
        MonoInstance<TutorialManager>.instance.EnableUpdate = true;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.HidePressFinger();
        MonoInstance<GameSceneController>.instance.uiConverter.HideDialogFuel();
    }
}
