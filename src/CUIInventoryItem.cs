/*
 * One inventory slot cell. StartDrag moves this slot's item into the shared drag icon, Drop on the
 * cell under the cursor places it at that cell's position, and EndDrag handles a drag that ended
 * without a drop. Select highlights this cell and passes its position to the owning list, which
 * clears other highlights and reports the selection. SetInventoryContainer must have given the
 * cell its container before any of these run.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIInventoryItem : MonoBehaviour
{
    public Sprite spriteForegroundHover;
    public Sprite spriteSelectionForeground;
    public Sprite spriteForeground;
    public Sprite spriteBackground;
    public Sprite spriteMainDefault;

    public Image foregroundImage;
    public Image backgroundImage;
    public Image mainImage;

    public Text counterText;

    public CUIDraggableItem dragItem;
    public CInventoryItem item;

    public int itemPosition;

    public CInventoryContainer inventoryContainer;
    public CUIInventoryList uiInventoryList;

    void Awake()
    {
        foregroundImage.sprite = spriteForeground;
        backgroundImage.sprite = spriteBackground;
        mainImage.sprite = spriteMainDefault;
        
    }

    public void SetInventoryContainer(CInventoryContainer ic){
        inventoryContainer = ic;
    }

    public void Drop(){

        // The item is inserted at this slot's index. Any item AddItem hands back with a positive
        // count goes to the source container without a slot index.
        CInventoryItem itemBack = inventoryContainer.AddItem(dragItem.draggedItem, itemPosition);
        Debug.Log("Put " + dragItem.draggedItem.itemName + " : " + dragItem.draggedItem.itemCount);

        if(itemBack != null && itemBack.itemCount > 0){
            dragItem.from.inventoryContainer.AddItem(itemBack);
           Debug.Log("Put rest back " + itemBack.itemName + " : " + itemBack.itemCount);
        }
        
        // Both containers are refreshed, since a drop within one container makes them the same
        // object and a drop across two changes both.
        dragItem.from.inventoryContainer.UpdateUI();
        inventoryContainer.UpdateUI();

        // Clearing underDrag here makes a later EndDrag skip its return branch, so a dropped item
        // is not placed twice.
        dragItem.underDrag = false;
        dragItem.gameObject.SetActive(false);
    }

     public void EndDrag(){

        // Acts only while a drag is in progress and still holds an item; the item goes back to the
        // exact slot it was taken from.
        if(dragItem.underDrag && dragItem.draggedItem != null){
            dragItem.from.inventoryContainer.AddItem(dragItem.draggedItem, dragItem.from.itemPosition);
            dragItem.from.inventoryContainer.UpdateUI();
        }
        dragItem.underDrag = false;
        dragItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// The item is taken out of the container at drag start, so a drop target must place it;
    /// if no drop happened, EndDrag puts it back into its source container.
    /// </summary>
    public void StartDrag(){
        
        dragItem.gameObject.transform.position = Input.mousePosition;
        dragItem.gameObject.SetActive(true);
        dragItem.underDrag = true;

        // The icon sprite comes from this cell's item field before TakeItemFromSlot empties the
        // slot in the container.
        dragItem.DragThis(item);
        dragItem.from = this;
       
        dragItem.draggedItem =  inventoryContainer.TakeItemFromSlot(itemPosition);
        // from was just set to this, so this refreshes this cell's own container.
        dragItem.from.inventoryContainer.UpdateUI();
    }

    public void SetMainImage(Sprite s){
       this.mainImage.sprite = s;
    }

    public void Select(){
        foregroundImage.sprite = spriteSelectionForeground; 

        uiInventoryList.Select(itemPosition);
    }

    public void Deselect(){
        foregroundImage.sprite = spriteForeground;
    }

}
