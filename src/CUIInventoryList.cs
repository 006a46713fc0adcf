/*
 * Builds and lays out a grid of inventory cells inside a scroll view. Awake fixes cellsCountForBG
 * and lets CreateCUI make that many background and item cells once, all hidden. LoadItems then
 * shows one filled item cell per item, shows the backgrounds and re-positions every cell row by
 * row. SetInventoryContainer must give the list and its cells the container used by Drop, Select
 * and dragging. Select keeps one highlighted cell across this list and the lists in
 * inventoryListsForDeselection, shows the item's details and reports the index to the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CUIInventoryList : MonoBehaviour
{
    public GameObject uiPanel;
    public GameObject uiScrollView;
    public GameObject uiItemBack;
    public GameObject uiItemBackground;
    public Sprite cellBackgroundSprite;
    int currentSelection;

    public CUIDraggableItem dragItem;
    public List<CUIInventoryList> inventoryListsForDeselection;

    public CUIInventoryInformation inventoryInformation;

    public int scrollBarWidth = 4;

    public int cellsCount = 4;
    /// <summary>
    /// Set once in Awake and not changed by LoadItems; it fixes how many cells exist, how many
    /// backgrounds are shown and the range of the Select and Deselect loops.
    /// </summary>
    int cellsCountForBG = 4;

    public int cellsSize = 64;

    /// <summary>
    /// Null until LoadItems runs; UpdateCUI relies on it.
    /// </summary>
    List<CInventoryItem> items;

    private List<GameObject> uiCells = new List<GameObject>();
    private List<GameObject> uiCellsBG = new List<GameObject>();

    CInventoryContainer inventoryContainer;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake()
    {
        cellsCountForBG = cellsCount;
        CreateCUI();
    }

    public void SetInventoryContainer(CInventoryContainer ic){
        inventoryContainer = ic;
        foreach(GameObject g in uiCells){
            CUIInventoryItem item = g.GetComponent<CUIInventoryItem>();
            item.SetInventoryContainer(ic);
        }
    }

    void CreateCUI(){
       RectTransform scrollRectTransform =  uiScrollView.GetComponent<Image>().rectTransform;
       float posX = scrollRectTransform.rect.xMin + 8;
       float posY = -8;

        RectTransform rectTransform = uiPanel.GetComponent<Image>().rectTransform;
        
        // The column count is the usable width divided by cellsSize, truncated, with a minimum of
        // 1. With xMin -150, xMax 150, scrollBarWidth 4 and cellsSize 64, posX is -142 and the
        // width is 288, so 288/64 = 4.5 gives 4 columns.
        int colums = (int)((scrollRectTransform.rect.xMax - posX - scrollBarWidth)/ cellsSize);
        if(colums == 0)
            colums = 1;

        // The division is done on integers before the cast, so it rounds down: 10 cells in 4
        // columns give 2 lines.
        int linesCount = Mathf.RoundToInt((float)(cellsCountForBG / colums));

        // The width is whole columns times cellsSize (4 × 64 = 256). The height adds one line
        // beyond linesCount plus 16, so 2 lines give 64 × 3 + 16 = 208.
        rectTransform.sizeDelta = new Vector2( (int)((scrollRectTransform.rect.xMax - posX - scrollBarWidth) / cellsSize) * cellsSize, cellsSize * (linesCount + 1) + 16);


        for(int i = 0; i < cellsCount; i++){
            // Each cell's background is created before its item cell under the same parent; as the
            // later sibling, the item draws on top of it.
            GameObject uiItemBackG = Instantiate(uiItemBackground, uiPanel.transform);
            GameObject uiItem = Instantiate(uiItemBack, uiPanel.transform);
            // Every cell shares this list's drag icon and points back to the list for selection.
            uiItem.GetComponent<CUIInventoryItem>().dragItem = dragItem;
            uiItem.GetComponent<CUIInventoryItem>().uiInventoryList = this;

            uiCellsBG.Add(uiItemBackG);
            uiCells.Add(uiItem);

             Image img = uiItem.GetComponent<Image>();
             Image imgbg = uiItemBackG.GetComponent<Image>();
             if(cellBackgroundSprite != null)
                imgbg.sprite = cellBackgroundSprite ;

             RectTransform rt = img.rectTransform;
              RectTransform rtbg = imgbg.rectTransform;
             rt.localPosition  =  new Vector3(posX, posY, 0);
             rtbg.localPosition  =  new Vector3(posX, posY, 0);

             // After each cell, x advances by one cell; once x passes xMax minus one cell and the
             // scrollbar, the next cell starts a new row. In the example, x goes -142, -78, -14,
             // 50, then 114 > 82 wraps, so 4 cells fit per row, matching the column count.
             posX += cellsSize;

             if(posX > scrollRectTransform.rect.xMax - cellsSize - scrollBarWidth){
                posX = scrollRectTransform.rect.xMin + 8;
                posY -= cellsSize;
             }

            // Every cell stays hidden until UpdateCUI shows the ones in use.
            uiItem.SetActive(false);
            uiItemBackG.SetActive(false);
        }

    }

    /// <summary>
    /// Hides all item cells, shows the first cellsCountForBG backgrounds, then shows and fills one
    /// item cell per item, in list order.
    /// </summary>
    void UpdateCUI(){
        foreach(GameObject g in uiCells){
           g.SetActive(false); 
        }


        for(int i = 0; i < cellsCountForBG; i++){
            if(uiCellsBG != null && uiCellsBG.Count > i)
                uiCellsBG[i].SetActive(true);
        }

        // items.Count is read before the null check in the condition, so items must already be
        // set; items beyond the number of created cells are not shown.
        for(int i = 0; i < items.Count; i++){
            if(items != null && uiCells != null && uiCells.Count > i){
              
                uiCells[i].SetActive(true);
                
                CUIInventoryItem itemUI = uiCells[i].GetComponent<CUIInventoryItem>();
                itemUI.SetMainImage(items[i].sprite);
                itemUI.item = items[i];
                // The cell's position is the item's index in the list, which the cell later passes
                // as the slot index to the container.
                itemUI.itemPosition = i;
                itemUI.counterText.text = items[i].itemCount.ToString();
            }
        }

        RectTransform scrollRectTransform =  uiScrollView.GetComponent<Image>().rectTransform;
        float posX = scrollRectTransform.rect.xMin + 8;
        float posY = -8;
        RectTransform rectTransform = uiPanel.GetComponent<Image>().rectTransform;


        int colums = (int)((scrollRectTransform.rect.xMax - posX - scrollBarWidth)/ cellsSize);
        if(colums == 0)
            colums = 1;

        // For example, 10 backgrounds in 4 columns give ceil(2.5) = 3 lines and a height of 64 × 3
        // + 16 = 208.
        int linesCount = Mathf.CeilToInt((float)cellsCountForBG / colums);

        // Unlike CreateCUI, there is no extra line here; rounding up makes room for a partial
        // last row.
        rectTransform.sizeDelta = new Vector2((int)((scrollRectTransform.rect.xMax - posX - scrollBarWidth)/cellsSize) * cellsSize, 
                                                        cellsSize * (linesCount) + 16);

        // Every cell is re-positioned, hidden ones included, with the same wrap rule as CreateCUI;
        // uiCellsBG is indexed in parallel because both lists were filled together.
        for(int i = 0; i < uiCells.Count; i++){

            GameObject g = uiCells[i];
            GameObject gbg = uiCellsBG[i];

            Image img = g.GetComponent<Image>();
            Image imgbg = gbg.GetComponent<Image>();

            RectTransform rt = img.rectTransform;
            RectTransform rtbg = imgbg.rectTransform;

            rt.localPosition  =  new Vector3(posX, posY, 0);
            rtbg.localPosition  =  new Vector3(posX, posY, 0);

            posX += cellsSize;

            if(posX > scrollRectTransform.rect.xMax - cellsSize - scrollBarWidth){
                posX = scrollRectTransform.rect.xMin + 8;
                posY -= cellsSize;
            }
        }
    }

    /// <summary>
    /// cellsCount takes the item count, but cells are only created in Awake, so this does not add
    /// cells.
    /// </summary>
    public void LoadItems(List<CInventoryItem> items_loc){
        cellsCount = items_loc.Count;

        items = items_loc;
        UpdateCUI();
    }

    /// <summary>
    /// Handles a drop on the list itself rather than on a cell: the item goes to the container with
    /// no slot index, and any leftover returns to the source container as in a cell drop.
    /// </summary>
    public void Drop(){
        Debug.Log("DROP");

        CInventoryItem itemBack = inventoryContainer.AddItem(dragItem.draggedItem);
        Debug.Log("Put " + dragItem.draggedItem.itemName + " : " + dragItem.draggedItem.itemCount);

        if(itemBack != null && itemBack.itemCount > 0){
            dragItem.from.inventoryContainer.AddItem(itemBack);
           Debug.Log("Put rest back " + itemBack.itemName + " : " + itemBack.itemCount);
        }
        dragItem.from.inventoryContainer.UpdateUI();
        inventoryContainer.UpdateUI();

        dragItem.underDrag = false;
        dragItem.gameObject.SetActive(false);
    }

    public void Deselect(){

        for(int i = 0; i < cellsCountForBG; i++){
            CUIInventoryItem item = uiCells[i].GetComponent<CUIInventoryItem>();
            item.Deselect();
        }
    }

    public void Select(int id){
         
        for(int i = 0; i < cellsCountForBG; i++){
            if(i != id){
                CUIInventoryItem item = uiCells[i].GetComponent<CUIInventoryItem>();
                item.Deselect();
            }
        }

        // Clears the highlights in the other lists, so one cell stays highlighted across all of
        // them.
        foreach(CUIInventoryList uil in inventoryListsForDeselection){
            if(uil != null)
                uil.Deselect();
        }

        // Shows the details of the item held by the chosen cell.
        if(inventoryInformation != null && uiCells != null && uiCells.Count > id){
            inventoryInformation.gameObject.SetActive(true);
            inventoryInformation.LoadInfo(uiCells[id].GetComponent<CUIInventoryItem>().item);
        }

        currentSelection = id;
        // The index is written to the container before InformSubscribers, so subscribers read the
        // new selection.
        inventoryContainer.currentSelection = id;
        inventoryContainer.InformSubscribers();
    }

    public int GetCurrentSelection(){
        return currentSelection;
    }
}
