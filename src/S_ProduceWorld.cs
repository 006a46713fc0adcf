/*
 * Drives the new-world setup panel: the player picks survival or creative mode, a difficulty and a
 * world name, and CreateNewWorld then creates the world and loads the "interlude" scene. Creative
 * mode is locked behind rewarded videos. Each finished video lowers a count saved under
 * "WatchAdNum", and once it runs out the flag "Kanwanguanggao" is saved as 1. Difficulty is kept
 * in GlobalData.GameDifficulty as 0 to 3; the arrow buttons step through it and show the matching
 * name from difficuiltyName. Start forces survival mode at peaceful difficulty and hooks the name
 * input so that worldName always holds the current text.
 */
using UnityEngine;

public class S_ProduceWorld : MonoBehaviour
{
	public GameObject[] levelDifficulty;
	public UIButton btSurvivalModel;
	public UIButton btCreativeModel;
	public GameObject objGameDifficulty;
	public string selectSpriteName;
	public string UnselectSpriteName;
    public UIInput inputFiled;
    public static string worldName;
	public UILabel difficuiltyText;
	public GameObject[] arrows;
	public string[] difficuiltyName;
    public GameObject PlayButton;
    public GameObject Shuomingtext;
    public GameObject Watchnumtext;
    /// <summary>
    /// Number of videos still to watch before creative mode unlocks; written to PlayerPrefs after
    /// each reward.
    /// </summary>
    [HideInInspector]public int WatchAdNum=3;
    /// <summary>
    /// Only ever set to 1 here; the saved "Kanwanguanggao" key is what SelectSurvivalModel actually
    /// reads.
    /// </summary>
    [HideInInspector]public int Kanwanguanggao;
    public GameObject LockImg;

    public void CreateNewWorld()
	{
		MonoInstance<ButtonSoundController>.instance.Play();

		// The result may be null, in which case no world is entered but the first-game flags below
		// are still cleared.
		var worldInfo = WorldInfoManager.CreateNewWorld ();
		if (worldInfo != null)
        {
			// Setting this key before EnterWorld makes the read there return 1 for a brand new
			// world.
			PlayerPrefs.SetInt("WORLD" + worldInfo.id, 1);
		}
		PlayerPrefs.SetInt("FIRSTGAME",0);
        MonoInstance<S_MainMenuController>.instance.FirstGamePlay = 0;
        if (worldInfo != null)
        {
            EnterWorld(worldInfo);
        }
	}

	private void EnterWorld(WorldInfo worldInfo)
	{
		PlayerPrefs.SetInt("FirstRate",1);
		HomeKey.handAd = true;
		GlobalData.worldID = worldInfo.id;
		// GlobalData must be filled from the world before the scene change, because the next scene
		// reads these values.
		GlobalData.GameDifficulty = worldInfo.GameDifficulty;
		GlobalData.GameModel = worldInfo.GameMode;
		// Defaults to 1 when the key was never saved.
		MenuSelect.IsFirstEnterWorld = PlayerPrefs.GetInt("WORLD" + worldInfo.id, 1);
		GlobalData.interludeType = GlobalData.InterludeType.ToGame;
		GlobalData.isTutorial = false;
		Application.LoadLevel("interlude"); 
		Platform.CloseFeatureView();
	}

	public void OnInputFinished ()
	{
		// Registered on onChange in Start, so this runs on every edit and not only when typing
		// ends; the field is static so other code can read the name.
		worldName = inputFiled.value;
	}

	public void SelectCreativeModel()
    {
                // The mode only changes once the video callback SelectCreativeModelReward runs.
                CytarenSdk.PlayVideo(SelectCreativeModelReward);
	}


