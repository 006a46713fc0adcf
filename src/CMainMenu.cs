/*
 * Runs the main menu as a static singleton that survives scene loads. It reads volume, graphics
 * level and edge-detection settings from PlayerPrefs and applies them as audio volume, screen
 * resolution and quality settings. It also manages three save slots, each a pair of files
 * "<slot>-quick_Player.zip" and "<slot>-quick_World.zip" in persistentDataPath. HistoryNum picks
 * the slot, and upbutton records whether the slot panel was opened for a new game or for loading,
 * which ChooseHistory uses to route the choice. Starting or loading a game first shows the loading
 * scene, then a coroutine on this persistent object loads the target scene after a delay, with
 * isLoadSaveNeeded and isAutoSaveNeeded left set on the instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using Game.GlobalComponent;
using FMODUnity;

public class CMainMenu : MonoBehaviour
{
    public int huanying = 0;
    /// <summary>
    /// The menu object that last ran LoadInstance; Awake replaces an older one with the newest.
    /// </summary>
    public static CMainMenu Instance;
    public Purchaser purchaser;
    public string gameSceneNew;
    public string gameSceneLoad;
    public string gameSceneLoading;
    public bool isLoadSaveNeeded;
    public bool isAutoSaveNeeded;
    public Slider sliderVolume;
    public Slider sliderGraphics;
    public Toggle toonFilter;
    public Button buttonLoading;
    public GameObject chooseMan;
    public GameObject areUSureButton;
    public GameObject[] touxiang;

    public GameObject loadHistoryPlane;
    public GameObject ChooseHistoryPlane;
    public GameObject menuplane;
    [HideInInspector]
    public bool upbutton = true;
    [HideInInspector]
    public int HistoryNum = 1;

    /// <summary>
    /// Indexed by slot minus one; historynametext loops over historyname.Length, so historyname2
    /// and touxiang need at least as many entries.
    /// </summary>
    public GameObject[] historyname = new GameObject[3];
    public GameObject[] historyname2 = new GameObject[3];

    /// <summary>
    /// Screen resolution captured once in LoadInstance. SettingsLoaded always scales from this
    /// base, so repeated calls don't shrink the screen further each time.
    /// </summary>
    Resolution baseResolution;

    public GameObject rateBUtton;
    public GameObject vkButton;
    public GameObject warningLowDevice;

    public GameObject Areyoudeletehistoryplane;

    public GameObject BGMPerfable;

    public void CloseApp()
    {
        Application.Quit();
    }

    public void OpenVK()
    {
    }

    public void RateApp()
    {
    }

    /// <summary>
    /// Always returns 22, so the version test in LoadInstance is false and only system memory under
    /// 1024 MB hides the buttons.
    /// </summary>
    public int GetSDKLevel()
    {
        int level = 22;
        return level;
    }

    void Awake()
    {
        // Localization is initialised before historynametext, which needs the localized text for
        // empty slots.
        LocalizationText.InitText();
        historynametext();
        RuntimeUtils.EnforceLibraryOrder();

        // A second menu arriving while an older one is alive takes over the old purchaser's pets
        // content, destroys the old object and then becomes Instance itself.
        if (Instance && Instance != this)
        {
            purchaser.petsContainer.Content = Instance.purchaser.petsContainer.Content;
            Destroy(Instance.gameObject);

            LoadInstance();
        }
        else if (!Instance)
        {
            LoadInstance();

        }

        
    }
    public void LoadInstance()
    {
        Instance = this;

        HistoryNum = 1;
        // Shows the save-deletion notice at most once. It needs a slot-1 world file, a game
        // manager holding the panel, and the "huanying" pref still at 0, which is then set to 1
        // and saved.
        string saveFilePath = Application.persistentDataPath + "/" + HistoryNum + "-quick_World.zip";
        Debug.Log("11111111111111111111111" + saveFilePath);
        if (System.IO.File.Exists(saveFilePath) && CGameManager.manager && CGameManager.manager.uiOopsSavesAreDeleted && PlayerPrefs.GetInt("huanying", 0) == 0)
        {
            CGameManager.manager.uiOopsSavesAreDeleted.SetActive(true);
            PlayerPrefs.SetInt("huanying", 1);
            PlayerPrefs.Save();
        }
        saveFilePath = Application.persistentDataPath + "/" + HistoryNum + "-quick_Player.zip";
        Debug.Log("222222222222222222222222" + saveFilePath);
        string device = SystemInfo.operatingSystem;

        int androidVersion = GetSDKLevel();
        // On low-memory devices the rate, VK and low-device warning objects are hidden when
        // assigned.
        if ((androidVersion > 0 && androidVersion < 20) || SystemInfo.systemMemorySize < 1024)
        {
            if (rateBUtton)
            {
                rateBUtton.SetActive(false);
            }
            if (vkButton)
            {
                vkButton.SetActive(false);
            }
            if (warningLowDevice)
            {
                warningLowDevice.SetActive(false);
            }
        }

        PlayerPrefs.SetString("Version", Application.version);
        
        danliyouximoshixuanze modeSelector = new danliyouximoshixuanze();
        modeSelector.gameObject = gameObject;
        // The object persists across scene loads, which is why Awake has to handle a duplicate
        // when the menu scene is entered again.
        DontDestroyOnLoad(transform.gameObject);


        Application.targetFrameRate = 30;

        // Volume is stored as an int from 0 to 100, defaulting to 100.
        sliderVolume.value = PlayerPrefs.GetInt("Volume", 100);

        // -1 means the pref was never written. More than 1600 MB of memory starts at level 1,
        // otherwise level 0. The estimate is only stored once SettingsChanged runs.
        int graphics = PlayerPrefs.GetInt("Graphics", -1);
        if (graphics == -1)
        {
            // First time - estimate graphics to set
            if (SystemInfo.systemMemorySize > 1600)
                graphics = 1;
            else
                graphics = 0;
        }
        sliderGraphics.value = graphics;
        baseResolution = Screen.currentResolution;
        toonFilter.isOn = false;
        if (PlayerPrefs.GetInt("EdgeDetection", 0) == 1) { toonFilter.isOn = true; }


        SettingsLoaded();

        Debug.Log("Application.persistentDataPath +/quick_world.zip =====" + (Application.persistentDataPath + "/" + HistoryNum + "-quick_World.zip"));
    }
    

    public void SettingsChanged()
    {
        // Slider values are rounded before saving because the prefs hold ints, then applied at
        // once and the menu is shown again.
        PlayerPrefs.SetInt("Volume", Mathf.RoundToInt(sliderVolume.value));
        PlayerPrefs.SetInt("Graphics", Mathf.RoundToInt(sliderGraphics.value));

        if (toonFilter && toonFilter.isOn) { PlayerPrefs.SetInt("EdgeDetection", 1); } else { PlayerPrefs.SetInt("EdgeDetection", 0); }

        SettingsLoaded();
        ShowMenu();
    }

    public void SettingsLoaded()
    {
        // Converts the 0 to 100 slider into the 0 to 1 range of AudioListener.volume.
        AudioListener.volume = sliderVolume.value / 100;

        // && binds before ||, so memory under 1024 MB takes this branch at any level and width.
        // Otherwise the width is capped at 640 (level 0), 800 (level 1) or 1280, keeping the
        // aspect. Example: base 1920x1080 gives 640x360 at level 0, 800x450 at level 1 and
        // 1280x720 at higher levels.
        if (baseResolution.width > 640 && sliderGraphics.value == 0 || SystemInfo.systemMemorySize < 1024)
        {
            float scale = baseResolution.width / 640.0f;
            Screen.SetResolution(Mathf.RoundToInt(baseResolution.width / scale), Mathf.RoundToInt(baseResolution.height / scale), true);
        }
        else if (baseResolution.width > 800 && sliderGraphics.value == 1)
        {
            float scale = baseResolution.width / 800.0f;
            Screen.SetResolution(Mathf.RoundToInt(baseResolution.width / scale), Mathf.RoundToInt(baseResolution.height / scale), true);

        }
        else if (baseResolution.width > 1280)
        {
            float scale = baseResolution.width / 1280.0f;
            Screen.SetResolution(Mathf.RoundToInt(baseResolution.width / scale), Mathf.RoundToInt(baseResolution.height / scale), true);

        }
        else
        {
            Screen.SetResolution(Mathf.RoundToInt(baseResolution.width), Mathf.RoundToInt(baseResolution.height), true);
        }

        // Shadows are switched off for every level; the shadowResolution values below are still
        // assigned.
        QualitySettings.shadows = ShadowQuality.Disable;

        // masterTextureLimit drops mip levels, each step halving texture size: 3 at level 0, 2 for
        // levels 1 to 3, 1 at level 4 and 0 at level 5. Anti-aliasing is 0 only at level 0 and 2
        // otherwise.
        if (sliderGraphics.value == 0)
        {
            QualitySettings.masterTextureLimit = 3;
            QualitySettings.antiAliasing = 0;
        }
        else
        {
            QualitySettings.antiAliasing = 2;
        }

        if (sliderGraphics.value == 1 || sliderGraphics.value == 2 || sliderGraphics.value == 3)
        {
            QualitySettings.shadowResolution = ShadowResolution.Low;
            QualitySettings.masterTextureLimit = 2;
        }


        if (sliderGraphics.value == 4)
        {
            QualitySettings.masterTextureLimit = 1;
            QualitySettings.shadowResolution = ShadowResolution.Medium;
        }
        else if (sliderGraphics.value == 5)
        {
            QualitySettings.masterTextureLimit = 0;
            QualitySettings.shadowResolution = ShadowResolution.High;
        }
    }

    public void LoadSave()
    {
        // Marks the next game scene as a load rather than a new game, shows the loading scene,
        // then loads gameSceneLoad 1.5 s later. The coroutine keeps running because this object
        // survives the scene change.
        isLoadSaveNeeded = true;
        isAutoSaveNeeded = false;
        SceneManager.LoadScene(gameSceneLoading);
        StartCoroutine(LoadSceneLater(1.5f, gameSceneLoad));
        BGMPerfable.SetActive(false);
    }


    /// <summary>
    /// 1 and 2 select those slots, and any other value, including 0, selects slot 3. upbutton then
    /// sends the choice to the new-game or the load path.
    /// </summary>
    public void ChooseHistory(int i)
    {
        switch (i)
        {
            case 1:
                HistoryNum = 1; break;
            case 2:
                HistoryNum = 2; Debug.Log(2222222); break;
            default:
                HistoryNum = 3; Debug.Log(33333); break;
        }
        PlayerPrefs.Save();

        if (upbutton)
        {
            IfhaveOrNot(); ;
        }
        else
        {
            HaveOrNotLoad();
        }
    }

    /// <summary>
    /// An empty slot goes straight to character choice. An occupied slot asks for confirmation
    /// first, since continuing will overwrite it.
    /// </summary>
    public void IfhaveOrNot()
    {
        //保存文件
        string playerFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_Player.zip");
        if (!System.IO.File.Exists(playerFile))
        {
            Debug.Log("hahah13123123132");
            Show(chooseMan);
            Hide(ChooseHistoryPlane);

        }
        //否则提示确认
        else
        {
            Show(areUSureButton);
        }
    }

    /// <summary>
    /// Clears the chosen slot, moves on to character choice and refreshes the slot labels so the
    /// cleared slot shows as empty.
    /// </summary>
    public void TrunToChangeManAndDeleteHistory()
    {
        DeleteHistory();
        Show(chooseMan);
        Hide(areUSureButton);
        historynametext();
    }

    /// <summary>
    /// File.Delete does not throw when the file is absent, so clearing an empty or half-filled slot
    /// works.
    /// </summary>
    public void DeleteHistory()
    {
        Debug.Log("testahhahahahha");
        string playerFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_Player.zip");
        //删除player文件
        System.IO.File.Delete(playerFile);
        //删除历史世界文件
        string saveFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_World.zip");
        System.IO.File.Delete(saveFile);


    }

    public void LoadGamePlane()
    {
        upbutton = true;
        Show(ChooseHistoryPlane);
        Hide(menuplane);
    }



    public void PlaySounds(TypeOfSound type)
    {
        PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, type);
    }

    /// <summary>
    /// Same check as IfhaveOrNot, but it hides the main menu panel instead of the slot panel.
    /// </summary>
    public void ChooseMan()
    {
        string playerFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_Player.zip");
        menuplane.SetActive(false);
        if (!System.IO.File.Exists(playerFile))
        {
            Show(chooseMan);

        }
        else
        {
            Show(areUSureButton);
        }

    }

    public void ShowMenu()
    {
        Hide(chooseMan);
        Show(menuplane);
        Hide(areUSureButton);
        Hide(ChooseHistoryPlane);
    }

    public void ShowChooseliveandshahe()
    {
        Hide(menuplane);
    }

    public void Show(GameObject obj)
    {
        obj.SetActive(true);
    }
    public void Hide(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// Existence is checked on the world file here, while the other slot checks use the player
    /// file. Once confirmed, or when there is no world file, both files are deleted, the game scene
    /// is flagged for autosave and it loads 1 s after the loading scene.
    /// </summary>
    public void StartNew(bool sure)
    {
        string saveFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_World.zip");
        if (!System.IO.File.Exists(saveFile) || sure)
        {
            saveFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_World.zip");
            System.IO.File.Delete(saveFile);
            saveFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_Player.zip");
            System.IO.File.Delete(saveFile);
            isAutoSaveNeeded = true;
            isLoadSaveNeeded = false;
            SceneManager.LoadScene(gameSceneLoading);
            StartCoroutine(LoadSceneLater(1f, gameSceneNew));
            BGMPerfable.SetActive(false);
        }
        else
        {
            Show(areUSureButton);
        }

    }
    public void TapToStartBGM()
    {
        BGMPerfable.SetActive(true);
    }


    /// <summary>
    /// Loads the scene named "main" directly, with no loading scene and no save flags changed.
    /// </summary>
    public void Shahemoshi()
    {
        SceneManager.LoadScene("main");
        BGMPerfable.SetActive(false);
    }
    /// <summary>
    /// Started on the persistent menu object so the wait survives the scene switch made just before
    /// it.
    /// </summary>
    IEnumerator LoadSceneLater(float time, string sceneName)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(sceneName);
    }

    public void ShowLoadHistoryPlane()
    {
        upbutton = false;
        Show(loadHistoryPlane);
        Hide(menuplane);
    }

    /// <summary>
    /// Loads only when the slot has a player file; an empty slot does nothing.
    /// </summary>
    public void HaveOrNotLoad()
    {
        string playerFile = (Application.persistentDataPath + "/" + HistoryNum + "-quick_Player.zip");
        if (System.IO.File.Exists(playerFile))
        {
            LoadSave();
        }

    }

    public void LoadSettings()
    {
        Hide(menuplane);
    }

    /// <summary>
    /// HistoryNum is set even when no confirmation is shown, so a later DeleteHistory acts on slot
    /// num.
    /// </summary>
    public void Turntodelte(int num)
    {
        string playerFile = (Application.persistentDataPath + "/" + num + "-quick_Player.zip");
        if (System.IO.File.Exists(playerFile))
        {
            Show(Areyoudeletehistoryplane);
        }
        HistoryNum = num;
    }

    /// <summary>
    /// Slots are numbered from 1 while the arrays start at 0. An occupied slot shows the text from
    /// WyChangemeshrender.GetCurHistoryTime and its touxiang object. An empty slot shows the
    /// localized "NULL" text and hides touxiang. historyname2 always mirrors historyname.
    /// </summary>
    public void historynametext()
    {
        for (int i = 1; i <= historyname.Length; i++)
        {
            string saveFilePath = Application.persistentDataPath + "/" + i + "-quick_Player.zip";
            if (System.IO.File.Exists(saveFilePath))
            {
                historyname[i - 1].GetComponent<Text>().text = WyChangemeshrender.GetCurHistoryTime(i);
                historyname2[i - 1].GetComponent<Text>().text = historyname[i - 1].GetComponent<Text>().text;
                Debug.Log("history" + i + ".name=============" + historyname[i - 1].GetComponent<Text>().text);
                touxiang[i - 1].SetActive(true);
            }
            else
            {
                historyname[i - 1].GetComponent<Text>().text = LocalizationText.GetLocalizeTextByKey("NULL");
                historyname2[i - 1].GetComponent<Text>().text = historyname[i - 1].GetComponent<Text>().text;
                Debug.Log("history" + i + ".name=============" + historyname[i - 1].GetComponent<Text>().text);
                touxiang[i - 1].SetActive(false);
            }
        }
    }
}
