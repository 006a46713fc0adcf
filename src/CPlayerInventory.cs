/*
 * Runs the player's inventory screens, crafting, building placement, item use, lock-picking and
 * quest rewards in a Unity scene, and plays an FMOD event plus a positional sound for most of
 * these actions. Awake finds the game manager and quest base by object name, creates one FMOD
 * instance per event path, and starts a coroutine that re-checks every 0.3 s whether pickable or
 * interactive colliders are near the player. Panel methods toggle a shared set of UI roots,
 * turning their own on and the rest off, and most of them call SwitchToBuilderMode, which swaps
 * the cameras and tells buildable objects which mode is active. Item actions move BIItem stacks
 * between the backpack, quickbar, recipe, quest and reward containers. They treat the count left
 * on a stack after PutItem as the part that did not fit, and spill that remainder into the world.
 */
using FMODUnity;
using FMOD.Studio;
using Game.GlobalComponent;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

//маркер-это физическая прозрачная модель, которая показывает куда и как строит стройка

public class CPlayerInventory : MonoBehaviour
{
  public GameObject Planestore;
  public GameObject Shopstore;

  public GameObject uiQuests;
  public GameObject uiInventoryCraft;
  public GameObject uiCraft;
  public GameObject uiInventory;

  public GameObject uiInventoryUIObject;

  public GameObject uiMap;
  public GameObject uiPlacement;

  public GameObject uiJoystick;
  public GameObject uiJoystick2;

  public GameObject uiQuestRewards;

  public GameObject uiPickButton;

  public GameObject uiWalkButton;
  // LockPick UI Field
  public GameObject uiLocker;
  /// <summary>
  /// Lock-pick minigame shown by OpenLockPick; chestToOpenWithLocker is the chest that LockUnlocked
  /// unlocks, and its locked flag also decides whether OpenInventoryContainer shows the container
  /// grid.
  /// </summary>
  public CLocker locker;
  public CChestContainer chestToOpenWithLocker;
  // Chest UI Field
  public GameObject uiInventoryContainer;
  // BackPack UI Field
  public BIUIItemContainer biUIInventoryBackpack;
  public BIUIItemContainer biUIInventoryContainer;
  public GameObject buttonContainerObject;
  public Text buttonContainerText;
  public GameObject RHand;

  public GameObject veslo;
  public GameObject buildingMarkerObject;
  /// <summary>
  /// Resolved in Awake from buildingMarkerObject; its contentTransform holds the preview model and
  /// gives the position and transform used when a building is placed.
  /// </summary>
  [HideInInspector] public CDraggableBuildMarker buildingMarker;

  public BIItemCollection collection;

  /// <summary>
  /// Data containers the UI views bind to; the backpack is the default target for picked-up,
  /// crafted and dropped-in items, and the quickbar takes whatever does not fit there.
  /// </summary>
  public BITemContainer inventoryBackpack;
  public BITemContainer inventoryQuickbar;
  public BITemContainer inventoryQuickbarTool;
  public BITemContainer inventoryQuest;
  public BITemContainer inventoryHead;
  public BITemContainer inventoryTorso;
  public BITemContainer inventoryFoot;
  public BITemContainer inventoryReward;
  public BITemContainer inventoryRecepies;

  public BUISplitter splitter;
  public GameObject splitterUIButton;

  public BIUIItemContainer uiBuildingInventoryBackpackUI;

  public BIUIItemContainer uiPlacementRecepies;

  public BIUIItemContainer uiQuickbar;

  public BIUIItemContainer uiBackpack;

  public GameObject uiBuilding;

  public GameObject uiPlacing;
  /// <summary>
  /// Each event path below is turned into one EventInstance in Awake and reused for every play with
  /// start(), so each field must hold a valid event path before Awake runs.
  /// </summary>
  [FMODUnity.EventRef]
  public string FMODEvent_env_open_map;
  private FMOD.Studio.EventInstance FMODEventInstance_env_open_map;
  [FMODUnity.EventRef]
  public string FMODEvent_env_open_storage;
  private FMOD.Studio.EventInstance FMODEventInstance_env_open_storage;
  [FMODUnity.EventRef]
  public string FMODEvent_env_close_storage;
  private FMOD.Studio.EventInstance FMODEventInstance_env_close_storage;
  [FMODUnity.EventRef]
  public string FMODEvent_env_open_backpack;
  private FMOD.Studio.EventInstance FMODEventInstance_env_open_backpack;
  [FMODUnity.EventRef]
  public string FMODEvent_env_close_backpack;
  private FMOD.Studio.EventInstance FMODEventInstance_env_close_backpack;
  [FMODUnity.EventRef]
  public string FMODEvent_whistle;
  private FMOD.Studio.EventInstance FMODEventInstance_whistle;
  [FMODUnity.EventRef]
  public string FMODEvent_pl_eat;
  private FMOD.Studio.EventInstance FMODEventInstance_pl_eat;
  [FMODUnity.EventRef]
  public string FMODEvent_pl_drink;
  private FMOD.Studio.EventInstance FMODEventInstance_pl_drink;
  [FMODUnity.EventRef]
  public string FMODEvent_pl_build;
  private FMOD.Studio.EventInstance FMODEventInstance_pl_build;
  [FMODUnity.EventRef]
  public string FMODEvent_pl_craft;
  private FMOD.Studio.EventInstance FMODEventInstance_pl_craft;
  [FMODUnity.EventRef]
  public string FMODEvent_pl_craft_cannot;
  private FMOD.Studio.EventInstance FMODEventInstance_pl_craft_cannot;
  [FMODUnity.EventRef]
  public string FMODEvent_button_click;
  private FMOD.Studio.EventInstance FMODEventInstance_button_click;
  [FMODUnity.EventRef]
  public string FMODEvent_drop_item;
  private FMOD.Studio.EventInstance FMODEventInstance_drop_item;
  [FMODUnity.EventRef]
  public string FMODEvent_destroy_item;
  private FMOD.Studio.EventInstance FMODEventInstance_destroy_item;
  private ZPlayerInteraction c_interaction;
  /// <summary>
  /// Container the player is currently next to; read by OpenInventoryContainer,
  /// UpdateCOntainerButton and TakeAllFromContainer, which all treat null as "nothing to open".
  /// </summary>
  public BITemContainer nearestContainer;

  /// <summary>
  /// Built in Awake from the PickableItems, Clickable and InteractiveContainers layers and used
  /// only by the proximity coroutine.
  /// </summary>
  private int interactiveLayerMask;

  private CGameManager gameManager;

  private CQuestDataBase questsDataBase;


