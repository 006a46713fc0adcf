using UnityEngine;
using UnityEngine.Events;
using FMODUnity;

/// <summary>
/// Fixed-size item array with stacking, partial takes and breakage of worn-out items; every change
/// refreshes the linked UI containers.
/// </summary>
public class BITemContainer : MonoBehaviour { 

	[Header("UI представление контейнера:")]
	public BIUIItemContainer uiContainer;
	public BIUIItemContainer[] uiContainerAlts;

	[Header("Содержимое контейнера, заданное по ID:")]
	public BIITemShort[] DefaultContentIDs;
	public BIItem[] Content;

	[EventRef]
	public string FMODEvent_durability_lost;
	FMOD.Studio.EventInstance FMODEventInstance_durability_lost;

	[HideInInspector]
	public CGameManager gameManager;

	public BITemContainer questItemsContainer;

	public string nameContainer = "Контейнер";
	public UnityEvent eventContentUpdated;

	public void Awake()
	{
		// Slot count is fixed by the number of default entries, so it never grows at runtime.
		Content = new BIItem[DefaultContentIDs.Length];
		reloadItemsDefaultFromCollection();

		// The instance is valid only after creation, so it is created here when an event is set
		// and no instance exists yet; RemoveEmpty checks the same flag before playing it.
		if (!FMODEventInstance_durability_lost.isValid() && !string.IsNullOrEmpty(FMODEvent_durability_lost))
		{
			FMODEventInstance_durability_lost = RuntimeManager.CreateInstance(FMODEvent_durability_lost);
		}

		GameObject goManager = GameObject.Find("GAMEMANAGER");
		if (goManager)
		{
			gameManager = goManager.GetComponent<CGameManager>();
		}

		AfterAWake();
	}

	public virtual void AfterAWake()
	{

	}

	public void reloadItemsDefaultFromCollection()
	{
		int imax = Content.Length;
		for (int i = 0; i < imax; i++)
		{
			Content[i] = new BIItem();
			// Id 0 marks an empty slot throughout this class; such slots keep a blank item.
			if (DefaultContentIDs[i].id != 0)
			{
				CGameManager.manager.objectsCollection.FillItemParameters(DefaultContentIDs[i].id, Content[i]);
				Content[i].count = DefaultContentIDs[i].count;
			}
		}
	}

	//returns the leftover items
	public BIItem PutItem(BIItem item, int to)
	{
		// An index past the end falls back to slot 0.
		if(to>=Content.Length)
		{
			to = 0;
		}

		// An occupied target slot is not overwritten; the item is stacked or placed anywhere
		// instead.
		if (Content[to].count != 0)
		{
			int placement = 0;
			return PutItem(item, ref placement, false);
		}

		// Overflow beyond one stack fills this slot to stackMaxSize and routes the rest through
		// the general placement, e.g. 25 with max 10 puts 10 here and 15 elsewhere.
		if(item.count>item.stackMaxSize)
		{
			Content[to].CopyValuesFrom(item);
			Content[to].count = item.stackMaxSize;
			item.count -= item.stackMaxSize;
			return PutItem(item, false);
		}
		else
		{
			Content[to].CopyValuesFrom(item);
			Content[to].count = item.count;
			item.count = 0;
		}

		return item;
	}

	//returns the leftover items
	public BIItem PutItem(BIItem item, bool noMerge = false)
	{
		int placement = 0;
		return PutItem(item, ref placement, noMerge);
	}

