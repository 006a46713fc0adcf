/*
 * Drives one inventory slot in a container UI: item sprite, stack counter, durability bar and
 * selection sprite, plus drag and drop through a shared BIUIDrag. BeginDrag lifts the slot's stack
 * out of its container into the drag cell. Drop on the target cell then merges, swaps or places
 * it, and EndDrag on the source cell returns whatever the drag cell still holds. Holding the
 * pointer for 0.8 seconds shows the game manager's small BISimpleSelectionInfo panel for the
 * slot's item.
 */
using UnityEngine;
using UnityEngine.UI;

public class BIUICell : MonoBehaviour {
	
	public Image selectionImage;
	public Image contentsImage;
    public Image healthBarImage;
	public Text counterText;
	public Sprite defaultContentSprite;
	public Sprite selectionOnSprite;
	public Sprite selectionOffSprite;

	public Color normalColor;
	public Color highlightColor;

	public BIUIDrag dragCell;

	public BIItem cellItem;

	public int cellId;
    public int cellIdAlt;
    public BIUIItemContainer container;

    public bool isDragAllowed = true;
	public bool isSelectionAllowed = true;

	public bool isQuestMoveAllowed = false;

    public bool showSmallInfoOnHold = true;

    // Use this for initialization
    void Start () {

		selectionImage.sprite = selectionOffSprite;
	}

	public void Highlight(bool isH)
	{
		if (isH)
		{
			contentsImage.color = highlightColor;
		}
		else
		{
			contentsImage.color = normalColor;
		}
	} 

	public void UpdateCounterText()
    {
        // The counter shows only for stackable items with stackMaxSize from 2 to 999; a stack
        // limit of 1, or of 1000 and above, shows no number.
        if (cellItem.count > 0 && cellItem.stackMaxSize > 1 && cellItem.stackMaxSize < 1000)
        {
            counterText.text = cellItem.count.ToString();
        }
        else
        {
            counterText.text = string.Empty;
        }

        UpdateHealthBar();
    }

	public void SetContentSprite(Sprite content)
	{
		// A null sprite shows the default and returns before the health bar is refreshed.
		if(content == null)
		{
			contentsImage.sprite = defaultContentSprite;
			return;
		} 

        UpdateHealthBar();

        contentsImage.sprite = content;
	}

    void UpdateHealthBar()
    {
        if (healthBarImage != null)
        {
            if (cellItem == null || cellItem.id == 0 || cellItem.durability == 0 || cellItem.durabilityCurrent == 0)
            {
                healthBarImage.gameObject.SetActive(false);
            }
            else
            {
                healthBarImage.gameObject.SetActive(true);

                // Bar width is the remaining durability fraction, e.g. 30 of 120 scales x to 0.25;
                // multiplying by 1.0f keeps the division in floating point.
                healthBarImage.rectTransform.localScale = new Vector3(cellItem.durabilityCurrent * 1.0f / cellItem.durability, 1, 1);
            }
        }
    }

	public void BeginDrag()
	{
		if (!isDragAllowed) return;

		// An active drag cell means a drag is already under way, so a second one is ignored.
		if (dragCell.isActiveAndEnabled)
		{
			return;
		}

		dragCell.gameObject.SetActive(true);
		dragCell.MoveToMouse();

		// Copies the whole stack; TakeItem removes that many from slot cellId and lowers
		// half.count to what was actually taken.
		BIItem half = new BIItem(cellItem);
   
        if (half.count == 0)
		{
			dragCell.gameObject.SetActive(false);
            return;
		}

        container.itemContainer.TakeItem(half, cellId);

        dragCell.StoreItem(half, container);

        // Cancels the pending hold timer and hides the panel so it does not appear during the
        // drag.
        if (showSmallInfoOnHold)
        {
            StopCoroutine("ShowInfoAboutItem");
            if (CGameManager.manager && CGameManager.manager.uiSmallSelectionItemInfo != null)
                CGameManager.manager.uiSmallSelectionItemInfo.gameObject.SetActive(false);
        }
	}

	public void EndDrag()
	{
		if (!isDragAllowed) return;

		BIItem cachedItem = dragCell.GetItem();

		// Anything Drop did not place is still in the drag cell and goes back to this source cell
		// at cellIdAlt; if that slot is occupied, PutItem falls back to merging or the first empty
		// slot.
		if (cachedItem != null && cachedItem.count > 0)
        {
            container.itemContainer.PutItem(cachedItem, cellIdAlt);

            Select();
		}

		dragCell.gameObject.SetActive(false);

		UpdateHealthBar();

		container.itemContainer.UpdateUI(); 
		container.itemContainer.UpdateSelection();
	}

