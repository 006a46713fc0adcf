using UnityEngine;

/// <summary>
/// One side of the chest window: a grid of item entries showing the slots it is given (a chest's,
/// or the package grid). A tap on an entry (its icon button has a UIEventListener) goes to uiChest.
/// </summary>
public class NewUIChestPackage : MonoBehaviour
{
    public NewUIItemPackageEntry[] itemEntrys;
    public int currentSelect = -1;
    public NewUIChest uiChest;
    public ItemPackageEntry[] entrys;

    public NewUIItemPackageEntry GetItemEntry(int itemID)
    {
        for (int i = 0; i < itemEntrys.Length && i < entrys.Length; i++)
        {
            if (entrys[i].id == itemID)
            {
                return itemEntrys[i];
            }
        }
        return null;
    }

    public NewUIItemPackageEntry GetEmptyEntry()
    {
        for (int i = 0; i < itemEntrys.Length && i < entrys.Length; i++)
        {
            if (entrys[i].id < 0)
            {
                return itemEntrys[i];
            }
        }
        return null;
    }

    public void SetEntrys(ItemPackageEntry[] entrys)
    {
        this.entrys = entrys;
        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < itemEntrys.Length; i++)
        {
            itemEntrys[i].SetEntry(i < entrys.Length ? entrys[i] : null);
            if (i == currentSelect)
            {
                itemEntrys[i].SetSelected();
            }
            else
            {
                itemEntrys[i].SetUnselected();
            }
        }
    }

    private void OnItemClick(GameObject go)
    {
        for (int i = 0; i < itemEntrys.Length; i++)
        {
            if (itemEntrys[i].imgBt.gameObject == go && i < entrys.Length)
            {
                uiChest.OnItemClick(this, i);
                return;
            }
        }
    }

    private void Start()
    {
        for (int i = 0; i < itemEntrys.Length; i++)
        {
            itemEntrys[i].imgBt.GetComponent<UIEventListener>().onClick = OnItemClick;
        }
    }
}