	//returns the leftover items
	public BIItem PutItem(BIItem item, ref int placementid, bool noMerge = false)
	{
		if (item == null || item.count <= 0)
		{
			return item;
		}

		// quest items go to the quest container
		if(item.itemType == EBIItemType.Quest && questItemsContainer)
		{
			return questItemsContainer.PutItem(item);
		}

		// stack similar
		{
			int imax = Content.Length;
			for (int i = 0; i < imax; i++)
			{
				// Merges only into stacks with free room; item.count becomes the overflow, e.g. 8
				// in a stack of 7 with max 10 gives 10 and leaves 5.
				if(Content[i].id == item.id && !noMerge && Content[i].stackMaxSize > Content[i].count)
				{
					placementid = i;
					Content[i].count += item.count;
					item.count = Content[i].count - Content[i].stackMaxSize;

					if (Content[i].count > Content[i].stackMaxSize)
					{
						Content[i].count = Content[i].stackMaxSize;
					}
					if(item.count<0)
					{
						item.count = 0;
					}
					if(item.count == 0)
					{
						break;
					}
				}
			}
		}

		// check empty
		if(item.count> 0)
		{
			int imax = Content.Length;
			for (int i = 0; i < imax; i++)
			{
				// The whole remainder goes into the first empty slot, even above stackMaxSize.
				if (Content[i].id == 0)
				{
					placementid = i;
					Content[i].CopyValuesFrom(item);
					item.count = 0;
					break;
				}
			}
		}

		// leftover
		if (item.count > 0)
		{
			Debug.LogError("Container has no space, you shoud spawn item in world space");
		}

		if(uiContainer != null)
		{
			uiContainer.LoadContainerContents();
		}

		if (uiContainerAlts.Length > 0)
		{
			int i = 0;
			int icontainersmax = uiContainerAlts.Length;
			for(i = 0; i<icontainersmax; i++)
			{
				uiContainerAlts[i].LoadContainerContents();
			}
		}

		return item;
	}
	

	public void ClearItem(int fromId)
	{
		Content[fromId].Clear();
	}

	/// <summary>
	/// returns true if had any item
	/// </summary>
	public bool SwapItem(BIItem itemToSwap, int fromId)
	{
		if (fromId == -1 || Content.Length <= fromId)
		{
			return false;
		}

		BIItem tempItem = new BIItem();

		tempItem.CopyValuesFrom(Content[fromId]);

		Content[fromId].CopyValuesFrom(itemToSwap);

		itemToSwap.CopyValuesFrom(tempItem);

		return true;
	}

	public BIItem CloneItem(int fromId)
	{
		BIItem clone = new BIItem();
		clone.CopyValuesFrom(Content[fromId]);
		return clone;
	}

	/// <summary>
	/// Try to take at location
	/// </summary>
	public bool TakeItem(BIItem item, int fromId)
	{
		// possible there is item on the location from which we want to take
		int howmuch = item.count;
		// 0 - location from which we want to take
		if (Content[fromId].id == item.id)
		{
			if (Content[fromId].count >= howmuch)
			{
				// transfer durability for a single item
				item.durabilityCurrent = Content[fromId].durabilityCurrent;
				// the amount of items on there is more than we want to take
				Content[fromId].count -= howmuch;
				// but we took all
				howmuch = 0;

				if (Content[fromId].count == 0)
				{
					// we used all item
					Content[fromId].Clear();
				}
			}
			else
			{
				// the amount of items on takeaway is less than we want to take
				// decrease the amount of search
				howmuch -= Content[fromId].count;

				// but we took all
				Content[fromId].Clear();
			}
		}

		// keep taking from leftovers
		if (howmuch > 0)
		{
			int imax = Content.Length;
			for (int i = 0; i < imax; i++)
			{
				if (Content[i].id == item.id)
				{
					if (Content[i].count >= howmuch)
					{
						// transfer durability for a single item
						item.durabilityCurrent = Content[i].durabilityCurrent;
						// the amount of items on there is more than we want to take
						Content[i].count -= howmuch;
						// but we took all
						howmuch = 0;

						if (Content[i].count == 0)
						{
							// we used all item
							Content[i].Clear();
						}
					}
					else
					{
						// the amount of items on takeaway is less than we want to take
						// decrease the amount of search
						howmuch -= Content[i].count;

						// but we took all
						Content[i].Clear();
					}
					if (howmuch == 0)
					{
						break;
					}
				}
			}
		}

		// reduce to the amount actually taken
		if (howmuch > 0)
		{
			item.count -= howmuch;
		}

		RemoveEmpty();

		if (uiContainer != null)
		{
			uiContainer.LoadContainerContents();
		}

		if (uiContainerAlts.Length > 0)
		{
			int i = 0;
			int icontainersmax = uiContainerAlts.Length;
			for (i = 0; i < icontainersmax; i++)
			{
				uiContainerAlts[i].LoadContainerContents();
			}
		}

		if (uiContainer != null && uiContainer.SelectionReportObjects != null && uiContainer.SelectionReportObjects.Length > 0)
		{
			int icontainersmax = uiContainer.SelectionReportObjects.Length;
			for (int i = 0; i < icontainersmax; i++)
			{
				uiContainer.SelectionReportObjects[i].SendMessage("SelectionChanged", uiContainer);
			}
		}

		// false when less was there than asked for; item.count then holds what was taken
		return howmuch == 0;
	}

