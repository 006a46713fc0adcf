/*
 * Tutorial course picker. Entries in menuCrouseEntrys call SelectWorld with themselves; the
 * entry's list position becomes GlobalData.worldID, and the "interlude" scene loads in tutorial
 * mode. Show and Hide open and close a platform feature view together with the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class S_MenuCrouseSelect : NewUIBase
{
    [UnityEngine.Serialization.FormerlySerializedAs("uiTutorialEntrys")]
    public List<UISelectTutorialEntry> menuCrouseEntrys;
    [UnityEngine.Serialization.FormerlySerializedAs("tutorialListView")]
    public UIScrollView crouseListView;
    public void EnterTutorial(int index)
    {
        // The list index is stored as the world id unchanged. EnterTutorialToTwo does the same
        // with the fixed index 1, the second entry.
        GlobalData.worldID = index;
        GlobalData.interludeType = GlobalData.InterludeType.ToGame;
        GlobalData.isTutorial = true;
        Application.LoadLevel("interlude");
        // Still runs after LoadLevel in this frame, so the feature view closes when the scene is
        // left.
        Platform.CloseFeatureView();
    }

    public void EnterTutorialToTwo()
    {
        GlobalData.worldID = 1;
        GlobalData.interludeType = GlobalData.InterludeType.ToGame;
        GlobalData.isTutorial = true;
        Application.LoadLevel("interlude"); 
        Platform.CloseFeatureView();
    }

    public override void Hide()
    {
        base.Hide();
        Platform.CloseFeatureView();
    }

    public void SelectWorld(UISelectTutorialEntry entry)
    {
        for (int i = 0; i < this.menuCrouseEntrys.Count; i++)
        {  
            if (this.menuCrouseEntrys[i] == entry)
            {
                MonoInstance<ButtonSoundController>.instance.Play();
                this.EnterTutorial(i);
                break;
            }
        }
    }

    public override void Show()
    {
        base.Show();
        crouseListView.ResetPosition();
        Platform.ShowFeatureView(0);
    }
}
