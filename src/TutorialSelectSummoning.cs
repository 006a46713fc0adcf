/*
 * A tutorial step in the mount tab. Enter lifts the summon background and the selected-mount flag
 * by 21 depth units. CheckComplete keeps the finger on the flag and ends when
 * tamedEntityManager.selectedEntity equals index. OnComplete lowers both sprites by 21 and hides
 * the message and the finger.
 */
using UnityEngine;
using CacheData;

public class TutorialSelectSummoning : Tutorial
{
    private Unnamed messageEntry;
    private int index;

    public TutorialSelectSummoning(string description,int index)
    {
        this.description = description;
        this.index = index;
    }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.selectedMountFlag.transform.position));
        }

        // The finger follows selectedMountFlag, but completion reads the tamed entity manager, so
        // the step ends once that manager's selected index matches.
        return MonoInstance<World>.instance.tamedEntityManager.selectedEntity == index;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.imgSummonBack.depth += 21;
        // Enter's +21 and OnComplete's -21 must match, so both sprites return to their earlier
        // depth.
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.selectedMountFlag.depth += 21;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.imgSummonBack.depth -= 21;
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.selectedMountFlag.depth -= 21;
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
