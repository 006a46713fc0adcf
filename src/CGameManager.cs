/*
 * Central registry of scene references: player objects, cameras, UI panels, dialogue slots and the
 * subsystems other scripts reach through. Awake publishes this instance in the static manager and
 * caches the player transform, so scripts that read them need this Awake to have run first. Others
 * reach it either through manager or by finding the GAMEMANAGER object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; it is null before then, and if several instances exist the last one to wake is
    /// kept.
    /// </summary>
    public static CGameManager manager;

    public Camera playerCamera;
    public Camera playerCameraBuild;
    public GameObject playerObject;
    [HideInInspector]
    public Transform playerObjectTransform;
    public GameObject canvasPlayer;
    public GameObject playerControlUI;
    public GameObject OptionsButton;

    public CPlayerInventory playerInventory;
    public CPlayerStats playerStats;
    public ZPlayerInteraction playerInteraction;
    public CDayNightCycle dayNightCycle;
    public CClock clock;

    public BIItemCollection objectsCollection;

    public CQuestDataBase questDataBase;

    public CWorld world;

    public CMapDrawer mapDrawer;

    public GameObject uiPanelStats;
    public GameObject uiContainerQuickbar;
    public GameObject uiMap;
    public GameObject uiBuildContainer;
    public GameObject uiCraftInventoryContainer;
    public GameObject uiQuestsContainer;
    public GameObject uiButtonEat;
    public GameObject uiQuestDialogue;
    /// <summary>
    /// The six numbered option objects, texts and control components form six parallel dialogue
    /// answer slots.
    /// </summary>
    public GameObject uiQuestDialogueOption1;
    public GameObject uiQuestDialogueOption2;
    public GameObject uiQuestDialogueOption3;
    public GameObject uiQuestDialogueOption4;
    public GameObject uiQuestDialogueOption5;
    public GameObject uiQuestDialogueOption6;
    public GameObject uiQuestDialogueAnswersContainer;
    public Text uiQuestDialogueStoryText;
    public Text uiQuestDialogueNameText;
    public Text uiQuestDialogueOption1Text;
    public Text uiQuestDialogueOption2Text;
    public Text uiQuestDialogueOption3Text;
    public Text uiQuestDialogueOption4Text;
    public Text uiQuestDialogueOption5Text;
    public Text uiQuestDialogueOption6Text;
    public CUIQuestDialogueControls uiQuestDialogueControls1;
    public CUIQuestDialogueControls uiQuestDialogueControls2;
    public CUIQuestDialogueControls uiQuestDialogueControls3;
    public CUIQuestDialogueControls uiQuestDialogueControls4;
    public CUIQuestDialogueControls uiQuestDialogueControls5;
    public CUIQuestDialogueControls uiQuestDialogueControls6;
    public CClickReporter pickLockReporterButton;
    public CClickReporter openLockReporterButton;
    public CClickReporter useReporterButton;
    /// <summary>
    /// LeaveRaft forwards to this reference, so it must be set before the leave button is used.
    /// </summary>
    public CRaftBase nearestRaft;
    public GameObject uiRaftLeaveButton;
    public CSpeech speechPlayer;
    public CameraSmoothFollow smoothCamera;

    public GameObject uiNote;
    public Text uiNoteText;

    public GameObject territoryTextObject;
    public Text territoryTextText;

    public CButtonUnseenUpdateManager unseenUpdatesQuests;
    public CButtonUnseenUpdateManager unseenUpdatesMap;
    public CButtonUnseenUpdateManager unseenUpdatesBlueprints;

    public GameObject questInfoMessageObject;
    public Text questInfoMessageText;

    public CGameEventManager gameEventManager;
    public CEnemyHealthBar enemyHealthBarShower;

    public GameObject uiDeathScreen;
    public Text uiDeathScreenCount;

    public GameObject uiLoadingScreen;
    public GameObject uiSavingMessage;
    public GameObject uiLoadingMapTexts;
    public GameObject uiMenu;
    public GameObject uiLockerHelp;
    public GameObject uiLeaveMap;
    public CWeather weather;

    public CInteriorsBase interiorsBase;

    public GameObject uiSuccesfullPurchase;
    public GameObject uiOopsSavesAreDeleted;

    public BISimpleSelectionInfo uiSmallSelectionItemInfo;

    public void Awake()
    {
        manager = this;
        if (playerObject)
        {
            playerObjectTransform = playerObject.transform;
        }
        FloatingTextController.Initialize();
    }

    public void LeaveRaft()
    {
        nearestRaft.LeaveRaft();
    }
}
