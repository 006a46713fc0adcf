/*
 * Runs the inventory tab, where six shortcut slots come first and the remaining slots are cloned
 * from a prefab into a scroll view, laid out seven to a row. combin builds foodEntrys: slots 0 to
 * 5 come from World's itemPackage and later slots from toolPackage. RefreshPackage then draws each
 * UI entry from the matching foodEntrys slot. Tapping a slot calls SetSelect(entry), which finds
 * its index. Slots 0 to 5 change the shared ItemPackage.IsSelected shortcut, while later slots
 * show the item's attributes and can swap with the selected shortcut. Show runs instancing,
 * clearing, refresh and reselection in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewUITabTool : NewUITabBase
{
	public const int ITEM_COUNT_X = 10;
	public NewUIPackage uiPackage;
	public Transform firstItemPos;
	public Vector2 itemPosOffset;
	public GameObject ojAddItemPackage;
	public GameObject prefabItem;
	public UIPanel scrollViewPanel;
	public UIScrollView itemScrollView;
	public GameObject ojTabItems;
	
	/// <summary>
	/// UI entries by slot index: 0 to 5 are the shortcutPackageItems, and later entries are prefab
	/// clones under the scroll view.
	/// </summary>
	public NewUIItemPackageEntry[] itemEntrys;
	public NewUIItemPackageEntry[] shortPackageItems;
	
	public UIItemName itemName;
	public UILabel itemDescription;
	public UISprite[] itemAttributeTitleArray;
	public UISprite[] itemAttributeArrayFore;
	public UISprite[] itemAttributeArrayBack;
	public string[] attributeNames;

	/// <summary>
	/// Index into itemEntrys of the slot picked in this tab, or -1 when nothing is picked.
	/// </summary>
	public int currentSelect = -1;

	/// <summary>
	/// Set by the first InstanceItems call that does work, so Start and Show together create the
	/// prefab clones only once.
	/// </summary>
	private bool hasInstanceItem = false;

	public GameObject buttonMask;

	/// <summary>
	/// Data for each slot, rebuilt by combin, in the same index order as itemEntrys.
	/// </summary>
	public ItemPackageEntry[] foodEntrys;

	public GameObject ADimg;
	
	public NewUITabTool()
	{
	}

	/// <summary>
	/// Unhighlights the picked slot if one is picked, resets the index to -1 and hides every
	/// attribute row through SetItemSpecific(null).
	/// </summary>
	private void ClearSelect()
	{
		if (currentSelect >= 0)
		{
			itemEntrys[currentSelect].SetUnselected();
		}
		currentSelect = -1;
		SetItemSpecific(null);
	}

	/// <summary>
	/// The array is sized by toolPackage's capacity, and its first six entries are read from
	/// itemPackage instead.
	/// </summary>
	private void combin()
	{
		foodEntrys = new ItemPackageEntry[uiPackage.toolPackage.currentCapacity];
		for (int i = 0; i < uiPackage.toolPackage.currentCapacity; i++)
		{
			if (i < 6)
			{
				foodEntrys[i] = World.instance.itemPackage.GetItemPackageEntry(i);
			}
			else
			{
				foodEntrys[i] = World.instance.toolPackage.GetItemPackageEntry(i);
			}
		}
	}

	/// <summary>
	/// Reads the expand price and money type from itemPackage and opens the purchase confirmation,
	/// passing itemPackage.Expand as the callback.
	/// </summary>
	public void ExpandInventory()
	{
		int expandPrice = World.instance.itemPackage.GetExpandPrice();
		MoneyType expandMoneyType = World.instance.itemPackage.GetExpandMoneyType();
		
		GameSceneController.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_add_inventory"], expandPrice, expandMoneyType, new PurchaseCallBack(World.instance.itemPackage.Expand), JumpType.Inventory);
	}

	/// <summary>
	/// Gives null for any index outside 0 to 61. RefreshPackage treats null as an empty slot and
	/// hides it.
	/// </summary>
	public ItemPackageEntry GetItemPackageEntry(int index)
	{
		if (index >= 0 && index < 62)
		{
			return foodEntrys[index];
		}
		return null;
	}

	public override void InstanceItems()
	{
		// Does nothing until itemPackage exists. After the first pass, hasInstanceItem blocks
		// every later call.
		if (uiPackage.itemPackage != null && !hasInstanceItem)
		{
			hasInstanceItem = true;
			itemEntrys = new NewUIItemPackageEntry[uiPackage.toolPackage.currentCapacity];
			UIPackageItemSelectEvent component;
			// The six shortcut entries already exist in the scene, so they are only referenced
			// here.
			for (int i = 0; i < 6; i++)
			{
				itemEntrys[i] = shortPackageItems[i];
			}
			for (int j = 6; j < uiPackage.toolPackage.currentCapacity; j++)
			{
				GameObject gameObject = NGUITools.AddChild(itemScrollView.gameObject, prefabItem);
				itemEntrys[j] = gameObject.GetComponent<NewUIItemPackageEntry>();
				component = itemEntrys[j].imgBt.GetComponent<UIPackageItemSelectEvent>();
				component.uiTabtool = this;

				// Grid cells and object names count from the first scroll slot. For example, slot
				// 6 becomes "item0" in cell 0.
				int newIndex = j - 6;
				SetItemPos(gameObject.transform, newIndex);
				gameObject.name = "item" + newIndex;
			}
			// At 55 entries the add-slot button is destroyed. Otherwise it is moved to the cell
			// just after the last slot, at index currentCapacity - 6.
			if (itemEntrys.Length == 55)
			{
				Destroy(ojAddItemPackage);
			}
			else
			{
				SetItemPos(ojAddItemPackage.transform, uiPackage.itemPackage.currentCapacity - 6);
			}
		}
	}
	
	/// <summary>
	/// Grows the grid when itemPackage's capacity is larger than the entries built so far. It keeps
	/// the existing entries, clones only the new slots, then refreshes and rebuilds the panel's
	/// draw calls.
	/// </summary>
	public void InstanceNewItems()
	{
		if(itemEntrys.Length < uiPackage.itemPackage.currentCapacity)
		{
			NewUIItemPackageEntry[] tempItemEntrys = new NewUIItemPackageEntry[uiPackage.itemPackage.currentCapacity];
			for(int i = 0; i < itemEntrys.Length; i++)
			{
				tempItemEntrys[i] = itemEntrys[i];
			}
			
			for (int j = itemEntrys.Length; j < uiPackage.itemPackage.currentCapacity; j++)
			{
				GameObject gameObject = NGUITools.AddChild(itemScrollView.gameObject, prefabItem);
				tempItemEntrys[j] = gameObject.GetComponent<NewUIItemPackageEntry>();
				UIPackageItemSelectEvent component = tempItemEntrys[j].imgBt.GetComponent<UIPackageItemSelectEvent>();
				component.uiTabtool = this;
				
				int newIndex = j - 6;
				SetItemPos(gameObject.transform, newIndex);
				gameObject.name = "item" + newIndex;
			}
			
			// Here the add-slot button is removed at 56 entries. Otherwise it is moved to the next
			// free cell, as in InstanceItems.
			if (tempItemEntrys.Length == 56)
			{
				Destroy(ojAddItemPackage);
			}
			else
			{
				SetItemPos(ojAddItemPackage.transform, uiPackage.itemPackage.currentCapacity - 6);
			}
			
			itemEntrys = tempItemEntrys;
			
			RefreshPackage();
			scrollViewPanel.RebuildAllDrawCalls();
		}
	}
	
	/// <summary>
	/// Unhighlights all six shortcut slots. Show calls it before highlighting the one in
	/// ItemPackage.IsSelected.
	/// </summary>
	private void Reflash()
	{
		for (int i = 0; i < 6; i++)
		{
			itemEntrys[i].SetUnselected();
		}
	}

	public void RefreshPackage()
	{
		combin();
		for (int i = 0; i < uiPackage.toolPackage.currentCapacity; i++)
		{
			ItemPackageEntry itemEntry = GetItemPackageEntry(i);
			// A slot is hidden when it has no entry, when its id is negative, or when the icon
			// factory has no sprite name for that id.
			if (itemEntry == null || itemEntry.id < 0)
			{
				itemEntrys[i].Hide();
				continue;
			}
			else if(!string.IsNullOrEmpty(MonoInstance<UIItemIconFactory>.instance.spriteNames[itemEntry.id]))
			{
				itemEntrys[i].Show();
				itemEntrys[i].txtNum.transform.gameObject.SetActive(false);
				itemEntrys[i].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[itemEntry.id];
				
				if (itemEntrys[i].durabilityBar != null)
				{
					// The bar shows only for items that track durability and are worn. For
					// example, durability 30 of 120 sets the bar to 0.25. Full or untracked items
					// hide it.
					if (itemEntry.maxDurability > 0 && itemEntry.maxDurability != itemEntry.durability)
					{
						itemEntrys[i].durabilityBar.Show();
						itemEntrys[i].durabilityBar.SetDurability((float)itemEntry.durability / (float)itemEntry.maxDurability);
					}
					else
					{
						itemEntrys[i].durabilityBar.Hide();
					}
				}
			}
			else
			{
				itemEntrys[i].Hide();
			}
		}
	}
	
	/// <summary>
	/// Places slot index in a grid of seven columns. For example, index 9 gives row 1 and column 2,
	/// so the slot sits at firstItemPos plus (2 * offset.x, 1 * offset.y). The slot's own z is
	/// added to firstItemPos's z.
	/// </summary>
	private void SetItemPos(Transform trans, int index)
	{
		int yIndex = index / 7;
		int xIndex = index % 7;
		trans.localPosition = firstItemPos.localPosition + new Vector3(xIndex * itemPosOffset.x, yIndex * itemPosOffset.y, trans.localPosition.z);
	}

	public void SetItemSpecific(List<ItemSpecific> itemSpecific)
	{
		// A null or empty list hides every attribute row.
		if ((itemSpecific != null) && (itemSpecific.Count != 0))
		{
			for (int i = 0; i < itemSpecific.Count; i++)
			{
				// Items with more attributes than there are rows only show the first
				// itemAttributeArrayBack.Length of them. attributeNames is indexed by specificID
				// to get the title sprite.
				if (i < itemAttributeArrayBack.Length)
				{
					itemAttributeTitleArray[i].enabled = true;
					itemAttributeTitleArray[i].spriteName = attributeNames[itemSpecific[i].specificID];
					itemAttributeArrayBack[i].enabled = true;
					itemAttributeArrayFore[i].fillAmount = itemSpecific[i].fillAmount;
					itemAttributeArrayFore[i].enabled = true;
				}
				uiPanel.RebuildAllDrawCalls();
			}
			// Hides the rows left over after the item's attributes, so a previous item's longer
			// list does not stay visible.
			for (int i = itemSpecific.Count; i < itemAttributeArrayBack.Length; i++)
			{
				bool flag = false;
				itemAttributeArrayFore[i].enabled = flag;
				itemAttributeArrayBack[i].enabled = flag;
				itemAttributeTitleArray[i].enabled = flag;
			}
		}
		else
		{
			for (int i = 0; i < itemAttributeTitleArray.Length; i++)
			{
				itemAttributeTitleArray[i].enabled = false;
			}
			for (int j = 0; j < itemAttributeArrayFore.Length; j++)
			{
				itemAttributeArrayFore[j].enabled = false;
			}
			for (int j = 0; j < itemAttributeArrayBack.Length; j++)
			{
				itemAttributeArrayBack[j].enabled = false;
			}
		}
	}

	/// <summary>
	/// Plays the button sound, then looks the entry up by reference. If the entry is not in
	/// itemEntrys, nothing else happens.
	/// </summary>
	public void SetSelect(NewUIItemPackageEntry itemEntry)
	{
		MonoInstance<AudioManager>.instance.PlayButtonSound();
		for (int i = 0; i < itemEntrys.Length; i++)
		{
			if (itemEntrys[i] == itemEntry)
			{
				SetSelect(i);
				return;
			}
		}
	}

	private void SetSelect(int i)
	{
		if (i < 0)
		{
			ClearSelect();
		}
		else if (i >= 0 && i < 6)
		{
			currentSelect = i;
			// The shortcut choice is stored in the static ItemPackage.IsSelected. The old shortcut
			// is unhighlighted before the new one is marked, and nothing changes if the same slot
			// is tapped again.
			if (ItemPackage.IsSelected != currentSelect)
			{
				if (ItemPackage.IsSelected >= 0)
				{
					itemEntrys[ItemPackage.IsSelected].SetUnselected();
				}
				itemEntrys[currentSelect].SetSelected();
				ItemPackage.IsSelected = i;
			}
		}
		else if (i >= 6)
		{
			currentSelect = i;
			ItemPackageEntry itemPackageEntry = GetItemPackageEntry(i);
			// Shows the attribute list from Item.itemPropertyList for the picked slot, or hides
			// the rows when the slot is empty or the id has no property entry.
			if (itemPackageEntry == null || itemPackageEntry.id < 0 || Item.itemPropertyList[itemPackageEntry.id] == null)
			{
				SetItemSpecific(null);
			}
			else
			{
				SetItemSpecific(Item.itemPropertyList[itemPackageEntry.id].description.specific);
			}
			// When a shortcut slot is already picked, the tapped slot swaps with it through
			// toolPackage.SwitchItem. The playing UI's selection is then updated, any pending drop
			// is canceled, and the grid is redrawn.
			if (currentSelect != -1 && uiPackage.itemPackage.GetItemPackageEntry(currentSelect) != null && ItemPackage.IsSelected >= 0 && ItemPackage.IsSelected < 6)
			{
				uiPackage.toolPackage.SwitchItem(ItemPackage.IsSelected, currentSelect);
				NewUIPlaying._instance.SetSelect(ItemPackage.IsSelected, false);
				World.instance.CancelDropItem();
				RefreshPackage();
			}
		}
	}

	public override void Show()
	{
		SetItemSpecific(null);
		base.Show();
		// Outside the tutorial the button mask is turned off. During the tutorial the mask is left
		// on and scrolling is disabled instead.
		if (!World.instance.isTutorial)
		{
			buttonMask.active = false;
		}
		else
		{
			itemScrollView.enabled = false;
		}
		InstanceItems();
		ClearSelect();
		RefreshPackage();
		itemScrollView.ResetPosition();
		Reflash();
		// After Reflash clears the six shortcut highlights, the slot recorded in
		// ItemPackage.IsSelected is highlighted again and becomes this tab's selection.
		currentSelect = ItemPackage.IsSelected;
		itemEntrys[currentSelect].SetSelected();
	}

	/// <summary>
	/// Builds the grid and the foodEntrys data before the tab is first shown.
	/// </summary>
	private void Start()
	{
		InstanceItems();
		combin();
	}
}