    //解锁创造模式
    public void SelectCreativeModelReward()   //播放完成激励
    {
        Debug.Log(11111111111L);
        btCreativeModel.GetComponent<BoxCollider>().enabled=true;
        // The guard reads the saved count (default 3), while the decrement and the label below use
        // the in-memory field, which is then saved. For example, with the field at 3, three
        // rewards take it to 2, 1 and then 0; only the last one re-enables the play button and
        // saves the unlock flag.
        if(PlayerPrefs.GetInt("WatchAdNum",3)>0)   //创造模式计数
        {
            btSurvivalModel.isEnabled = true;
            btCreativeModel.isEnabled = true;
            LockImg.SetActive(true);
            objGameDifficulty.SetActive(false);
            // Both branches select creative mode (0) and hide the difficulty panel, since
            // difficulty applies only to survival.
            GlobalData.GameModel = 0;
            // Play stays unclickable while videos remain unwatched.
            PlayButton.GetComponent<UIButton>().enabled=false;
            Shuomingtext.SetActive(true);
            Watchnumtext.SetActive(true);
            WatchAdNum--;
            PlayerPrefs.SetInt("WatchAdNum",WatchAdNum);
            PlayerPrefs.Save();
            Watchnumtext.GetComponent<UILabel>().text =  LocalizationText.GetLocalizeTextByKey("Watch TV :") + WatchAdNum + LocalizationText.GetLocalizeTextByKey("ToUnlockThisFunction");
            if(WatchAdNum==0)
            {
                PlayButton.GetComponent<UIButton>().enabled=true;
                Shuomingtext.SetActive(false);
                Watchnumtext.SetActive(false);
                btCreativeModel.GetComponent<UISprite>().color =new Color(229/255.0f,198/255.0f,53/255.0f,237/255.0f);
                btCreativeModel.isEnabled = false;
                LockImg.SetActive(false);
                Kanwanguanggao=1;
                PlayerPrefs.SetInt("Kanwanguanggao",1);
                PlayerPrefs.Save();
            }
        }
        else
        {
            PlayButton.GetComponent<UIButton>().enabled = true;
            btCreativeModel.GetComponent<BoxCollider>().enabled = true;
            Shuomingtext.SetActive(false);
            Watchnumtext.SetActive(false);
            LockImg.SetActive(false);
            btSurvivalModel.isEnabled = true;
            btCreativeModel.isEnabled = true;
            objGameDifficulty.SetActive(false);
            GlobalData.GameModel = 0;

            btCreativeModel.GetComponent<UISprite>().color =new Color(229/255.0f,198/255.0f,53/255.0f,237/255.0f);
            btCreativeModel.isEnabled = false;
            PlayerPrefs.SetInt("Kanwanguanggao",1);
            PlayerPrefs.Save();
        }
    }

	public void SelectSurvivalModel ()
    {
        // Play is always available in survival; the lock and count label show only while creative
        // mode is still locked.
        PlayButton.SetActive(true);
        PlayButton.GetComponent<UIButton>().enabled=true;
        Shuomingtext.SetActive(false);
        if(PlayerPrefs.GetInt("Kanwanguanggao" , 0) == 1)
        {
            Watchnumtext.SetActive(false);
            LockImg.SetActive(false);
        }
        else
        {
            Watchnumtext.SetActive(true);
            LockImg.SetActive(true);
        }
        btCreativeModel.GetComponent<UISprite>().color =new Color(70/255.0f,70/255.0f,70/255.0f,209/255.0f);
        // The selected mode's button is disabled and the other enabled, so only the inactive mode
        // can be chosen.
        btSurvivalModel.isEnabled = false;
        btCreativeModel.isEnabled = true;
        objGameDifficulty.SetActive(true);
        // Switching to survival always resets the difficulty to peaceful (0).
        SetSpeace();
		GlobalData.GameModel = 1;
	}

    
	public void SetEasy ()
	{
		// Difficulty 1 highlights entry 1: every entry shows its "two" child, then entry 1 shows
		// "one". Each entry needs children named "one" and "two".
		GlobalData.GameDifficulty = 1;
		for(int i=0; i<levelDifficulty.Length; i++)
		{
			levelDifficulty[i].transform.Find("one").transform.gameObject.SetActive(false);
			levelDifficulty[i].transform.Find("two").transform.gameObject.SetActive(true);
		}
		levelDifficulty[1].transform.Find("one").transform.gameObject.SetActive(true);
		levelDifficulty[1].transform.Find("two").transform.gameObject.SetActive(false);
    }

