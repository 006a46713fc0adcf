/*
 * A tutorial step for feeding in the mount tab. It points the finger at the feed entry for feedID,
 * disables the feed item list, and waits for TutorialManager.IsFeedOK. OnComplete hides the
 * message, the finger and the feed dialog.
 */
using UnityEngine;
using CacheData;

public class TutorialSelectFeed : Tutorial
{
    private Unnamed messageEntry;
    public int feedID;
    private NewUIItemPackageEntry feedEntry;

    public TutorialSelectFeed(string description, int feedID)
    {
        this.description = description;
        this.feedID = feedID;
    }

    public override bool CheckComplete()
    {
        if (feedEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(feedEntry.transform.position));
        }
        return MonoInstance<TutorialManager>.instance.IsFeedOK;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
        
        feedEntry = MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.GetFeedEntry(feedID);
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.feedItemList.enabled = false;
        // Clearing IsFeedOK on entry stops a true value left over from an earlier feed from ending
        // this step at once. After this, the class only reads the flag.
        MonoInstance<TutorialManager>.instance.IsFeedOK = false;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.HidePressFinger();
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.HideDialogFeed();
    }
}
