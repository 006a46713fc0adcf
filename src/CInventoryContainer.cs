/*
 * Holds an inventory as a list of stacks, capped at sizeMax entries, where items with the same
 * itemName merge up to each stack's maxStackSize. Both AddItem overloads reduce the caller's
 * itemCount, store copies rather than the passed object, and return what could not be stored, or
 * null when everything fit. Every change ends in InformSubscribers, which sends InventoryChanged
 * to each subscribed GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

//"главный класс инвентаря"
public class CInventoryContainer : MonoBehaviour
{
    public List<CInventoryItem> inventory = new List<CInventoryItem>();

    //список обьектов, которым отсылается сообщение "InventoryChanged" при изменении структуры инвентаря
    public List<GameObject> objectsSubscribedToChanges = new List<GameObject>();

    //ссылка на ui контейнер
    public CUIInventoryList ui_inventoryitemList;

    public int currentSelection;//только для ауикка

    public int sizeMax = 10;
    

    void Awake()
    {
        
    }

    //функция подписки
    public void Subscribe(GameObject subscriptor)
    {
        // Duplicates are not checked, so a GameObject subscribed twice gets each message twice.
        objectsSubscribedToChanges.Add(subscriptor);
    }


    public void ConnectWithUI()
    {
        ui_inventoryitemList.SetInventoryContainer(this);
    }

    //добавление предмета в конкретный слот
    public CInventoryItem AddItem(CInventoryItem item, int slotId)
    {
        // An out-of-range slot is handled as adding to any fitting slot; an empty item returns null.
        if (inventory.Count <= slotId)
        {
            return AddItem(item);
        }

        if (item.itemCount == 0)
        {
            return null;
        }

        bool haveAdded = false;
        CInventoryItem itemInSlot = inventory[slotId];
        if (itemInSlot.itemName.Equals(item.itemName))
        {
            if (itemInSlot.itemCount + item.itemCount <= itemInSlot.maxStackSize)
            {
                itemInSlot.itemCount += item.itemCount;
                item.itemCount = 0;
                haveAdded = true;
            }
            else if (itemInSlot.itemCount < itemInSlot.maxStackSize)
            {
                // Partial fill: a slot holding 7 of a maximum of 10, given 5 more, becomes a full
                // 10 and leaves 2 in the incoming item.
                int itemSpaceAvaible = itemInSlot.maxStackSize - itemInSlot.itemCount;
                itemInSlot.itemCount = itemInSlot.maxStackSize;
                item.itemCount -= itemSpaceAvaible;
                haveAdded = true;
            }
        }

        //полное поглощение предмета посланного на добавление 
        if (item.itemCount == 0)
        {
            InformSubscribers();
            return null;
        }

        if (haveAdded)
        {
            // After a partial merge, the leftover goes to a new slot at the end; in a full
            // inventory it is returned instead.
            if (sizeMax == inventory.Count)
            {
                InformSubscribers();
                return item;
            }
            else
            {
                CInventoryItem toPut = new CInventoryItem(item);
                inventory.Add(toPut);
                InformSubscribers();
                return null;
            }
        }
        else
        {
            // A different item in a full inventory displaces the slot: the old stack is removed
            // and returned, and the new item is appended at the end, so later slots shift down by
            // one.
            if (sizeMax == inventory.Count)
            {
                CInventoryItem mem = new CInventoryItem(itemInSlot);
                inventory.RemoveAt(slotId);
                CInventoryItem toPut = new CInventoryItem(item);
                inventory.Add(toPut);
                InformSubscribers();
                return mem;
            }
            else
            {
                // With free room, the item goes to a new slot at the end, not into slotId.
                CInventoryItem toPut = new CInventoryItem(item);
                inventory.Add(toPut);
                InformSubscribers();
                return null;
            }
        }
    }

    //добавление предмета в любой подходящий слот
    //отличается от AddItem тем что мы вне пересчитываем слоты и возможность выдектости в конец инвентаря
    public CInventoryItem AddItem(CInventoryItem item)
    {
        // Tops up every stack with the same name, in order, until the incoming count runs out.
        // With stacks of 9/10 and 8/10 and 4 incoming, both stacks become 10, and the 1 left over
        // gets its own slot if there is room.
        foreach (CInventoryItem invItem in inventory)
        {
            if (item.itemCount == 0)
            {
                break;
            }

            if (invItem.itemName.Equals(item.itemName))
            {
                if (invItem.itemCount + item.itemCount <= invItem.maxStackSize)
                {
                    invItem.itemCount += item.itemCount;
                    item.itemCount = 0;
                }
                else if (invItem.itemCount < invItem.maxStackSize)
                {
                    int itemSpaceAvaible = invItem.maxStackSize - invItem.itemCount;
                    invItem.itemCount = invItem.maxStackSize;
                    item.itemCount -= itemSpaceAvaible;
                }
            }
        }

        if (item.itemCount == 0)
        {
            InformSubscribers();
            return null;
        }

        if (sizeMax == inventory.Count)
        {
            InformSubscribers();
            // The caller's own item object comes back with the remaining count.
            return item;
        }

        CInventoryItem toPut = new CInventoryItem(item);
        inventory.Add(toPut);
        InformSubscribers();
        return null;
    }

    public CInventoryItem TakeItemFromSlot(int slot)
    {
        // Takes the whole stack, so the slot is always removed; the result is copied once more.
        return new CInventoryItem(TakeItemFromSlot(slot, inventory[slot].itemCount));
    }

    //забираем количество count из кортежа
    public CInventoryItem TakeItemFromSlot(int slot, int count)
    {
        CInventoryItem itemFromList = new CInventoryItem(inventory[slot]);

        // Asking for more than the stack holds takes only what is there: taking 8 from a stack of
        // 5 returns 5 and removes the slot.
        if (inventory[slot].itemCount < count) count = inventory[slot].itemCount;

        inventory[slot].itemCount -= count;

        itemFromList.itemCount = count;

        if (inventory[slot].itemCount == 0)
        {
            // Emptied slots are removed, shifting the indices of all later slots down by one.
            inventory.RemoveAt(slot);
        }

        InformSubscribers();
        return itemFromList;
    }

    //информ подписчиков
    public void InformSubscribers()
    {
        foreach (GameObject go in objectsSubscribedToChanges)
        {
            go.SendMessage("InventoryChanged", this);
        }
    }

    public void UpdateUI()
    {
        ui_inventoryitemList.LoadItems(inventory);
    }
}
