/*
 * Shows the slots of an item container as a set of cell objects and keeps selection, type
 * filtering and an occupancy counter in step with them. Awake builds one cell per slot under the
 * viewport, and each enable refills those cells through LoadContainerContents, which packs the
 * slots that pass the current filter into the first cells. Each cell carries two indices, its own
 * position and the slot it currently shows, so the selection is tracked both ways in
 * currentSelection and currentSelectionAlt. Selecting a cell clears the listed sibling containers
 * and pushes the selected item to info and report objects by message.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BIUIItemContainer : MonoBehaviour
{
    [Header("Обязательные параметры:")]
    [Tooltip("Контейнер с реальным содержимым.")] public BITemContainer itemContainer;
    [Tooltip("Префаб для ячеек.")] public BIUICell cellPrefab;
    [Tooltip("Объект для ячеек.")] public Transform viewportContent;
    [Tooltip("Объект для перемещения итемов между контейнерами.")] public BIUIDrag dragCell;

    [Header("Дополнительные параметры:")]
    [Tooltip("Объект для вывода инфы о выделенной ячейке.")] public GameObject SelectionInfoObject;
    /// <summary>
    /// Second receiver of the selected item. Unlike the main info object it is only messaged, never
    /// activated, and only when SelectionInfoObject is also set.
    /// </summary>
    public GameObject SelectionInfoObjectAlter;
    [Tooltip("Список контейнеров которым нужно снимать выделение, если выделен текущий контейнер.")] public BIUIItemContainer[] containersForDeselection;
    [Tooltip("Объект которым нужно сообщить о выделении ячейки.")] public GameObject[] SelectionReportObjects;
    public bool autoSelectFirst = false;
    public bool isDragAllowed = true;
    public bool isSelectionAllowed = true;
    public bool isQuestMoveAllowed = false;
    public bool isSmallInfoNeeded = false;
    /// <summary>
    /// Slot filter used by LoadContainerContents. Any and ForcedAny let every slot through, and a
    /// recipe also passes when its recipeType matches.
    /// </summary>
    public EBIItemType itemTypeFilter;
    [Tooltip("Счетчик содержимого.")] public Text storageCounterText;
    public bool showStorageCounter = false;

    /// <summary>
    /// One cell per container slot, allocated with the slot count. It stays null when a required
    /// reference was missing, which LoadContainerContents and DeselectOnly check for.
    /// </summary>
    BIUICell[] cells;
    /// <summary>
    /// Index into cells of the selected cell, or -1 when nothing is selected.
    /// </summary>
    public int currentSelection = -1;
    /// <summary>
    /// Index into itemContainer.Content of the slot shown by the selected cell. It differs from
    /// currentSelection once filtering packs slots together.
    /// </summary>
    public int currentSelectionAlt = -1;
    /// <summary>
    /// Switches LoadContainerContents to crafting mode. In that mode slots are filtered by the item
    /// they craft, and each cell is highlighted by whether the player can craft it.
    /// </summary>
    public bool CraftHighlighting = false;
    CGameManager gameManager;

    /// <summary>
    /// Shared placeholder item assigned to every cell that shows no slot after a refill.
    /// </summary>
    private BIItem clearItem = new BIItem();

    void Awake()
    {
        // Requires a scene object named GAMEMANAGER with a CGameManager. It is used only in
        // crafting mode.
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>( );

        currentSelection = -1;
        currentSelectionAlt = -1;
        // Cells are built here so they exist before the first OnEnable refills them, since Unity
        // runs Awake before OnEnable on the same object.
        if (itemContainer != null && cellPrefab != null && viewportContent != null && dragCell != null)
        {
            cells = new BIUICell[itemContainer.Content.Length];
            CreateCells();
        }
        else
        {
            Debug.LogError("BIUIItemContainer has null properties : " + name);
        }
    }
    /// <summary>
    /// Refreshes the cells on every activation, so changes made to the container while the panel
    /// was hidden show up when it opens.
    /// </summary>
    void OnEnable()
    {
        LoadContainerContents();
    }
    // ------------------------------------------------------------------ //
    public void RecreateCells()
    {
        //уничтожение старых ячеек.
        if (viewportContent.transform.childCount > 0)
        {
            while (viewportContent.transform.childCount > 0)
            {
                Transform child = viewportContent.transform.GetChild(0);
                // Detaching first makes childCount drop at once. Destroy only takes effect at the
                // end of the frame, so without this the loop would never end.
                child.parent = null;
                Destroy(child.gameObject);
            }
        }

        // The indices are cleared because the cells they pointed to are gone.
        currentSelection = -1;
        currentSelectionAlt = -1;

        if (itemContainer != null && cellPrefab != null && viewportContent != null && dragCell != null)
        {
            cells = new BIUICell[itemContainer.Content.Length];
            CreateCells();
        }
        else
        {
            Debug.LogError("BIUIItemContainer has null properties : " + name);
        }
    }
    // ------------------------------------------------------------------ //
    void CreateCells()
    {
        // проверка на null.
        if (itemContainer != null && cellPrefab != null && viewportContent != null)
        {
            int len = itemContainer.Content.Length;
            for (int i = 0; i < len; i++)
            {
                // Each new cell is parented to viewportContent and linked to this container, the
                // shared drag object and its slot item. The permission flags are copied per cell,
                // so later changes to them take effect only after RecreateCells.
                cells[i] = GameObject.Instantiate(cellPrefab, viewportContent);
                cells[i].dragCell = dragCell;
                cells[i].cellItem = itemContainer.Content[i];
                cells[i].container = this;
                // cellId and cellIdAlt both start as the slot index. LoadContainerContents later
                // changes cellIdAlt when filtering moves slots.
                cells[i].cellId = i;
                cells[i].cellIdAlt = i;
                cells[i].SetContentSprite(itemContainer.Content[i].cellSprite);
                cells[i].UpdateCounterText();
                cells[i].isDragAllowed = isDragAllowed;
                cells[i].isSelectionAllowed = isSelectionAllowed;
                cells[i].isQuestMoveAllowed = isQuestMoveAllowed;
                cells[i].showSmallInfoOnHold = isSmallInfoNeeded;
            }
        }
        if (showStorageCounter) { UpdateStorageCounter(); }
    }

    public void UpdateStorageCounter()
    {
        // Containers of 100 or more slots show no counter text.
        if (itemContainer.Content.Length >= 100)
        {
            storageCounterText.text = string.Empty;
        }
        else
        {
            // Counts the slots holding at least one item. For 20 slots with 7 filled the text
            // reads 7\20, because the escaped backslash is a single backslash character.
            int notEmptySlots = 0;
            int maxSlots = itemContainer.Content.Length;
            for (int i = 0; i < maxSlots; i++)
            {
                if (itemContainer.Content[i].count > 0)
                {
                    notEmptySlots++;
                }
            }

            storageCounterText.text = notEmptySlots.ToString() + "\\" + maxSlots.ToString();
        }
    }

    /// <summary>
    /// Заполняет ячейки итемами из контейнера. Заполнение ячеек внутри.
    /// </summary>
    public void LoadContainerContents()
    {
        // проверка на то что данный метод вызван не зря.
        if (cells == null) return;


        if (itemContainer != null && cellPrefab != null && viewportContent != null)
        {
            // First clears every cell to the placeholder, with no sprite and cellIdAlt -1. Cells
            // left over after the packing below therefore show as empty.
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i].cellItem = clearItem;
                cells[i].SetContentSprite(null);
                cells[i].UpdateCounterText();
                cells[i].cellIdAlt = -1;
            }

            int len = itemContainer.Content.Length;
            // idForCells is the next free cell, so matching slots are packed from cell 0 in slot
            // order. With filter Weapon and slots Food, Weapon, Weapon, cell 0 shows slot 1, cell
            // 1 shows slot 2, and the rest stay empty.
            int idForCells = 0;
            BIItem tempItem = new BIItem();
            for (int i = 0; i < len; i++)
            {
                if (CraftHighlighting == false)
                {
                    if (itemTypeFilter == EBIItemType.ForcedAny || 
                        itemTypeFilter == EBIItemType.Any || 
                        itemContainer.Content[i].itemType == itemTypeFilter || 
                        (itemContainer.Content[i].recipeType == itemTypeFilter && itemContainer.Content[i].itemType == EBIItemType.Recipe))
                    {
                        // cellIdAlt records which slot the cell shows, and DeselectOther turns it
                        // into currentSelectionAlt.
                        cells[idForCells].cellIdAlt = i;
                        cells[idForCells].cellItem = itemContainer.Content[i];
                        cells[idForCells].SetContentSprite(itemContainer.Content[i].cellSprite);
                        cells[idForCells].UpdateCounterText();
                        idForCells++;
                    }
                }
                else
                {
                    // Crafting mode filters on the item this slot crafts. That item is looked up
                    // by idCraft and copied into the one reused tempItem.
                    tempItem.CopyValuesFrom(gameManager.objectsCollection.GetItemById(itemContainer.Content[i].idCraft));

                    // Entries whose recipeType is Building are left out in crafting mode, whatever
                    // the filter is.
                    if (itemContainer.Content[i].recipeType != EBIItemType.Building)
                    {
                        if (itemTypeFilter == EBIItemType.ForcedAny || 
                        itemTypeFilter == EBIItemType.Any || 
                        tempItem.itemType == itemTypeFilter || 
                        (tempItem.recipeType == itemTypeFilter && tempItem.itemType == EBIItemType.Recipe))
                        {
                            // Highlight receives the result of the player inventory's craft check
                            // for this slot's entry.
                            cells[idForCells].Highlight(gameManager.playerInventory.CheckIfCanCraft(itemContainer.Content[i]));
                            cells[idForCells].cellIdAlt = i;
                            cells[idForCells].cellItem = itemContainer.Content[i];
                            cells[idForCells].SetContentSprite(itemContainer.Content[i].cellSprite);
                            cells[idForCells].UpdateCounterText();
                            idForCells++;
                        }
                    }
                }
            }
        }

        if (showStorageCounter) { UpdateStorageCounter(); }
    }

    /// <summary>
    /// id is a cell index, or -1 to clear the selection. The loop bound uses the slot count, which
    /// is also the length cells was allocated with.
    /// </summary>
    public void DeselectOther(int id)
    {
        int len = itemContainer.Content.Length;
        if(id != -1)
        {
            currentSelectionAlt = cells[id].cellIdAlt;
        }
        else { currentSelectionAlt = -1; }
        currentSelection = id;
        for (int i = 0; i < len; i++)
        {
            if (i != id) { cells[i].Deselect(); }
            else { cells[i].SelectVisual(); }
        }

        // Listed containers are cleared with DeselectOnly, which sends no messages. Two containers
        // that list each other therefore do not bounce calls back and forth.
        len = containersForDeselection.Length;
        for (int i = 0; i < len; i++)
        {
            containersForDeselection[i].DeselectOnly();
        }

        // передача инфы на вывод.
        if (SelectionInfoObject != null && id >= 0)
        {
            SelectionInfoObject.SetActive(true);
            SelectionInfoObject.SendMessage("SelectedCellWithItem", cells[id].cellItem);
            if (SelectionInfoObjectAlter) { SelectionInfoObjectAlter.SendMessage("SelectedCellWithItem", cells[id].cellItem); }
        }

        // Report objects are told on every call, including a deselect with -1.
        SelectionReport();
    }

    public void SelectionReport()
    {
        if(SelectionReportObjects != null && SelectionReportObjects.Length > 0)
        {
            int len = SelectionReportObjects.Length;
            for (int i = 0; i < len; i++)
            {
                // Each report object receives this container, so a receiver can read
                // currentSelection and currentSelectionAlt itself.
                SelectionReportObjects[i].SendMessage("SelectionChanged", this);
            }
        }
    }

    public void SelectionInfoUpdate()
    {
        // Resends the item of the cell that is still selected, without changing the selection. The
        // bounds check skips an index that lies beyond the cells array.
        if (SelectionInfoObject != null && currentSelection != -1 && currentSelection < cells.Length)
        {
            SelectionInfoObject.SetActive(true);
            SelectionInfoObject.SendMessage("SelectedCellWithItem", cells[currentSelection].cellItem);
            if (SelectionInfoObjectAlter) { SelectionInfoObjectAlter.SendMessage("SelectedCellWithItem", cells[currentSelection].cellItem); }
        }
    }

    // убирает выделение с ячеек.
    public void DeselectOnly()
    {
        int len = itemContainer.Content.Length;
        // When cells is null only a message is logged, and the selection indices are left
        // unchanged.
        if (cells == null) { Debug.Log("BIUIItemContainer has no actual cells and can't be deselected - " + this.gameObject.name); }
        else
        {
            for (int i = 0; i < len; i++)
            {
                cells[i].Deselect();
            }
            currentSelection = -1;
            currentSelectionAlt = -1;
        }
    }

    /// <summary>
    /// Parameterless wrappers, so that each one can be bound to a UI button event, which cannot
    /// pass an enum argument.
    /// </summary>
    public void SetFilterWeapons() { SetFilter(EBIItemType.Weapon); }
    public void SetFilterAny() { SetFilter(EBIItemType.Any); }
    public void SetFilterBuilding() { SetFilter(EBIItemType.Building); }
    public void SetFilterResource() { SetFilter(EBIItemType.Resource); }
    public void SetFilterFood() { SetFilter(EBIItemType.Food); }
    public void SetFilterQuests() { SetFilter(EBIItemType.Quest); }

    public void SetFilter(EBIItemType filter)
    {
        itemTypeFilter = filter;
        // Changing the filter rebuilds the cell contents at once. The selection is cleared first,
        // since the selected cell may show another slot afterwards.
        DeselectOnly();
        LoadContainerContents();
    }
}
