/*
 * A tutorial step that shows a message and finishes when the mount tab's selectedPage equals the
 * index given to the constructor. OnComplete closes the message and calls HidePressFinger.
 */
using UnityEngine;
using CacheData;

public class TutorialSelectMount : Tutorial
{
    private Unnamed messageEntry;
    private int index;
    private UISprite imgIcon;
    private UISprite imgBtTarget;
    

    public TutorialSelectMount(string description,int index)
    {
        this.description = description;
        this.index = index;
    }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
        }

        // The match is exact: with index 2, the step ends only once page 2 is selected, not when
        // any other page is.
        return MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.selectedPage == index;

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
