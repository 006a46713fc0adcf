/*
 * The floating icon shown during an inventory drag. It holds the dragged item and the slot it came
 * from, both written by CUIInventoryItem.StartDrag. While underDrag is true, it follows the mouse
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIDraggableItem : MonoBehaviour
{
    public Image imageMain;

    public CUIInventoryItem from;
    public CUIInventoryItem to;

    public CInventoryItem draggedItem;
    public bool underDrag;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void DragThis(CInventoryItem item){
       Debug.Log(item.itemName);
       imageMain.sprite = item.sprite;
    }

    public void Hide(){
        imageMain.sprite = null;
        // Parks the icon far below the screen with no sprite, without deactivating it.
        this.transform.position = new Vector3(0, -10000, 0);
    }

    public void MoveToMouse()
    {
        transform.position = Input.mousePosition;
    }

    // Update is called once per frame
    void Update()
    {
        if(underDrag)
            transform.position = Input.mousePosition;    
    }
}
