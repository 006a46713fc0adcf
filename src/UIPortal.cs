/*
 * Drives the portal panel: it keeps a pool of list rows, fills them with the portals of the chosen
 * tab (main portals or dungeons), tracks which row is selected and either teleports the player or
 * enters a dungeon for it. Initialize must run first, because it creates the row list that Show
 * and ShowInBossStage grow through InstanceItems before they pick the current portal and redraw.
 * Rows, selection and the current portal all feed RefreshPortalList, which every tab switch,
 * selection change or portal toggle ends by calling. On the dungeon tab, RefreshDungeonInfo also
 * fills the requirement and reward slots for the selected row.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPortal : NewUIBase
{
	private const int MIN_PORTAL_ENTRYS_COUNT = 5;

	public UIPanel uiPanel;

	public PortalController portalController;

	public UIScrollView portalList;

	public Transform listFirstPos;

	public float listOffset;

	public GameObject portalEntryPrefab;

	public UISprite imgCrystal;

	public UIInput inputField;

	/// <summary>
	/// Portal the panel was opened for, found by key in Show or taken from the dungeon list in
	/// ShowInBossStage. It is left out of the rows, decides whether the other portals count as
	/// reachable, and receives renames from the input field.
	/// </summary>
	private PortalInfo currentPortalInfo;

	/// <summary>
	/// Row pool. It only ever grows, so rows left over from a longer list are hidden by
	/// RefreshPortalList rather than destroyed.
	/// </summary>
	private List<UIPortalEntry> uiPortalEntrys;

	public GameObject portalState;

	public GameObject dungeonDescription;

	public UISprite mainBackground;

	public UISprite mainTitle;

	public UISprite dungeonBackground;

	public UISprite dungeonTitle;

	public UIButton btDungeonTab;

	public UILabel txtDungeonDescription;

	public UILabel txtDungeonLevelLimited;

	public GameObject objNormalRewards;

	public GameObject objCoinRewards;

	public NewUIItemPackageEntry[] dungeonRequirements;

	public NewUIItemPackageEntry[] dungeonRewards;

	public UILabel coinRewards;

	public string normalTabSpriteName;

	public string highLightTabSpriteName;

	public string normalMainTitleSpriteName;

	public string highLightMainTitleSpriteName;

	public string normalDungeonTitleSpriteName;

	public string highLightDungeonTitleSpriteName;

	private PortalType portalType;

	/// <summary>
	/// List index of the dungeon last entered through TransportTo. ShowInBossStage reads it back to
	/// find the current portal.
	/// </summary>
	private int dungeonPortalIndex;

	/// <summary>
	/// Index into uiPortalEntrys of the highlighted row, or -1 when nothing is selected. Each Show
	/// and each tab switch resets it to -1.
	/// </summary>
	private int currentSelectedIndex;

	public GameObject buttonMask;

	public GameObject itemListButtonMask;

	public  UISprite  imgPortalState;
    public  UISprite  imgPortalEnter;
    public  UISprite  imgPortalEnterTitle;
    public  UISprite  imgTabDungeon;
    public  UISprite  imgDungeonTitle;
	public void ChangePortalState()
	{
		// Toggling is blocked in the boss stage. An active portal is dismantled into one amethyst
		// ore only when the capacity check returns zero or less, which is read here as room for
		// that ore; otherwise a package-full message is shown and the portal stays.
		if (!MonoInstance<World>.instance.isInBossStage)
		{
			ItemPackage itemPackage = MonoInstance<World>.instance.itemPackage;
			if (currentPortalInfo.isActive)
			{
				if (itemPackage.CheckPackageCapacityForAddItem(Item.amethystOre.id, 1) <= 0)
				{
					portalController.Destroy(currentPortalInfo.key, BlockType.PortalBase);
					itemPackage.AddItem(Item.amethystOre.id, 1, -1);
				}
				else
				{
					MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_package_full"]);
				}
			}
			else
			{
				portalController.TryCreate(currentPortalInfo.key);
			}
			// Redraws so the crystal icon and the reachability of the other rows follow the new
			// active state.
			RefreshPortalList();
		}
	}

	private void ClearDungeonInfo()
	{
		string empty = string.Empty;
		txtDungeonLevelLimited.text = empty;
		txtDungeonDescription.text = empty;
		NGUITools.SetActive(objCoinRewards, false);
		for (int i = 0; i < dungeonRequirements.Length; i++)
		{
			dungeonRequirements[i].Hide();
		}
		for (int j = 0; j < dungeonRewards.Length; j++)
		{
			dungeonRewards[j].Hide();
		}
	}

	public int CurrentSelected()
	{
		return currentSelectedIndex;
	}

	public void EnterCurrentSelectedPortal()
	{
		if (currentSelectedIndex < 0)
		{
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_portal_not_select"]);
			return;
		}
		// Because the row is looked up by loop, an index past the pooled rows does nothing. An
		// inactive row gives a tab-specific error. Otherwise the row's stored list index is passed
		// on, not its row position, because rows skip entries.
		for (int i = 0; i < uiPortalEntrys.Count; i++)
		{
			if (i == currentSelectedIndex)
			{
				if (!uiPortalEntrys[i].isActived)
				{
					if (portalType == PortalType.Main)
					{
						MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_portal_unative"]);
					}
					else
					{
						MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_dungeon_unsatisfied"]);
					}
					break;
				}
				TransportTo(uiPortalEntrys[i].index);
				break;
			}
		}
	}

	public PortalType GetCurrentPortalType()
	{
		return portalType;
	}

	/// <summary>
	/// Requires at least one row, so InstanceItems must have run.
	/// </summary>
	public UIPortalEntry GetFirstPortalEntry()
	{
		return uiPortalEntrys[0];
	}

	/// <summary>
	/// Must be called before any Show, since it creates the row list and registers OnInputFinished
	/// for rename submits.
	/// </summary>
	public void Initialize(PortalController portalController)
	{
		uiPortalEntrys = new List<UIPortalEntry>();
		this.portalController = portalController;
		inputField.onSubmit.Add(new EventDelegate(OnInputFinished));
	}

	private void InstanceItems()
	{
		// Rows are sized for the longer of the two tab lists, so a tab switch never needs new
		// rows.
		List<PortalInfo> mainList = portalController.GetPortalList(PortalType.Main);
		List<PortalInfo> dungeonList = portalController.GetPortalList(PortalType.Dungeon);
		int portalCount = mainList.Count;
		if (portalCount < dungeonList.Count)
		{
			portalCount = dungeonList.Count;
		}
		int newRowCount = 0;
		if (uiPortalEntrys.Count < portalCount)
		{
			// The pool grows to the next multiple of five above the portal count. With 0 rows and
			// 7 portals, (7/5+1)*5-0 gives 10 rows. With 10 rows and 12 portals it adds 5. With 0
			// rows and 10 portals it gives 15, one spare set past an exact multiple.
			newRowCount = (portalCount / 5 + 1) * 5 - uiPortalEntrys.Count;
		}
		int count = uiPortalEntrys.Count;
		for (int i = 0; i < newRowCount; i++)
		{
			GameObject gameObject = NGUITools.AddChild(portalList.gameObject, portalEntryPrefab);
			// New rows continue the column after the existing ones, each listOffset further along
			// y from listFirstPos.
			gameObject.transform.localPosition = listFirstPos.localPosition + new Vector3(0f, listOffset * (float)(i + count), 0f);
			UIPortalEntry component = gameObject.GetComponent<UIPortalEntry>();
			component.uiPortal = this;
			uiPortalEntrys.Add(component);
		}
	}

	public bool IsActived()
	{
		return currentPortalInfo.isActive;
	}

	private void OnInputFinished()
	{
		// The name buffer is cleared and refilled in place, so every holder of this same name
		// object sees the rename.
		currentPortalInfo.name.Length = 0;
		currentPortalInfo.name.Append(inputField.value);
	}

	private void RefreshDungeonInfo()
	{
		if (currentSelectedIndex >= 0)
		{
			// The row's stored index points into the current tab's portal list. Anything that is
			// not a DungeonPortalInfo, or that has no dungeon info, leaves the panel unchanged.
			int index = uiPortalEntrys[currentSelectedIndex].index;
			DungeonPortalInfo dungeonPortalInfo = portalController.GetPortalList(portalType)[index] as DungeonPortalInfo;
			if (dungeonPortalInfo != null)
			{
				DungeonInfo dungeonInfo = dungeonPortalInfo.dungeonInfo;
				if (dungeonInfo != null)
				{
					txtDungeonDescription.text = dungeonInfo.description;
					txtDungeonLevelLimited.text = dungeonInfo.levelLimit.ToString();
					// Only as many slots as both the recipe and the UI allow are filled, and extra
					// slots are hidden. Each label ends as owned/required, so 3 owned of 5 needed
					// reads 3/5.
					int num = Mathf.Min(dungeonInfo.consumableItems.Count, dungeonRequirements.Length);
					for (int i = 0; i < dungeonRequirements.Length; i++)
					{
						if (i < num)
						{
							dungeonRequirements[i].Show();
							dungeonRequirements[i].txtNum.text = dungeonInfo.consumableItems[i].count.ToString();
							dungeonRequirements[i].txtNum.text = MonoInstance<World>.instance.itemPackage.GetItemCount(dungeonInfo.consumableItems[i].id) + "/" + dungeonInfo.consumableItems[i].count.ToString();
							dungeonRequirements[i].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[dungeonInfo.consumableItems[i].id];
						}
						else
						{
							dungeonRequirements[i].Hide();
						}
					}
					// A positive coin reward replaces the item reward panel entirely. Otherwise up
					// to dungeonRewards.Length unique drop icons are shown.
					if (dungeonInfo.coinRewards > 0)
					{
						NGUITools.SetActive(objCoinRewards, true);
						NGUITools.SetActive(objNormalRewards, false);
						coinRewards.text = "x" + dungeonInfo.coinRewards;
					}
					else
					{
						NGUITools.SetActive(objCoinRewards, false);
						NGUITools.SetActive(objNormalRewards, true);
						num = Mathf.Min(dungeonInfo.uniqueDropoutItemIDs.Count, dungeonRewards.Length);
						for (int j = 0; j < dungeonRewards.Length; j++)
						{
							if (j < num)
							{
								dungeonRewards[j].Show();
								dungeonRewards[j].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[dungeonInfo.uniqueDropoutItemIDs[j]];
							}
							else
							{
								dungeonRewards[j].Hide();
							}
						}
					}
				}
			}
		}
		else
		{
			ClearDungeonInfo();
		}
	}

	private void RefreshPortalList()
	{
		// Walks two cursors: i over rows and num over portals. When the portal at num is the
		// current one or inactive, num advances and i-- makes the same row try the next portal.
		// With portals [current, inactive B, active C] and five rows, row 0 skips two entries and
		// shows C with index 2, and rows 1-4 are hidden. currentPortalInfo must be set before this
		// runs.
		List<PortalInfo> list = portalController.GetPortalList(portalType);
		int num = 0;
		for (int i = 0; i < uiPortalEntrys.Count; i++)
		{
			if (num < list.Count)
			{
				if (list[num] == currentPortalInfo)
				{
					num++;
					i--;
					continue;
				}
				if (!list[num].isActive)
				{
					num++;
					i--;
				}
				else if (portalType == PortalType.Main)
				{
					// Main portals count as reachable only while the current portal is active.
					// Dungeons also need CheckDungeonPortalState to pass.
					uiPortalEntrys[i].ResetPortal(num, list[num++].name.ToString(), currentPortalInfo.isActive, i == currentSelectedIndex);
				}
				else
				{
					uiPortalEntrys[i].ResetPortal(num, list[num].name.ToString(), portalController.CheckDungeonPortalState(list[num]) && currentPortalInfo.isActive, i == currentSelectedIndex);
					num++;
				}
			}
			else
			{
				uiPortalEntrys[i].Hide();
			}
		}
		// The header reflects the current portal: the crystal is visible only when it is active,
		// and the name field is reset to its stored name.
		imgCrystal.enabled = currentPortalInfo.isActive;
		inputField.defaultText = currentPortalInfo.name.ToString();
		inputField.value = currentPortalInfo.name.ToString();
		inputField.label.text = currentPortalInfo.name.ToString();
		uiPanel.RebuildAllDrawCalls();
	}

	private void RefreshPortalList(Vector3i key)
	{
		// Searches the current tab's list by key; Show sets that tab to Main first. If no portal
		// matches, the interface closes instead of drawing.
		currentPortalInfo = null;
		List<PortalInfo> list = portalController.GetPortalList(portalType);
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].key == key)
			{
				currentPortalInfo = list[i];
				break;
			}
		}
		if (currentPortalInfo == null)
		{
			MonoInstance<GameSceneController>.instance.HidePortalInterface();
		}
		else
		{
			RefreshPortalList();
		}
	}

	public void SetSelect(UIPortalEntry portalEntry)
	{
		MonoInstance<AudioManager>.instance.PlayButtonSound();
		bool flag = false;
		for (int i = 0; i < uiPortalEntrys.Count; i++)
		{
			if (uiPortalEntrys[i] == portalEntry)
			{
				// A refresh happens only when the selection actually changes. Clicking the same
				// row, or passing an entry not in the pool, only plays the sound.
				if (currentSelectedIndex != i)
				{
					flag = true;
				}
				currentSelectedIndex = i;
				break;
			}
		}
		if (flag)
		{
			if (portalType == PortalType.Dungeon)
			{
				RefreshDungeonInfo();
			}
			RefreshPortalList();
		}
	}

	public void Show(Vector3i key)
	{
		btDungeonTab.isEnabled = true;
		inputField.isEnabled = true;
		// Rows are created before the panel is shown, so the list is complete on the first draw.
		InstanceItems();
		Show();
		// During a tutorial with portals still locked, the masks stay and scrolling is disabled
		// until UnlockPortal runs.
		if (!MonoInstance<World>.instance.isTutorial || MonoInstance<TutorialManager>.instance.unlockPortal)
		{
			buttonMask.active = false;
			itemListButtonMask.active = false;
		}
		else
		{
			portalList.enabled = false;
		}
		// Every open resets to the main tab with no selection and the list scrolled back.
		portalType = PortalType.Main;
		mainBackground.spriteName = highLightTabSpriteName;
		mainTitle.spriteName = highLightMainTitleSpriteName;
		dungeonBackground.spriteName = normalTabSpriteName;
		dungeonTitle.spriteName = normalDungeonTitleSpriteName;
		portalList.ResetPosition();
		currentSelectedIndex = -1;
		RefreshPortalList(key);
		NGUITools.SetActive(portalState, true);
		NGUITools.SetActive(dungeonDescription, false);
	}

	public void ShowInBossStage()
	{
		// Renaming and the dungeon tab are disabled, and the current portal is the dungeon entered
		// last. Main rows are therefore judged against that dungeon portal's active state.
		btDungeonTab.isEnabled = false;
		inputField.isEnabled = false;
		InstanceItems();
		Show();
		if (!MonoInstance<World>.instance.isTutorial || MonoInstance<TutorialManager>.instance.unlockPortal)
		{
			buttonMask.active = false;
			itemListButtonMask.active = false;
		}
		portalType = PortalType.Main;
		mainBackground.spriteName = highLightTabSpriteName;
		mainTitle.spriteName = highLightMainTitleSpriteName;
		dungeonBackground.spriteName = normalTabSpriteName;
		dungeonTitle.spriteName = normalDungeonTitleSpriteName;
		portalList.ResetPosition();
		currentSelectedIndex = -1;
		currentPortalInfo = portalController.GetPortalList(PortalType.Dungeon)[dungeonPortalIndex];
		RefreshPortalList();
		NGUITools.SetActive(dungeonDescription, false);
	}

	public void SwitchTab(PortalType type)
	{
		// Choosing the tab that is already active does nothing and keeps the selection. A real
		// switch clears the selection and, on the dungeon tab, empties the info panel until a row
		// is picked.
		if (type != portalType)
		{
			portalType = type;
			if (type == PortalType.Main)
			{
				NGUITools.SetActive(portalState, true);
				NGUITools.SetActive(dungeonDescription, false);
				mainBackground.spriteName = highLightTabSpriteName;
				mainTitle.spriteName = highLightMainTitleSpriteName;
				dungeonBackground.spriteName = normalTabSpriteName;
				dungeonTitle.spriteName = normalDungeonTitleSpriteName;
			}
			else
			{
				NGUITools.SetActive(portalState, false);
				NGUITools.SetActive(dungeonDescription, true);
				mainBackground.spriteName = normalTabSpriteName;
				mainTitle.spriteName = normalMainTitleSpriteName;
				dungeonBackground.spriteName = highLightTabSpriteName;
				dungeonTitle.spriteName = highLightDungeonTitleSpriteName;
				ClearDungeonInfo();
			}
			portalList.ResetPosition();
			currentSelectedIndex = -1;
			RefreshPortalList();
		}
	}

	public void TransportTo(int index)
	{
		if (portalType == PortalType.Main)
		{
			// Lands one unit above the portal block, with a random x and z offset between -0.5 and
			// 1.5.
			Vector3 position = (Vector3)portalController.GetPortalList(portalType)[index].key + new Vector3(Random.Range(-0.5f, 1.5f), 1f, Random.Range(-0.5f, 1.5f));
			MonoInstance<World>.instance.TransportPlayer(position);
			MonoInstance<GameSceneController>.instance.HidePortalInterface();
		}
		else
		{
			// Remembered so ShowInBossStage can find this dungeon's portal again.
			dungeonPortalIndex = index;
			List<PortalInfo> list = portalController.GetPortalList(portalType);
			MonoInstance<World>.instance.EnterBossStage(list[index] as DungeonPortalInfo, index);
			MonoInstance<GameSceneController>.instance.HidePortalInterface();
		}
	}

	public void UnlockPortal()
	{
		// Undoes the tutorial lock applied in Show.
		buttonMask.active = false;
		itemListButtonMask.active = false;
		portalList.enabled = true;
	}
}