  private void Awake()
  {
    // GameObject.Find returns null when no active object has that name, so a scene without
    // GAMEMANAGER or QUEST_BASE makes these lines throw a NullReferenceException.
    gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    buildingMarker = buildingMarkerObject.GetComponent<CDraggableBuildMarker>();
    c_interaction = this.GetComponent<ZPlayerInteraction>();
    uiPlacement.SetActive(false);
    // The placement UI and the marker start hidden; OpenPlacement is what shows them.
    buildingMarker.gameObject.SetActive(false);
    questsDataBase = GameObject.Find("QUEST_BASE").GetComponent<CQuestDataBase>();
    uiQuests.SetActive(false);
    FMODEventInstance_env_open_map = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_env_open_map);
    FMODEventInstance_env_open_storage = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_env_open_storage);
    FMODEventInstance_pl_eat = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_pl_eat);
    FMODEventInstance_pl_drink = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_pl_drink);
    FMODEventInstance_pl_build = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_pl_build);
    FMODEventInstance_pl_craft = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_pl_craft);
    FMODEventInstance_pl_craft_cannot = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_pl_craft_cannot);
    FMODEventInstance_env_close_storage = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_env_close_storage);
    FMODEventInstance_env_open_backpack = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_env_open_backpack);
    FMODEventInstance_env_close_backpack = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_env_close_backpack);
    FMODEventInstance_button_click = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_button_click);
    FMODEventInstance_drop_item = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_drop_item);
    FMODEventInstance_destroy_item = FMODUnity.RuntimeManager.CreateInstance (FMODEvent_destroy_item);
    FMODEventInstance_whistle = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_whistle);
    // Only colliders on these three layers light up the pick button.
    interactiveLayerMask = LayerMask.GetMask("PickableItems", "Clickable", "InteractiveContainers");
    // The first proximity check waits one second; later checks reschedule themselves every 0.3 s.
    StartCoroutine(CheckForInteractiveObjectsAround(1));
  }

  public void WhistleSound() {
    FMODEventInstance_whistle.start();
    // Besides the local FMOD event, registers a Whistle sound at the player's position with
    // PointSoundManager.
    PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Whistle);
  }

  public void DefaultButtonClickSound () {
    FMODEventInstance_button_click.start ();
  }

  private void Update()
  {
    // The OpenInventory input button toggles the inventory through OpenInventoryCraft, so pressing
    // it again closes the panel.
    if (Input.GetButtonDown("OpenInventory"))
    {
      OpenInventoryCraft();
    }
  }

  /// <summary>
  /// Counter read and incremented by tiaozhuanguanggao; starting at 1 puts the first interstitial
  /// on the third call.
  /// </summary>
  public int dianjibeibaocishu = 1;
  /// <summary>
  /// Routes a new item by type: quest items go to the quest container, Recipe and AutoRecipe to the
  /// recipe container, and everything else to the backpack.
  /// </summary>
  public void Additem(BIItem item)
  {
    if (item.itemType == EBIItemType.Quest)
    {
      inventoryQuest.PutItem(item);
    }
    else
    if (item.itemType == EBIItemType.Recipe || item.itemType == EBIItemType.AutoRecipe)
    {
      inventoryRecepies.PutItem(item);
    }
    else
    {
      inventoryBackpack.PutItem(item);
      
      // A count above zero after the backpack PutItem is the part that did not fit, and that part
      // is offered to the quickbar. For example, 10 arrows with room for 7 leaves 3 for the
      // quickbar; anything still left stays on the item.
      if (item.count>0) 
      {
        inventoryQuickbar.PutItem(item);
      }
    }
  }

  public void HideSplitter()
  {
    splitter.gameObject.SetActive(false);
  }

  public void ShowSplitter()
  {
    splitter.gameObject.SetActive(true);
    // The splitter gets the backpack's selected stack together with the backpack itself, so it can
    // write the split halves back into the same container.
    splitter.Setup(inventoryBackpack.GetSelectedItem(), inventoryBackpack);
  }

  public void QuestDialogClosed()
  {
    // Releases the action, mouse and raycast locks that a quest dialog holds while it is open.
    c_interaction.LockActions(false);
    c_interaction.LockMouse(false);
    c_interaction.LockMouseRaycast(false);
  }

  /// <summary>
  /// Toggles the map. With forced = true it always takes the opening branch, even when the map is
  /// already visible. Both branches hide every other panel and play the same map sound.
  /// </summary>
  public void OpenMap(bool forced = false)
  {
    if (uiMap.activeInHierarchy && !forced)
    {
      uiMap.SetActive(false);
      uiInventoryCraft.SetActive(false);
      uiCraft.SetActive(false);
      uiInventory.SetActive(false);
      uiInventoryContainer.SetActive(false);
      uiInventoryUIObject.SetActive(false);
      uiPlacement.SetActive(false);
      uiQuests.SetActive(false);
      c_interaction.LockActions(false);
      c_interaction.LockMouse(false);
      c_interaction.LockMouseRaycast(false);
      // Raycasts are unlocked on both c_interaction and the game manager's playerInteraction.
      gameManager.playerInteraction.LockMouseRaycast(false);
    }
    else
    {
      gameManager.playerInteraction.LockMouseRaycast(true);
      uiMap.SetActive(true);
      uiInventoryCraft.SetActive(false);
      uiCraft.SetActive(false);
      uiInventory.SetActive(false);
      uiInventoryContainer.SetActive(false);
      uiInventoryUIObject.SetActive(false);
      uiPlacement.SetActive(false);
      uiQuests.SetActive(false);
      c_interaction.LockActions(true);
      c_interaction.LockMouse(true);
      c_interaction.LockMouseRaycast(true);
      // The world map is refreshed before the view is focused, so new discoveries are drawn first.
      gameManager.world.UpdateMap();
      gameManager.mapDrawer.FocusViewOnMarker(666);

      // The unseen-updates marker is optional; when it is present, opening the map marks every map
      // update as seen.
      if (gameManager.unseenUpdatesMap)
      {
        gameManager.unseenUpdatesMap.SeenAll();
      }
    }
    FMODEventInstance_env_open_map.start();
    PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position , TypeOfSound.Open_map);
  }

  /// <summary>
  /// Closes only the map and releases the action, mouse and manager raycast locks; unlike the
  /// closing branch of OpenMap, it leaves the other panels as they are.
  /// </summary>
  public void CloseMap()
  {
    c_interaction.LockActions(false);
    c_interaction.LockMouse(false);
    uiMap.SetActive(false);
    gameManager.playerInteraction.LockMouseRaycast(false);
  }

  /// <summary>
  /// Shows the craft panel inside the inventory/craft frame and leaves builder mode. It changes no
  /// input locks and plays no sound.
  /// </summary>
  public void OpenCraft()
  {
    SwitchToBuilderMode(false);
    uiInventoryCraft.SetActive(true);
    uiCraft.SetActive(true);
    uiInventory.SetActive(false);
    uiInventoryContainer.SetActive(false);
    uiInventoryUIObject.SetActive(false);
    uiMap.SetActive(false);
    uiPlacement.SetActive(false);
    uiQuests.SetActive(false);
  }

  public void ShowBackpackItems()
  {
    // Rebinds the shared grid to the backpack and rebuilds its cells before loading, because the
    // same grid also shows quest items. itemTypeFilter keeps whatever value it was last given;
    // ShowQuestItems sets it to Any.
    biUIInventoryBackpack.itemContainer = inventoryBackpack;
    biUIInventoryBackpack.isDragAllowed = true;
    biUIInventoryBackpack.RecreateCells();

    biUIInventoryBackpack.LoadContainerContents();
  }
  public void ShowQuestItems()
  {
    // Quest items are shown read-only: dragging is turned off and no type is filtered out.
    biUIInventoryBackpack.itemContainer = inventoryQuest;
    biUIInventoryBackpack.itemTypeFilter = EBIItemType.Any;
    biUIInventoryBackpack.isDragAllowed = false;
    biUIInventoryBackpack.RecreateCells();

    biUIInventoryBackpack.LoadContainerContents();
  }

  /// <summary>
  /// Always opens the backpack view; it never closes it, unlike OpenInventoryCraft. It hides the
  /// container panel but still reloads the container grid with whatever container it was last bound
  /// to.
  /// </summary>
  public void OpenInventory()
  {
    c_interaction.LockMouseRaycast(true);
    SwitchToBuilderMode(false);
    uiInventoryCraft.SetActive(true);
    uiCraft.SetActive(false);
    uiInventory.SetActive(true);
    uiInventoryContainer.SetActive(false);
    uiInventoryUIObject.SetActive(true);
    uiMap.SetActive(false);
    uiPlacement.SetActive(false);
    uiQuests.SetActive(false);

    biUIInventoryContainer.LoadContainerContents();

    ShowBackpackItems();
    // Shows or hides the open-container button depending on whether a container is near.
    UpdateCOntainerButton();

    FMODEventInstance_env_open_backpack.start ();
    PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.OpenClose_BackPack);
  }
     public void tiaozhuanguanggao()
     {
         // The counter is checked before it is incremented: 1 and 2 do nothing, 3 shows an
         // interstitial, then 6, 9 and so on. Every third call shows one.
         if (dianjibeibaocishu % 3 == 0)
         {
            
             CytarenSdk.Instance.ShowInterstitial();
             Debug.Log("AD============="+this.dianjibeibaocishu);
  
         }
               dianjibeibaocishu++;
     }
    
  public void OpenInventoryCraft()
  {
  
    // Any previous placement session's attack lock is cleared, whether this call opens or closes
    // the panel.
    gameManager.playerInteraction.attackLock = false;
    SwitchToBuilderMode(false);

    // Toggle on the frame's active state. When the frame is visible, the first branch closes
    // everything and plays the close sound; otherwise the backpack view opens and actions and
    // raycasts are locked.
    if (uiInventoryCraft.activeInHierarchy)
    {
      c_interaction.LockMouseRaycast(false);
      uiInventoryCraft.SetActive(false);
      c_interaction.LockActions(false);
      c_interaction.LockMouse(true);
      uiInventoryContainer.SetActive(false);
      uiInventoryUIObject.SetActive(false);
      uiInventory.SetActive(false);
      uiMap.SetActive(false);
      uiPlacement.SetActive(false);
      uiQuests.SetActive(false);

      FMODEventInstance_env_close_backpack.start();
      PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position , TypeOfSound.OpenClose_BackPack);
    }
    else
    {
      c_interaction.LockActions(true);
      c_interaction.LockMouseRaycast(true);

       uiInventory.SetActive(true);
      uiInventoryContainer.SetActive(false);
      uiInventoryCraft.SetActive(true);
      uiInventoryUIObject.SetActive(true);
      uiMap.SetActive(false);
      uiPlacement.SetActive(false);
      uiQuests.SetActive(false);

      FMODEventInstance_env_open_backpack.start ();
      PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.OpenClose_BackPack);

      SwitchToBuilderMode(false);
       uiCraft.SetActive(false);
    }
    {
      // Runs for both branches, so the placement UI and the build marker are always hidden after
      // the toggle.
      uiPlacement.SetActive(false);
      buildingMarker.gameObject.SetActive(false);

      SwitchToBuilderMode(false);
    }
    UpdateCOntainerButton();
  }

  public void OpenInventoryContainer()
  {
    // Opens the shared frame with the container panel, locks raycasts and plays the storage sound.
    // The container grid is filled only when a container is available.
    c_interaction.LockMouseRaycast(true);
    gameManager.playerInteraction.attackLock = false;

      FMODEventInstance_env_open_storage.start ();
      PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Open_storage);

      uiPlacement.SetActive(false);
      buildingMarker.gameObject.SetActive(false);

      SwitchToBuilderMode(false);
      uiInventoryCraft.SetActive(true);
      uiCraft.SetActive(false);
      uiInventory.SetActive(false);
      uiInventoryContainer.SetActive(true);
      uiInventoryUIObject.SetActive(true);
      uiMap.SetActive(false);
      uiPlacement.SetActive(false);
      uiQuests.SetActive(false);

      SwitchToBuilderMode(false);

      // The grid stays hidden when no container is near, or when the lock-pick target chest is
      // still locked, so a locked chest's contents are never shown.
      if (nearestContainer == null || (chestToOpenWithLocker != null && chestToOpenWithLocker.locked))
      {
        biUIInventoryContainer.gameObject.SetActive(false);
      }
      else
      {
        biUIInventoryContainer.gameObject.SetActive(true);
        // Both links are set: the container can refresh this grid, and the grid reads that
        // container. The cells are rebuilt because different containers can have different sizes.
        nearestContainer.uiContainer = biUIInventoryContainer;
        biUIInventoryContainer.itemContainer = nearestContainer;
        biUIInventoryContainer.RecreateCells();
        biUIInventoryContainer.LoadContainerContents();
      }

      ShowBackpackItems();




      UpdateCOntainerButton();
  }

  public void HideShopShtore()
  {
    CMainMenu.Instance.Hide(Shopstore);
  }

  public void UpdateCOntainerButton()
  {
    if (nearestContainer)
    {
      buttonContainerObject.SetActive(true);
      // The button label is the container's nameContainer used as a localization key.
      buttonContainerText.text = LocalizationText.GetLocalizeTextByKey(nearestContainer.nameContainer);
    }
    else
    {
      buttonContainerObject.SetActive(false);
    }
  }

  /// <summary>
  /// Switches the placement menu to the building tab: it reloads the backpack building list and
  /// calls SelectionChanged so the marker preview matches the current selection.
  /// </summary>
  public void SwitchToBuildingInPlacementMenu()
  {
    uiBuilding.SetActive(true);
    uiPlacing.SetActive(false);

    uiBuildingInventoryBackpackUI.LoadContainerContents();
    uiBuildingInventoryBackpackUI.itemContainer.UpdateUI();
    SelectionChanged(uiBuildingInventoryBackpackUI);
  }

  /// <summary>
  /// Switches to the placing tab and reloads both the recipe list and the backpack building list.
  /// Raycasts are unlocked so the marker can be dragged in the world.
  /// </summary>
  public void SwitchToPlacingInPlacementMenu()
  {
    c_interaction.LockMouseRaycast(false);
    uiBuilding.SetActive(false);
    uiPlacing.SetActive(true);

    uiPlacementRecepies.LoadContainerContents();
    uiPlacementRecepies.DeselectOther(0);
    uiPlacementRecepies.itemContainer.UpdateUI();

    uiBuildingInventoryBackpackUI.LoadContainerContents();
    uiBuildingInventoryBackpackUI.DeselectOther(0);
    uiBuildingInventoryBackpackUI.itemContainer.UpdateUI();
  }

  public void OpenPlacement()
  {
    // Attack is locked while the placement UI is open. The closing branch below clears the lock
    // again.
    gameManager.playerInteraction.attackLock = true;
    gameManager.playerInteraction.LockMouseRaycast(false);


    uiInventoryCraft.SetActive(false);
    uiCraft.SetActive(false);
    uiInventory.SetActive(false);
    uiInventoryContainer.SetActive(false);
    uiInventoryUIObject.SetActive(false);
    uiMap.SetActive(false);
    uiQuests.SetActive(false);

    // Toggle: if placement is already visible, it closes and leaves builder mode; otherwise it
    // opens, enters builder mode and shows the marker.
    if (uiPlacement.activeInHierarchy)
    {
      gameManager.playerInteraction.attackLock = false;
      uiPlacement.SetActive(false);
      buildingMarker.gameObject.SetActive(false);
      SwitchToBuilderMode(false);

      c_interaction.LockActions(false);

    }
    else
    {
      uiPlacement.SetActive(true);
      Vector3 buildingplace1 = gameManager.world.player.gameObject.transform.position;
      buildingplace1.x += 10.0f;
      buildingplace1.y = 0.0f;
      SwitchToBuilderMode(true);
      // SelectionChanged is called after entering builder mode so the marker gets the preview
      // model of the currently selected backpack building.
      SelectionChanged(uiBuildingInventoryBackpackUI);
      buildingMarker.gameObject.SetActive(true);
    }


    {
      // Both lists are reloaded in either branch, and the building tab is always the one left
      // active.
      uiBuildingInventoryBackpackUI.LoadContainerContents();
      uiPlacementRecepies.LoadContainerContents();
    }


    uiBuilding.SetActive(true);
    uiPlacing.SetActive(false);
  }

  /// <summary>
  /// Toggles the quest panel. Opening it locks actions and mouse, hides the other panels and the
  /// build marker, fills the quest table with active quests and marks quest updates as seen.
  /// </summary>
  public void OpenQuests()
  {
    //open close
    if (uiQuests.activeInHierarchy)
    {
      c_interaction.LockActions(false);
      c_interaction.LockMouse(false);
      uiQuests.SetActive(false);
      c_interaction.LockActions(false);
    }
    else
    {
      c_interaction.LockActions(true);
      c_interaction.LockMouse(true);
      gameManager.playerInteraction.attackLock = false;
      uiQuests.SetActive(true);
      uiInventoryCraft.SetActive(false);
      uiCraft.SetActive(false);
      uiInventory.SetActive(false);
      uiInventoryContainer.SetActive(false);
      uiInventoryUIObject.SetActive(false);
      uiMap.SetActive(false);
      SwitchToBuilderMode(false);

      questsDataBase.LoadActiveToTable();
      uiPlacement.SetActive(false);
      buildingMarker.gameObject.SetActive(false);

      SwitchToBuilderMode(false);

      if (gameManager.unseenUpdatesQuests)
      {
        gameManager.unseenUpdatesQuests.SeenAll();
      }
    }
  }
  public void CloseQuests()
  {
    // Unlike the closing branch of OpenQuests, this also releases the raycast lock.
    c_interaction.LockMouseRaycast(false);
    c_interaction.LockActions(false);
    c_interaction.LockMouse(false);
    uiQuests.SetActive(false);
  }

  /// <summary>
  /// Reacts to a selection in one of four known grids; any other grid is ignored.
  /// currentSelectionAlt below zero means nothing is selected, so the method returns before
  /// indexing.
  /// </summary>
  public void SelectionChanged(BIUIItemContainer container)
  {
    

    if (container.currentSelectionAlt < 0)
    {
      return;
    }
    // The index is read from the grid's bound data container, so the grid and its container must
    // be the same size.
    BIItem selecteditem = container.itemContainer.Content[container.currentSelectionAlt];
 
    if (container == uiPlacementRecepies)
    {
      // From the recipe list, a preview is built only when the recipe's count is above zero and it
      // has a building model.
      if (buildingMarkerObject != null && selecteditem.buildingRepresentationPrefab != null && selecteditem.count > 0)
      {
        // The old preview children are destroyed before the new one is instantiated, so the marker
        // only ever shows the latest selection.
        foreach (Transform child in buildingMarker.contentTransform.transform)
          Destroy(child.gameObject);
        var repr = Instantiate(selecteditem.buildingRepresentationPrefab, buildingMarker.contentTransform);
      }
    }
    else if (container == uiBuildingInventoryBackpackUI)
    {
      if (buildingMarkerObject != null && selecteditem.buildingRepresentationPrefab != null)
      {
        foreach (Transform child in buildingMarker.contentTransform.transform)
          Destroy(child.gameObject);
        var repr = Instantiate(selecteditem.buildingRepresentationPrefab, buildingMarker.contentTransform);
      }
    }
    else if (container == uiQuickbar)
    {
      if (selecteditem != null)
      {
        if (RHand != null)
        {
          // The hand is emptied first. An item with a hands model sets the weapon type and
          // releases the attack lock; an item without one leaves the hand empty and the weapon
          // type falls back to melee.
          foreach (Transform child in RHand.transform)
            Destroy(child.gameObject);

          if (selecteditem.handsRepresentationPrefab != null)
          {
            var repr = Instantiate(selecteditem.handsRepresentationPrefab, RHand.transform);
            
            gameManager.playerInteraction.currentWeaponType = selecteditem.weaponType;
            gameManager.playerInteraction.attackLock = false;
          }
          else
          {
            gameManager.playerInteraction.currentWeaponType = ZPlayerWeaponType.melee;
          }


          // Item id 1 retags the player object as Untagged; any other item restores the Player
          // tag.
          if (selecteditem.id==1)
          {
            gameManager.playerObject.tag = "Untagged";
          }
          else
          {
            gameManager.playerObject.tag = "Player";
          }

          // The eat button is optional and is shown only while a Food item is selected.
          if (gameManager.uiButtonEat)
          {
            if (selecteditem.itemType == EBIItemType.Food)
            {
              gameManager.uiButtonEat.SetActive(true);
            }
            else
            {
              gameManager.uiButtonEat.SetActive(false);
            }
          }

        }
      }

    }
    else
    if (container == uiBackpack && splitterUIButton)
    {
      // The split button only makes sense for stacks of two or more.
      if (selecteditem.count > 1)
      {
        splitterUIButton.SetActive(true);
      }
      else
      {
        splitterUIButton.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Returns the selected quickbar stack, or the tool quickbar's selection when the first is
  /// missing or empty.
  /// </summary>
  public BIItem GetItemFromHands()
  {
    BIItem selecteditem = null;
    try
    {
      selecteditem = inventoryQuickbar.GetSelectedItem();
      if ((selecteditem == null) || (selecteditem.count == 0))
      {
        selecteditem = inventoryQuickbarTool.GetSelectedItem();
        if ((selecteditem == null) || (selecteditem.count == 0))
        {
          // When both are empty, a fresh BIItem is returned instead of null. Callers get null only
          // if one of the lookups throws.
          return new BIItem();
        }
      }
    }
    catch (System.Exception)
    {
      selecteditem = null;
    }
    return selecteditem;
  }

  public void SelectQuickSlot(int id)
  {
  }

  /// <summary>
  /// Returns false for a null recipe or one with no ingredients. A set techType must equal the tech
  /// level around the player, and that check is made before any ingredients are looked at.
  /// </summary>
  public bool CheckIfCanCraft(BIItem selectedRecipe)
  {
    if (selectedRecipe == null)
    {
      return false;
    }
    BIItemIngridient[] ingridients = selectedRecipe.craftingIngridients;
    if (ingridients == null || ingridients.Length == 0)
    {
      return false;
    }

    bool canc = true;
    if (selectedRecipe.techType != ETechnologyType.None && selectedRecipe.techType != gameManager.playerInteraction.techLevelAround)
    {
      canc = false;
    }
    else
    for (int i = 0; i < ingridients.Length; i++)
    {
      // Each ingredient is looked up by id and given the required count, so the backpack check
      // compares amounts. For example, a recipe needing 3 of one item and 2 of another fails if
      // either amount is short. The loop does not stop early.
      BIItem item = collection.GetItemById(ingridients[i].id);
      item.count = ingridients[i].count;
      if (!inventoryBackpack.CheckIfHasItem(item))
      {
        canc = false;
      }
    }

    return canc;
  }

  /// <summary>
  /// Crafts the selected recipe: it checks the ingredient amounts and the tech level, removes the
  /// ingredients, then adds one result item. When a check fails, nothing happens.
  /// </summary>
  public void CraftItem(RectTransform re)
  {
    BIItem selectedItem = inventoryRecepies.GetSelectedItem();
    if (selectedItem == null)
    {
      return;
    }
    BIItemIngridient[] ingridients = selectedItem.craftingIngridients;
    if (ingridients == null || ingridients.Length == 0)
    {
      return;
    }

    bool canc = true;
    for (int i = 0; i < ingridients.Length; i++)
    {
      BIItem item = collection.GetItemById(ingridients[i].id);
      item.count = ingridients[i].count;
      if (!inventoryBackpack.CheckIfHasItem(item))
      {
        canc = false;
      }
    }

    if (canc)
    {
      if ((selectedItem.techType == ETechnologyType.None) || (selectedItem.techType == gameManager.playerInteraction.techLevelAround))
      {
        if (canc)

        {
          // Ingredients are removed only after every amount and the tech check have passed.
          for (int i = 0; i < ingridients.Length; i++)
          {
            BIItem item = collection.GetItemById(ingridients[i].id);
            item.count = ingridients[i].count;
            inventoryBackpack.TakeItem(item, 0);
          }

          // The result is one fresh item with full durability, looked up through the recipe's
          // idCraft.
          BIItem resultItem = collection.GetItemById(selectedItem.idCraft);
          resultItem.count = 1;
          resultItem.durabilityCurrent = resultItem.durability;
          inventoryBackpack.PutItem(resultItem);

          // What the backpack could not hold goes to the quickbar, and SpawnItemIfNoSpace drops
          // anything still left at the player's feet.
          if (resultItem.count > 0)
          {
            inventoryQuickbar.PutItem(resultItem);
          }
          // The floating text shows the recipe's localized name, offset 150 units to the right of
          // the pressed control.
          FloatingTextController.CreateFloatingText("+ 1 " + LocalizationText.GetLocalizeTextByKey(selectedItem.name), new Vector2(re.transform.position.x + 150, re.transform.position.y));
          
          Debug.Log("selectedItem.name===================="+1234+selectedItem.name);

          SpawnItemIfNoSpace(resultItem);
          // The metrics reporter is optional; crafting works without it.
          if (AppMetricaReporter.Instance)
          {
            AppMetricaReporter.Instance.ReportCraft(resultItem.id, false);
          }

          FMODEventInstance_pl_craft.start();
          PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Build);
        }
        else
        {
          FMODEventInstance_pl_craft_cannot.start();
          PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Error);
        }

      }
    }
  }
  public void StoreOpened() {
    // The store panels are swapped only when the metrics reporter singleton exists.
    if (AppMetricaReporter.Instance)
    {
    
      Planestore.SetActive(false);
      Shopstore.SetActive(true);     
    }
  }

  public void SpawnItemIfNoSpace(BIItem item)
  {
    // Drops the unplaced remainder of a stack as a world pickup at the player's position. The
    // count is handed to the pickup and the item's count is set to zero, so a second call for the
    // same item spawns nothing.
    if (item.count > 0)
    {
      if (item.worldRepresentationPrefab)
      {
        GameObject spawnedWorldObject = Instantiate(item.worldRepresentationPrefab);
        spawnedWorldObject.transform.position = this.transform.position;

        CPickableItem pickable = spawnedWorldObject.GetComponent<CPickableItem> ();
        if (pickable)
        {
          pickable.item.CopyValuesFrom(item);
          pickable.itemId = item.id;
          pickable.itemCount = item.count;
          item.count = 0;
        }
        else
        {
          Debug.LogError("And we spawned not pickable item");
        }
      }
      else
      {
        Debug.LogError("And no prefab to spawn item");
      }
    }
  }
////放置物体
  public void PlaceObjectFromInventoryToWorld()
  {
    // Places the building selected in the backpack building list. That list's selection index is
    // used directly as an index into inventoryBackpack.Content.
    if (uiBuildingInventoryBackpackUI == null)
    {
      return;
    }
    // The selected slot must exist, hold at least one item and be of type Building.
    if ((uiBuildingInventoryBackpackUI.currentSelectionAlt >= 0) && (inventoryBackpack.Content[uiBuildingInventoryBackpackUI.currentSelectionAlt].count > 0) && (inventoryBackpack.Content[uiBuildingInventoryBackpackUI.currentSelectionAlt].itemType == EBIItemType.Building))
    {
      int itemId = inventoryBackpack.Content[uiBuildingInventoryBackpackUI.currentSelectionAlt].id;
      BIItem itemBe = new BIItem(inventoryBackpack.Content[uiBuildingInventoryBackpackUI.currentSelectionAlt]);
      bool canCraft = false;
      // canCraft stays false when the craft prefab has no CWorldObjectBase. The building must also
      // accept the surface color under the marker.
      CWorldObjectBase building = itemBe.craftRepresentationPrefab.GetComponent<CWorldObjectBase>();
      if (building)
      {
        canCraft = building.CheckIfCanBuildOnThisSurface(gameManager.world.GetSurfaceColorAt(buildingMarker.contentTransform.position));
      }
      if (canCraft)
      {
        gameManager.world.CreateObject(inventoryBackpack.Content[uiBuildingInventoryBackpackUI.currentSelectionAlt].craftRepresentationPrefab, buildingMarker.contentTransform, true);
        // Navigation is rebuilt after each placement so movement accounts for the new object.
        gameManager.world.UpdateNavigation();
        itemBe.count = 1;
        // Exactly one item of the stack is removed, taken from a separate copy of the slot's item.
        inventoryBackpack.TakeItem(itemBe, 0);
        uiBuildingInventoryBackpackUI.itemContainer.UpdateUI();

        FMODEventInstance_pl_craft.start();

        gameManager.playerInteraction.LockActions(false);
        gameManager.questDataBase.InformItemPlaced(itemId);

      }
    }
  }

  public void CraftAndPlaceObjectFromInventoryToWorld()
  {
    // When the recipe list is hidden, the player is on the building tab, so the backpack item is
    // placed instead.
    if (!uiPlacementRecepies.gameObject.activeInHierarchy)
    {
      PlaceObjectFromInventoryToWorld();
      return;
    }

    if (uiPlacementRecepies == null)
    {
      return;
    }
    if (uiPlacementRecepies.currentSelectionAlt >= 0)
    {
      // Accepts Building, Recipe or AutoRecipe entries. The ingredient check below decides whether
      // anything is built.
      if (((inventoryRecepies.Content[uiPlacementRecepies.currentSelectionAlt].itemType == EBIItemType.Building)) || ((inventoryRecepies.Content[uiPlacementRecepies.currentSelectionAlt].itemType == EBIItemType.Recipe))||(inventoryRecepies.Content[uiPlacementRecepies.currentSelectionAlt].itemType == EBIItemType.AutoRecipe))
      {
        BIItem selectedItem = inventoryRecepies.Content[uiPlacementRecepies.currentSelectionAlt];
        if (selectedItem == null)
        {
          return;
        }
        BIItemIngridient[] ingridients = selectedItem.craftingIngridients;
        if (ingridients == null || ingridients.Length == 0)
        {
          return;
        }

        bool canc = true;
        for (int i = 0; i < ingridients.Length; i++)
        {
          BIItem item = collection.GetItemById(ingridients[i].id);
          item.count = ingridients[i].count;
          if (!inventoryBackpack.CheckIfHasItem(item))
          {
            canc = false;
          }
        }

        if (canc)
        {
          BIItem itemBe = collection.GetItemById(selectedItem.idCraft);
          itemBe.count = 1;
          // Here canCraft defaults to true: a prefab without CWorldObjectBase skips the surface
          // check.
          bool canCraft = true;
          bool noNeedToSaveOnMap = false;
          int itemId = itemBe.id;
          CWorldObjectBase building = itemBe.craftRepresentationPrefab.GetComponent<CWorldObjectBase>();
          if (building)
          {
            canCraft = building.CheckIfCanBuildOnThisSurface(gameManager.world.GetSurfaceColorAt(buildingMarker.contentTransform.position));
            noNeedToSaveOnMap = building.noNeedToSaveOnMap;
          }
          // Placement also needs the marker not to be blocked, a check
          // PlaceObjectFromInventoryToWorld does not make.
          if (canCraft && !buildingMarker.isBlocked)
          {
            // Buildings flagged noNeedToSaveOnMap are only instantiated at the marker's position;
            // all others go through world.CreateObject with the marker's transform.
            if (noNeedToSaveOnMap)
            {
              GameObject spawnedBuilding = Instantiate(itemBe.craftRepresentationPrefab);
              spawnedBuilding.transform.position = buildingMarker.contentTransform.position;
            }
            else
            {
              gameManager.world.CreateObject(itemBe.craftRepresentationPrefab, buildingMarker.contentTransform, true);
            }
            gameManager.world.UpdateNavigation();
            gameManager.questDataBase.InformItemPlaced(itemId);

            FMODEventInstance_pl_build.start();
            PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Build);
            // Ingredients are removed only after the object is placed, so a blocked or unsuitable
            // spot costs nothing.
            for (int i = 0; i < ingridients.Length; i++)
            {
              BIItem item = collection.GetItemById(ingridients[i].id);
              item.count = ingridients[i].count;
              inventoryBackpack.TakeItem(item, 0);
            }
          }

        }
        // The recipe info and list are refreshed whether or not anything was built.
        uiPlacementRecepies.SelectionInfoUpdate();
        uiPlacementRecepies.itemContainer.UpdateUI();
      }
    }
  }

  /// <summary>
  /// Builder mode turns on color correction, moves the build camera to the main camera's position
  /// and swaps to it, and hides both joysticks. Leaving builder mode reverses all of this.
  /// </summary>
  private void SwitchToBuilderMode(bool isInBm)
  {
    ColorCorrectionCurves colorEfcts = gameManager.playerCamera.GetComponent<ColorCorrectionCurves>();
    if (colorEfcts != null)
    {
      colorEfcts.enabled = isInBm;
    }

    if (isInBm)
    {
      gameManager.playerCameraBuild.transform.position = gameManager.playerCamera.transform.position;
      gameManager.playerCameraBuild.gameObject.SetActive(true);
      gameManager.playerCamera.gameObject.SetActive(false);

      uiJoystick.SetActive(false);
      uiJoystick2.SetActive(false);
    }
    else
    {
      gameManager.playerCameraBuild.gameObject.SetActive(false);
      gameManager.playerCamera.gameObject.SetActive(true);
      uiJoystick.SetActive(true);
      uiJoystick2.SetActive(true);
     
    }

    // Every object tagged BuildableItem is told the new mode each time. Unity throws if that tag
    // is not defined in the project.
    GameObject[] buildingObjects = GameObject.FindGameObjectsWithTag("BuildableItem");
    for (int i = 0; i < buildingObjects.Length; i++)
    {
      CBuildableItem buildingObject = buildingObjects[i].GetComponent<CBuildableItem>();
      if (buildingObject)
      {
        buildingObject.InBuilderMode(isInBm);
      }
    }
  }

  void ClickReporter(string s ) {

    // Maps a click message to an action: openChest opens the container panel, picklockChest starts
    // lock-picking, and any other string is ignored.
    if (s.Equals("openChest")) {
      OpenInventoryContainer();
    }
    else if (s.Equals("picklockChest")) {
      OpenLockPick();
    }
  }


  /// <summary>
  /// Hides the movement, pick and options controls, shows the lock-pick UI and sets raftLock. The
  /// help overlay appears until LockerHelpNoNeed stores 1 under LockerHelp.
  /// </summary>
  public void OpenLockPick()
  {
    uiWalkButton.gameObject.SetActive(false);
    uiPickButton.gameObject.SetActive(false);
    locker.gameObject.SetActive(true);
    gameManager.OptionsButton.SetActive(false);
    gameManager.playerControlUI.SetActive(false);
    uiLocker.gameObject.SetActive(true);
    gameManager.playerInteraction.raftLock = true;

    if(PlayerPrefs.GetInt("LockerHelp",0)==0) {
      CGameManager.manager.uiLockerHelp.SetActive(true);
    }
  }

  public void LockerHelpNoNeed() {
    PlayerPrefs.SetInt("LockerHelp",1);
  }

  public void CloseLockPick() {
    gameManager.OptionsButton.SetActive(true);
    gameManager.playerControlUI.SetActive(true);
    // The pick button is not restored here; the proximity coroutine turns it back on within 0.3 s
    // if something is in range.
    uiWalkButton.gameObject.SetActive(true);
    locker.gameObject.SetActive(false);
    uiLocker.gameObject.SetActive(false);
    gameManager.playerInteraction.raftLock = false;
  }
  /// <summary>
  /// Same teardown as CloseLockPick, plus it releases the action lock and unlocks the target chest
  /// if one is set.
  /// </summary>
  public void LockUnlocked()
  {
    gameManager.OptionsButton.SetActive(true);
    gameManager.playerControlUI.SetActive(true);
    uiWalkButton.gameObject.SetActive(true);
    locker.gameObject.SetActive(false);
    uiLocker.gameObject.SetActive(false);
    gameManager.playerInteraction.LockActions(false);
    if (chestToOpenWithLocker)
    {
      chestToOpenWithLocker.UnlockChest();
    }
    gameManager.playerInteraction.raftLock = false;
  }
  public void UseItemInQuickslot(RectTransform re)
  {
    // Works on a new BIItem filled from the selected quickbar stack, so setting count to 1 below
    // describes the amount to take rather than changing the slot's item.
    BIItem selectedItem = new BIItem();
    selectedItem.CopyValuesFrom(inventoryQuickbar.GetSelectedItem());
    if (selectedItem == null || selectedItem.itemType == EBIItemType.Quest)
    {
      return;
    }

    // An item with note text longer than one character also opens the note window, whatever its
    // type.
    if (selectedItem.textNote.Length > 1)
    {
      gameManager.uiNoteText.text = selectedItem.textNote;
      gameManager.uiNote.SetActive(true);
    }

    if (selectedItem.itemType == EBIItemType.Building)
    {
      // A building opens placement and goes straight to the placing tab.
      OpenPlacement();
      SwitchToPlacingInPlacementMenu();
    }
    else if (selectedItem.itemType == EBIItemType.Food)
    {
      if (selectedItem.count > 0)
      {
        // With count set to 1, exactly one item is eaten; its heal, food and water values are
        // applied, and it is taken from the selected quickbar slot.
        selectedItem.count = 1;
        gameManager.playerStats.Heal(selectedItem.healAmount);
        gameManager.playerStats.Eat(selectedItem.foodAmount);
        gameManager.playerStats.Water(selectedItem.waterAmount);
        inventoryQuickbar.TakeItem(selectedItem, inventoryQuickbar.uiContainer.currentSelection);
        // A positive foodAmount plays the eat sound; anything else is treated as drinking.
        if (selectedItem.foodAmount > 0)
        {
          FMODEventInstance_pl_eat.start();
          PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Eat);
        }
        else
        {
          FMODEventInstance_pl_drink.start();
          PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Drink);
        }


        // Some food leaves an item behind, given by the id in itemSpawnAfterEat. One of it goes to
        // the backpack, and if that does not fit, it is dropped at the player's position as a
        // pickup.
        if (selectedItem.itemSpawnAfterEat > 0)
        {
          BIItem spawnedItem = new BIItem();
          spawnedItem.CopyValuesFrom(gameManager.objectsCollection.GetItemById(selectedItem.itemSpawnAfterEat));
          spawnedItem.count = 1;
          inventoryBackpack.PutItem(spawnedItem);
          if (spawnedItem.count > 0)
          {
            GameObject spawnedWorldObject = Instantiate(spawnedItem.worldRepresentationPrefab);
            spawnedWorldObject.transform.position = gameManager.playerObjectTransform.position;
            CPickableItem pickable = spawnedWorldObject.GetComponent<CPickableItem>();
            if (pickable)
            {
              pickable.itemCount = spawnedItem.count;
              pickable.itemId = spawnedItem.id;
            }
          }
        }
      }
    }
    else if (selectedItem.itemType == EBIItemType.Recipe || selectedItem.itemType == EBIItemType.AutoRecipe)
    {
      // A recipe item is moved from the quickbar into the recipe container, and a floating text
      // shows the recipe's raw name, which is not localized.
      selectedItem.count = 1;
      inventoryQuickbar.TakeItem(selectedItem, inventoryQuickbar.uiContainer.currentSelection);


      inventoryRecepies.PutItem(selectedItem);

      FloatingTextController.CreateFloatingText("+ Изучен рецепт " + selectedItem.name, new Vector2(re.transform.position.x +150,re.transform.position.y));
    }
  }

  /// <summary>
  /// Static, so the pending reward choice is shared by every instance and survives until the next
  /// call overwrites it.
  /// </summary>
  public static int ad_idx = 0;