	public bool CheckIfHasItem(BIItem item)
	{
		int howmuch = item.count;
		int has = 0;
		int imax = Content.Length;
		for (int i = 0; i < imax; i++)
		{
			if (Content[i].id == item.id)
			{
				has += Content[i].count;
			}
		}
		return howmuch <= has;
	}

	public int CountItems(BIItem item)
	{
		int quantity = 0;
		int imax = Content.Length;
		for (int i = 0; i < imax; i++)
		{
			if (Content[i].id == item.id)
			{
				quantity += Content[i].count;

				Debug.Log("item.id"+ item.id + "   Content[i].count"+ Content[i].count);
			}
		}

		return quantity;
	}

	/// <summary>
	/// Clears items with durability defined (durability &gt; 0) whose current durability has
	/// reached zero, with a spoken notice.
	/// </summary>
	void RemoveEmpty()
	{
		bool foundanyremoval = false;
		int imax = Content.Length;
		for (int i = 0; i < imax; i++)
		{
			if (Content[i].durabilityCurrent <= 0 && Content[i].durability > 0)
			{
				gameManager.speechPlayer.ShowText(LocalizationText.GetLocalizeTextByKey(" ЧТО ТО СЛОМАЛОСЬ "), false);
				Content[i].Clear(); 
				if (FMODEventInstance_durability_lost.isValid())
				{
					FMODEventInstance_durability_lost.start();
					Game.GlobalComponent.PointSoundManager.Instance.PlaySoundAtPoint(transform.position, Game.GlobalComponent.TypeOfSound.Durability_lost);
				}
			} 
		}

		if (foundanyremoval)
		{
			RemoveEmpty();
		}
	}

	public BIItem GetSelectedItem()
	{
		if (uiContainer.currentSelection >= 0 && uiContainer.currentSelection < Content.Length)
		{
			// The bounds check uses currentSelection but indexes with currentSelectionAlt; they
			// must stay equal or in range together.
			return Content[uiContainer.currentSelectionAlt];
		}
		return null;
	}

	public void UpdateUI()
	{
		RemoveEmpty();

		if (uiContainer != null)
		{
			uiContainer.LoadContainerContents();
		}

		if (uiContainerAlts.Length > 0)
		{
			int i = 0;
			int icontainersmax = uiContainerAlts.Length;
			for (i = 0; i < icontainersmax; i++)
			{
				uiContainerAlts[i].LoadContainerContents();
			}
		}

		eventContentUpdated.Invoke();
	}

	public void UpdateSelection()
	{
		if (uiContainer != null && uiContainer.SelectionReportObjects != null && uiContainer.SelectionReportObjects.Length > 0)
		{
			int icontainersmax = uiContainer.SelectionReportObjects.Length;
			for (int i = 0; i < icontainersmax; i++)
			{
				uiContainer.SelectionReportObjects[i].SendMessage("SelectionChanged", uiContainer);
			}
		}
	}

	/// <summary>
	/// Restores names, sprites and prefabs from the collection by id for non-empty slots, leaving
	/// count and durability as they are.
	/// </summary>
	public void FixContentDataProblems()
	{
		
		int i = 0;
		int imax = Content.Length;
		for (i = 0; i < imax; i++)
		{
			if (Content[i].count > 0)
			{
				BIItem item = CGameManager.manager.objectsCollection.GetItemById(Content[i].id);
				Content[i].name = item.name;
				Content[i].localizedName = item.localizedName;
				Content[i].localizedDescription = item.localizedDescription;
				Content[i].cellSprite = item.cellSprite;
				Content[i].buildingRepresentationPrefab = item.buildingRepresentationPrefab;
				Content[i].craftRepresentationPrefab = item.craftRepresentationPrefab;
				Content[i].handsRepresentationPrefab = item.handsRepresentationPrefab;
				Content[i].worldRepresentationPrefab = item.worldRepresentationPrefab;
			}
		}
		
	}
}
