/*
 * A tutorial step that shows a message and points the finger at the first converter queue entry.
 * It waits until the item package holds at least the given amount of itemID. OnComplete closes the
 * message and hides the finger.
 */
using UnityEngine;
using CacheData;

public class TutorialSelectConverterProduct : Tutorial
{
    private int itemCount;
    private int itemID;
    private Unnamed messageEntry;

    public TutorialSelectConverterProduct(string description, int itemID, int amount)
    {
        this.description = description;
        this.itemID = itemID;
        this.itemCount = amount;
    }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            // Indexing uiQueueEntrys[0] needs at least one queue entry to exist.
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiConverter.uiQueueEntrys[0].transform.position));
        }
        // With amount 3, a count of 2 keeps the step open, and a count of 3 or more ends it.
        return MonoInstance<World>.instance.itemPackage.GetItemCount(itemID) >= itemCount;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