	public void Drop()
	{
		if (!isDragAllowed) return;

		if (!dragCell.isActiveAndEnabled)
		{
			return;
		}

		BIItem cachedItem = dragCell.GetItem();

		// Quest items only land on cells that allow them; otherwise they return to the container
		// they came from.
		if (cachedItem.itemType == EBIItemType.Quest && !isQuestMoveAllowed)
		{
			dragCell.MoveItemBack();
			return;
		}

		// Merge case: same item and the sum fits one stack, e.g. 15 here plus 5 dragged with
		// stackMaxSize 20. PutItem without a slot adds to the first non-full matching stack in the
		// container.
		if (cellItem.count > 0 && cellItem.id == cachedItem.id && cellItem.count + cachedItem.count <= cellItem.stackMaxSize)
		{
			container.itemContainer.PutItem(cachedItem);
			if (cachedItem.count == 0)
			{
				dragCell.Clear();
			}
			else
			{
				dragCell.MoveItemBack();
			}
		}
		else
			if (cellItem.count > 0)
			{
				// Swap case: the dragged copy goes into this slot and the slot's old item comes
				// back in newitem, which the drag cell then returns to the origin container.
				BIItem newitem = new BIItem();
				newitem.CopyValuesFrom(cachedItem);

				container.itemContainer.SwapItem(newitem, cellIdAlt);

				BIUIItemContainer otherContainer = dragCell.containerFrom;
				dragCell.StoreItem(newitem, otherContainer);
				dragCell.MoveItemBack();

				container.LoadContainerContents();
			}
			else
			{
				// Empty slot: place the item here; any part PutItem cannot fit in this container
				// is sent back to the origin container.
				container.itemContainer.PutItem(cachedItem, cellIdAlt);
				if (cachedItem.count == 0)
				{
					dragCell.Clear();
				}
				else
				{
					dragCell.MoveItemBack();
				}
			}

	 
		dragCell.gameObject.SetActive(false);

		UpdateHealthBar();

		container.itemContainer.UpdateUI(); 
		container.itemContainer.UpdateSelection();

		Select();
	}


	/// <summary>
	/// Unlike SelectVisual, this also has the container deselect the other cells, using cellId.
	/// </summary>
	public void Select( )
	{
		//если отмечена галочка запрещено ( isSelectionAllowed)
		if (!isSelectionAllowed)
		{ 
			return;
		} 

		selectionImage.sprite = selectionOnSprite;

		//выбирает из массива контейнеров переданный контейнер  и визуально проявляет выбор ячейки
		container.DeselectOther(cellId);
	}


    // Show
    public void PointerDown()
    {
        // Started by name so that PointerUp and BeginDrag can stop it with StopCoroutine using the
        // same string.
        if (showSmallInfoOnHold && cellItem.count > 0)
            StartCoroutine("ShowInfoAboutItem");
    }

    System.Collections.IEnumerator ShowInfoAboutItem()
    {
        yield return new WaitForSeconds(0.8f);

        if (CGameManager.manager && CGameManager.manager.uiSmallSelectionItemInfo != null)
        {
            // The panel is activated before the new item is passed, so its OnEnable first redraws
            // the previous item, and this call then replaces it.
            CGameManager.manager.uiSmallSelectionItemInfo.gameObject.SetActive(true);
            RectTransform rt = this.GetComponent<RectTransform>();
            // Places the panel 80 units above this cell.
            CGameManager.manager.uiSmallSelectionItemInfo.rectTransform.SetPositionAndRotation(rt.position + Vector3.up * 80, Quaternion.identity);


            CGameManager.manager.uiSmallSelectionItemInfo.SelectedCellWithItem(cellItem);

        }
    }

    // Hide
    public void PointerUp()
    {
        if (showSmallInfoOnHold)
        {
            StopCoroutine("ShowInfoAboutItem");

            if (CGameManager.manager && CGameManager.manager.uiSmallSelectionItemInfo != null)
            {
                CGameManager.manager.uiSmallSelectionItemInfo.gameObject.SetActive(false);
            }
        }
    }


    public void SelectVisual()
	{
		if (!isSelectionAllowed)
		{
			return;
		}

		selectionImage.sprite = selectionOnSprite;
	}

	public void Deselect()
	{
		// Clears the sprite even when selection is not allowed.
		selectionImage.sprite = selectionOffSprite;
	}
}
