/*
 * A tutorial step that never reports completion on its own. Entering it shows its description in
 * the center of the main menu intro, stops the course list from scrolling and disables every
 * course button except the first. Completing it hides the message.
 */
using UnityEngine;

public class SelectBasicTutorial : Tutorial {
    public SelectBasicTutorial(string description) {
        this.description = description;
    }
    public override bool CheckComplete() {
        return false;
    }

    public override void Enter() {
        MonoInstance<S_MainMenuController>.instance.menuIntro.ShowMessage(description, UIMessage.MessagePosition.Center);
        MonoInstance<S_MainMenuController>.instance.menuTutorialSelect.crouseListView.enabled = false;
        // Starting at 1 leaves entry 0 as the only course button that can still be pressed.
        for (int i = 1; i < MonoInstance<S_MainMenuController>.instance.menuTutorialSelect.menuCrouseEntrys.Count; i++) {
            MonoInstance<S_MainMenuController>.instance.menuTutorialSelect.menuCrouseEntrys[i].GetComponent<UIButton>().isEnabled = false;
        }
    }

    public override void OnComplete() {
        MonoInstance<S_MainMenuController>.instance.menuIntro.HideMessage();
    }
}