//激励视频的广告对接方法，idx代表一个不同ui界面中的不同广告弹出，我们可以自行设置
public void aaaaa(int i)
  {

    // ad_idx must be stored before PlayVideo, because WatchVideoSuc takes no argument and reads it
    // to pick the reward.
    Debug.Log("jingguokanguanggao=============="+"i====="+i);
    ad_idx = i;
    CytarenSdk.PlayVideo(WatchVideoSuc);
  }
// 调用了激励视频的广告的方法
  public void WatchVideoSuc()
  {

    // Applies the reward for the index stored in ad_idx.
    WatchTVToGetSomeThing(ad_idx);
  }
// 调用了激励视频的广告的方法
  public void WatchTVToGetSomeThing(int i)
  {
    // 1 heals 100, 2 adds 100 food, and every other value, including 0, adds 100 water.
    switch (i)
    {
      case 1:
        gameManager.playerStats.Heal(100);
        break;
      case 2:
        gameManager.playerStats.Eat(100);
        break;
      default:
        gameManager.playerStats.Water(100);
        break;
    }
  }



  /// <summary>
  /// Same handling as UseItemInQuickslot, but for the backpack selection, with an extra branch that
  /// moves weapons to the quickbar.
  /// </summary>
  public void UseItemInBackpack(RectTransform re)
  {
    BIItem selectedItem = new BIItem();
    selectedItem.CopyValuesFrom(inventoryBackpack.GetSelectedItem());
    if (selectedItem == null || selectedItem.itemType == EBIItemType.Quest)
    {
      return;
    }

    if (selectedItem.textNote.Length > 1)
    {
      gameManager.uiNoteText.text = selectedItem.textNote;
      gameManager.uiNote.SetActive(true);
    }

    if (selectedItem.itemType == EBIItemType.Building)
    {
      OpenPlacement();
      SwitchToPlacingInPlacementMenu();
      // The selection is refreshed after the placement lists are reloaded.
      uiBuildingInventoryBackpackUI.itemContainer.UpdateSelection();
    }
    else if (selectedItem.itemType == EBIItemType.Food)
    {
      if (selectedItem.count > 0)
      {
        selectedItem.count = 1;
        gameManager.playerStats.Heal(selectedItem.healAmount);
        gameManager.playerStats.Eat(selectedItem.foodAmount);
        gameManager.playerStats.Water(selectedItem.waterAmount);
        inventoryBackpack.TakeItem(selectedItem, inventoryBackpack.uiContainer.currentSelection);

        if (selectedItem.foodAmount > 0)
        {
          FMODEventInstance_pl_eat.start();
          PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Eat);
        }
        else
        {
          FMODEventInstance_pl_drink.start();
          PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Drink);
        }

        
        if (selectedItem.itemSpawnAfterEat > 0)
        {
          BIItem spawnedItem = new BIItem();
          spawnedItem.CopyValuesFrom(gameManager.objectsCollection.GetItemById(selectedItem.itemSpawnAfterEat));
          spawnedItem.count = 1;
          inventoryBackpack.PutItem(spawnedItem);
          if (spawnedItem.count > 0)
          {
            GameObject spawnedWorldObject = Instantiate(spawnedItem.worldRepresentationPrefab);
            spawnedWorldObject.transform.position = gameManager.playerObjectTransform.position;
            CPickableItem pickable = spawnedWorldObject.GetComponent<CPickableItem>();
            if (pickable)
            {
              pickable.itemCount = spawnedItem.count;
              pickable.itemId = spawnedItem.id;
            }
          }
        }
      }
    }
    else if (selectedItem.itemType == EBIItemType.Recipe || selectedItem.itemType == EBIItemType.AutoRecipe)
    {
      selectedItem.count = 1;
      inventoryBackpack.TakeItem(selectedItem, inventoryBackpack.uiContainer.currentSelection);

      inventoryRecepies.PutItem(selectedItem);
      FloatingTextController.CreateFloatingText("+ Изучен рецепт "+selectedItem.name, new Vector2(re.transform.position.x + 25, re.transform.position.y));
    }
    else if (selectedItem.itemType == EBIItemType.Weapon)
    {
      // The weapon is taken out of the backpack and put on the quickbar. PutItem writes the slot
      // it used into emptySpaceInQuickslot, which stays -1 when no slot took it, and a used slot
      // becomes the selected one.
      int emptySpaceInQuickslot = -1;
      inventoryBackpack.TakeItem(selectedItem, inventoryBackpack.uiContainer.currentSelectionAlt);

      inventoryQuickbar.PutItem(selectedItem, ref emptySpaceInQuickslot);
      if (emptySpaceInQuickslot >= 0)
      {
        inventoryQuickbar.uiContainer.DeselectOther(emptySpaceInQuickslot);
        inventoryQuickbar.UpdateUI();
        inventoryQuickbar.UpdateSelection();
      }
      // If the weapon did not fit, it is swapped with the currently selected quickbar item: that
      // item goes to the backpack and the weapon takes its slot. With no usable selection, the
      // weapon goes back to the backpack.
      if (selectedItem.count > 0)
      {
        BIItem takenFromQuickslot = new BIItem();
        takenFromQuickslot.CopyValuesFrom(inventoryQuickbar.GetSelectedItem());
        if (takenFromQuickslot.count > 0 && inventoryQuickbar.uiContainer.currentSelectionAlt > -1)
        {
          inventoryQuickbar.TakeItem(takenFromQuickslot, inventoryQuickbar.uiContainer.currentSelectionAlt);
          inventoryQuickbar.PutItem(selectedItem, inventoryQuickbar.uiContainer.currentSelectionAlt);
          inventoryBackpack.PutItem(takenFromQuickslot);
          inventoryQuickbar.uiContainer.DeselectOther(inventoryQuickbar.uiContainer.currentSelectionAlt);
          inventoryQuickbar.UpdateUI();
          inventoryQuickbar.UpdateSelection();
        }
        else
        {
          inventoryBackpack.PutItem(selectedItem);
        }
      }
    }
  }

  public void CloseStorageContainer()
  {
    // Only plays the close sound, with the Open_storage positional type; hiding the panel is left
    // to the caller.
    FMODEventInstance_env_close_storage.start ();
    PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Open_storage);
  }

  /// <summary>
  /// Releases the three input locks and plays the close sound; the panels are not hidden here.
  /// </summary>
  public void CloseInventory()
  {

      
    c_interaction.LockActions(false);
    c_interaction.LockMouse(false);
    c_interaction.LockMouseRaycast(false);
   
    FMODEventInstance_env_close_backpack.start();
      PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.OpenClose_BackPack);

    
 }
  /// <summary>
  /// Drops the whole selected backpack stack at the player's position. Quest items, empty slots and
  /// items without a world model stay in the backpack.
  /// </summary>
  public void DropItemFromBackpack()
  {
    BIItem selectedItem = new BIItem();
    selectedItem.CopyValuesFrom(inventoryBackpack.GetSelectedItem());
    if (selectedItem == null || selectedItem.itemType == EBIItemType.Quest)
    {
      return;
    }
    if (inventoryBackpack.uiContainer.currentSelection >= 0
            && selectedItem.count > 0 && selectedItem.worldRepresentationPrefab != null)
    {
      // The whole slot is cleared, and the pickup gets the full count and a copy of the item's
      // values, so picking it up restores the same stack.
      inventoryBackpack.ClearItem(inventoryBackpack.uiContainer.currentSelection);
      inventoryBackpack.UpdateUI();

      GameObject spawnedWorldObject = Instantiate(selectedItem.worldRepresentationPrefab);
      spawnedWorldObject.transform.position = this.transform.position;
      CPickableItem pickable = spawnedWorldObject.GetComponent<CPickableItem>();
      if (pickable != null)
      {
        pickable.itemCount = selectedItem.count;
        pickable.item.CopyValuesFrom(selectedItem);
        pickable.item.count = pickable.itemCount;
      }
      FMODEventInstance_drop_item.start();
      PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Drop_item);
    }
    // The message is logged whenever the item has no world model, even though the drop was
    // skipped.
    if (selectedItem.worldRepresentationPrefab == null)
    {
      Debug.Log("There is no world representation model to drop this item!");
    }
  }
  /// <summary>
  /// Removes the whole selected stack. Like dropping, this needs a selection, a positive count and
  /// a world model, so items without one cannot be destroyed.
  /// </summary>
  public void DestroyItemFromBackpack()
  {
    BIItem selectedItem = new BIItem();
    selectedItem.CopyValuesFrom(inventoryBackpack.GetSelectedItem());
    if (selectedItem == null || selectedItem.itemType == EBIItemType.Quest)
    {
      return;
    }
    if (inventoryBackpack.uiContainer.currentSelection >= 0
            && selectedItem.count > 0 && selectedItem.worldRepresentationPrefab != null)
    {
      inventoryBackpack.ClearItem(inventoryBackpack.uiContainer.currentSelection);
      inventoryBackpack.UpdateUI();

      FMODEventInstance_destroy_item.start();
      PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.Destroy_item);
    }
  }

  public void TakeAllFromContainer()
  {
    if (nearestContainer != null)
    {
      // The pickup sound plays only when the container's first slot holds something.
      if (nearestContainer.Content[0].count > 0) {
      FMODEventInstance_env_open_backpack.start ();
      PointSoundManager.Instance.PlaySoundAtPoint(this.transform.position, TypeOfSound.OpenClose_BackPack);
     }


      // Slots are moved in order. A slot that fits completely ends at count 0 and is cleared, and
      // the first slot with a remainder stops the pass. For example, [5 wood, empty, 3 stone] with
      // room for only 2 stone clears slots 0 and 1, then stops at slot 2 with 1 stone left.
      for (int i = 0; i < nearestContainer.Content.Length; i++)
      {
        inventoryBackpack.PutItem(nearestContainer.Content[i]);
        if (nearestContainer.Content[i].count != 0)
        {
          break;
        }
        else
        
        nearestContainer.ClearItem(i);

      }

      // A second pass tries the quickbar with whatever is left, following the same clear-or-stop
      // rule.
      for (int i = 0; i < nearestContainer.Content.Length; i++)
      {
        inventoryQuickbar.PutItem(nearestContainer.Content[i]);
        if (nearestContainer.Content[i].count != 0)
        {
          break;
        }
        else

          nearestContainer.ClearItem(i);

      }
      nearestContainer.UpdateUI();
      inventoryBackpack.UpdateUI();
      // OpenInventoryCraft toggles, so this closes the inventory if it is already open.
      OpenInventoryCraft();
    }
  }

  IEnumerator CheckForInteractiveObjectsAround(float timer)
  {
    yield return new WaitForSeconds (timer);
    // Any collider on the interactive layers within the player's pick radius shows the pick
    // button.
    Collider[] allOverlappingColliders = Physics.OverlapSphere(transform.position, gameManager.playerInteraction.itemPickRadius, interactiveLayerMask);
    if (allOverlappingColliders.Length > 0)
    {
      uiPickButton.SetActive(true);
    }
    else
    {
      uiPickButton.SetActive(false);
    }

    // Each run starts the next one 0.3 s later, so the check keeps repeating for as long as this
    // component runs coroutines.
    StartCoroutine(CheckForInteractiveObjectsAround(0.3f));


  }

  /// <summary>
  /// Fills the reward container. When the reward window is already open, new rewards are appended
  /// after the filled slots instead of replacing them.
  /// </summary>
  public void AddRewardAndShow(System.Collections.Generic.List<BIItem> rewards)
  {
    int rewardShift = 0;
    if (uiQuestRewards.activeInHierarchy)
    {
      foreach(var item in inventoryReward.Content)
      {
        if (item.count > 0)
        {
          rewardShift++;
        }
      }
    }

    int rc = rewards.Count;
    // Slots from rewardShift onward are overwritten with rewards or cleared. For example, with 6
    // slots, 2 already filled and 3 new rewards, the loop runs k = 0..3: slots 2, 3 and 4 get the
    // rewards and slot 5 is cleared. Rewards beyond the free slots are dropped.
    for (int k = 0; k < inventoryReward.Content.Length - rewardShift; k++)
    {
      if (rc > k)
      {
        inventoryReward.Content[k + rewardShift].CopyValuesFrom(rewards[k]);
      }
      else
      {
        inventoryReward.Content[k + rewardShift].Clear();
      }
    }
    inventoryReward.UpdateUI();

    uiQuestRewards.SetActive(true);
  }

}
