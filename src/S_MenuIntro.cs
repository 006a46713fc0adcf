/*
 * Runs a short ordered list of Tutorial steps on the menu. Initialize builds the list: one step on
 * the first game open, two otherwise. StartIntro resets currentIndex to -1. While IsEnabled is
 * true, Update enters the first step, then polls the current step's CheckComplete each frame,
 * calling OnComplete and entering the next step. When the index passes the end, or no list was
 * built, IsEnabled switches itself off; S_MainMenuController reads that flag to unlock Escape
 * handling and course-select closing.
 */
using System.Collections.Generic;
using UnityEngine;

public class S_MenuIntro : MonoBehaviour
{
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("messagePosition")]
    public Vector3[] infomationPosition;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("rightArrow")]
    public UISprite rightDrit;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("messageEntry")]
    public S_UIMessage infomationEntry;
    private bool isEnabled;
    private List<Tutorial> introList;
    private int currentIndex;


    public void HideMessage()
    {
        this.infomationEntry.ShowOver();
    }

    public void Initialize()
    {
        this.introList = new List<Tutorial>();
        if (GlobalData.firstOpenGame)
        {
            this.introList.Add(new OpenTutorial(GlobalStringManager.dict["intro_open_tutorial"]));
        }
        else
        {
            this.introList.Add(new OpenPlay(GlobalStringManager.dict["intro_open_play"]));
            this.introList.Add(new OpenNewWorld(GlobalStringManager.dict["intro_open_new_world"]));
        }
    }

    public void ShowMessage(string message, UIMessage.MessagePosition position)
    {
        this.infomationEntry.Show(message, this.infomationPosition[(int)position]);
    }

    public void StartIntro()
    {
        // Only after this call does Update enter step 0. Without it, Update starts polling the
        // step at the old index without calling Enter.
        this.currentIndex = -1;
    }

    private void Update()
    {
        if (this.IsEnabled)
        {
            if ((this.introList != null) && (this.currentIndex < this.introList.Count))
            {
                // Trace for two steps: -1 becomes 0 and Enter(0) runs. Step 0 completes,
                // OnComplete(0) runs, the index becomes 1 and Enter(1) runs. Step 1 completes and
                // the index becomes 2. On the next frame 2 < 2 fails and the intro disables.
                if (this.currentIndex <= -1)
                {
                    this.currentIndex++;
                    if (this.currentIndex < this.introList.Count)
                    {
                        this.introList[this.currentIndex].Enter();
                    }
                }
                else if (this.introList[this.currentIndex].CheckComplete())
                {
                    this.introList[this.currentIndex].OnComplete();
                    this.currentIndex++;
                    if (this.currentIndex < this.introList.Count)
                    {
                        this.introList[this.currentIndex].Enter();
                    }
                }
            }
            else
            {
                // Also reached when introList is null, so enabling the intro without Initialize
                // just turns it off again.
                this.IsEnabled = false;
            }
        }
    }

    public bool IsEnabled
    {
        get
        {
            return this.isEnabled;
        }
        set
        {
            this.isEnabled = value;
        }
    }
}