	public void SetHard ()
	{
		// Indexes entry 3, so levelDifficulty needs at least four entries.
		GlobalData.GameDifficulty = 3;
		for(int i=0; i<levelDifficulty.Length; i++)
		{
			levelDifficulty[i].transform.Find("one").transform.gameObject.SetActive(false);
			levelDifficulty[i].transform.Find("two").transform.gameObject.SetActive(true);
		}
		levelDifficulty[3].transform.Find("one").transform.gameObject.SetActive(true);
		levelDifficulty[3].transform.Find("two").transform.gameObject.SetActive(false);
	}

	public void SetSpeace()
	{
		GlobalData.GameDifficulty = 0;
		// At the lowest level the left arrow (index 0) is hidden and the right arrow (index 1)
		// shown.
		arrows[0].SetActive(false);
		arrows[1].SetActive(true);
		// Uses the key "PEACE" directly rather than difficuiltyName[0].
		difficuiltyText.text = LocalizationText.GetLocalizeTextByKey("PEACE");
	}

	public void LeftArrow()
	{
		// Clamped at 0. For example, stepping from 2 to 1 shows both arrows and the label
		// difficuiltyName[1]; stepping from 1 to 0 hides the left arrow.
		if (GlobalData.GameDifficulty == 0) 
		{
			return;
		}
		GlobalData.GameDifficulty--;
		if (GlobalData.GameDifficulty == 0) 
		{
			arrows[0].SetActive(false);
			arrows[1].SetActive(true);
		} 
		else 
		{
			arrows[0].SetActive(true);
			arrows[1].SetActive(true);
		}

		// difficuiltyName must hold localisation keys for indices 0 to 3.
		difficuiltyText.text = LocalizationText.GetLocalizeTextByKey(difficuiltyName[GlobalData.GameDifficulty]);
	}

	public void RightArrow()
	{
		// Clamped at 3. For example, stepping from 2 to 3 hides the right arrow.
		if (GlobalData.GameDifficulty == 3) 
		{
			return;
		}

		GlobalData.GameDifficulty++;
		if (GlobalData.GameDifficulty == 3) 
		{
			arrows[0].SetActive(true);
			arrows[1].SetActive(false);
		} 
		else 
		{
			arrows[0].SetActive(true);
			arrows[1].SetActive(true);
		}

		difficuiltyText.text = LocalizationText.GetLocalizeTextByKey(difficuiltyName[GlobalData.GameDifficulty]);
	}

	public void SetUsual ()
	{
		// Difficulty 2 highlights entry 2 in the same way as SetEasy.
		GlobalData.GameDifficulty = 2;
		for(int i=0; i<levelDifficulty.Length; i++)
		{
			levelDifficulty[i].transform.Find("one").transform.gameObject.SetActive(false);
			levelDifficulty[i].transform.Find("two").transform.gameObject.SetActive(true);
		}
		levelDifficulty[2].transform.Find("one").transform.gameObject.SetActive(true);
		levelDifficulty[2].transform.Find("two").transform.gameObject.SetActive(false);
	}


	// Use this for initialization
	void Start ()
    {
        btSurvivalModel.isEnabled = true;
        btCreativeModel.isEnabled = false;
        objGameDifficulty.SetActive(false);
        GlobalData.GameModel = 1;
        // Shows the field's starting value (3 unless set in code); the saved count is not read
        // here.
        Watchnumtext.GetComponent<UILabel>().text =  LocalizationText.GetLocalizeTextByKey("Watch TV :") + WatchAdNum + LocalizationText.GetLocalizeTextByKey("ToUnlockThisFunction");
		GlobalData.GameDifficulty = 0;
		Watchnumtext.SetActive(true);
		LockImg.SetActive(true);
		// Runs after the defaults above, so its lock-flag check decides whether the count label
		// and lock image stay visible.
		SelectSurvivalModel();
		inputFiled.onChange.Add(new EventDelegate(OnInputFinished));
	}

	public void ToUiSelectPn ()
	{
		this.gameObject.SetActive(false);
		// Hides this panel and returns to the world selection menu of the main menu controller.
		MonoInstance<S_MainMenuController>.instance.menuSelect.Show();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
