using System;
using UnityEngine;

/// <summary>
/// A hotbar button; the index of the last one tapped is kept. A finger held on the selected slot
/// fills the drop gauge; let go early, nothing is dropped.
/// </summary>
public class UIPlayingItemButtonEvent : MonoBehaviour
{
    public static int currentIndex;

    void Start()
    {
        GetComponent<UIEventListener>().onPress = ButtonPress;
    }

    void ButtonPress(GameObject go, bool isPressed)
    {
        NewUIPlaying uiPlaying = MonoInstance<GameSceneController>.instance.uiPlaying;
        if (isPressed && uiPlaying.currentSelect == Array.IndexOf(uiPlaying.itemEntrys, GetComponent<NewUIItemPackageEntry>()))
        {
            HandHolder._instance.StartDropItem();
            return;
        }
        HandHolder._instance.CancelDropItem();
    }
}
