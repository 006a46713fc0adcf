/*
 * Drives the window of one timed converter. Show binds the converter and builds one craft entry
 * per converter recipe. Refresh then copies the recipes' readiness, the converter's queue and its
 * fuel into the widgets, and Update repeats Refresh every frame while the window is active. Taps
 * come back through UIEventListener callbacks, wired in Start for the fuel and queue slots and in
 * Show for the craft entries; each callback changes the converter and refreshes. Show must run
 * before Refresh, because Refresh uses converter and indexes craftEntrys for every recipe.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The oven window of one timed converter: its recipes (a tap selects one, the add button queues
/// it and takes its materials), the fuel dialog (imgFuelButton opens it unless forbidFuel; a tap on
/// a fuel burns one of it), the queue (uiQueueEntrys; a tap on a finished product takes it into
/// the package) and the fuel left (txtFuel). Each tappable entry has a UIEventListener.
/// </summary>
public class NewUIConverter : NewUIBase
{
    public UISprite imgFuelButton;
    public GameObject ojDialogFuelList;
    public NewUIItemPackageEntry[] uiQueueEntrys;
    public bool forbidFuel;

    public GameObject prefabCraftEntry;
    public GameObject ojCraftList;
    public Transform firstItemPos;
    public Vector2 itemPosOffset;
    public NewUIItemPackageEntry[] fuelEntrys;
    public UILabel txtFuel;

    public ItemTimedConverter converter;
    public Compound selectedCompound;

    private List<NewUIItemCraftEntry> craftEntrys = new List<NewUIItemCraftEntry>();
    /// <summary>
    /// Item id listed in each fuel slot, at the same index as fuelEntrys, or -1 for an empty slot;
    /// null until the fuel dialog is first listed.
    /// </summary>
    private int[] fuelIDs;

    /// <summary>
    /// Finds the slot that lists this item id in the last ShowDialogFuel listing; gives null before
    /// any listing or when the fuel isn't listed.
    /// </summary>
    public NewUIItemPackageEntry GetFuelEntry(int itemID)
    {
        for (int i = 0; i < fuelEntrys.Length; i++)
        {
            if (fuelIDs != null && fuelIDs[i] == itemID)
            {
                return fuelEntrys[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the first entry whose recipe makes this item; entries hold recipes only after Refresh
    /// has run.
    /// </summary>
    public NewUIItemCraftEntry GetCraftEntry(int itemID)
    {
        for (int i = 0; i < craftEntrys.Count; i++)
        {
            if (craftEntrys[i].compound.itemTo == itemID)
            {
                return craftEntrys[i];
            }
        }
        return null;
    }

    public void HideDialogFuel()
    {
        NGUITools.SetActive(ojDialogFuelList, false);
    }

    /// <summary>
    /// Opens the window of this oven's converter.
    /// </summary>
    public void Show(ItemTimedConverter converter)
    {
        this.converter = converter;
        selectedCompound = null;
        base.Show();
        HideDialogFuel();
        Compound[] compounds = CompundTable.converterCompounds;
        // Starts at the count already built, so reopening the window reuses earlier entries and
        // adds only ones for recipes beyond them; the list never shrinks.
        for (int i = craftEntrys.Count; i < compounds.Length; i++)
        {
            GameObject gameObject = NGUITools.AddChild(ojCraftList, prefabCraftEntry);
            gameObject.name = "craft" + i;
            // Stacks entries down from firstItemPos, itemPosOffset.y apart: with y = -60, entry 2
            // sits 120 units below the first.
            gameObject.transform.localPosition = firstItemPos.localPosition + new Vector3(0f, i * itemPosOffset.y, 0f);
            gameObject.GetComponent<UIEventListener>().onClick = OnCraftEntryClick;
            craftEntrys.Add(gameObject.GetComponent<NewUIItemCraftEntry>());
        }
        Refresh();
    }

    /// <summary>
    /// The close button: back to the playing overlay.
    /// </summary>
    public void Close()
    {
        Hide();
        // During the tutorial this returns to the tutorial's playing overlay, otherwise to the
        // game scene's.
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.ShowUIPlaying();
        }
        else
        {
            MonoInstance<GameSceneController>.instance.uiPlaying.Show();
        }
    }

    /// <summary>
    /// The add button: queues the selected recipe.
    /// </summary>
    public void AddMaterial()
    {
        if (selectedCompound != null)
        {
            converter.Convert(selectedCompound);
            Refresh();
        }
    }

    /// <summary>
    /// The fuel button: lists the fuels in the package.
    /// </summary>
    public void ShowDialogFuel()
    {
        if (forbidFuel)
        {
            return;
        }
        ItemPackage itemPackage = MonoInstance<World>.instance.itemPackage;
        // Rebuilt on every listing, so no slot keeps an id from an earlier listing.
        fuelIDs = new int[fuelEntrys.Length];
        int n = 0;
        // Scans item ids upward from 0 and stops once every slot is filled, so fuels beyond the
        // slot count are left out; with three slots and fuels owned at ids 5 and 9, fuelIDs
        // becomes {5, 9, -1}.
        for (int id = 0; id < itemPackage.itemCountList.Length && n < fuelEntrys.Length; id++)
        {
            ItemCommonProperty property = Item.GetItemProperty(id);
            if (itemPackage.itemCountList[id] > 0 && property != null && property.isItemFue)
            {
                fuelIDs[n] = id;
                fuelEntrys[n].SetEntry(new ItemPackageEntry(id, itemPackage.itemCountList[id]));
                n++;
            }
        }
        // Leftover slots are marked -1, so taps on them are ignored.
        for (int i = n; i < fuelEntrys.Length; i++)
        {
            fuelIDs[i] = -1;
            fuelEntrys[i].Hide();
        }
        NGUITools.SetActive(ojDialogFuelList, true);
    }

    private void OnCraftEntryClick(GameObject go)
    {
        selectedCompound = go.GetComponent<NewUIItemCraftEntry>().compound;
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.SelectCompound(selectedCompound);
        }
    }

    private void OnFuelEntryClick(GameObject go)
    {
        for (int i = 0; i < fuelEntrys.Length; i++)
        {
            // Matches the tapped button to its slot; a slot marked -1 does nothing.
            if (fuelEntrys[i].imgBt.gameObject == go && fuelIDs != null && fuelIDs[i] >= 0)
            {
                converter.AddFuel(fuelIDs[i]);
                // Lists the fuels again because the burned fuel's count changed and it may now be
                // used up.
                ShowDialogFuel();
                Refresh();
                return;
            }
        }
    }

    private void OnQueueEntryClick(GameObject go)
    {
        for (int i = 0; i < uiQueueEntrys.Length; i++)
        {
            if (uiQueueEntrys[i].imgBt.gameObject == go)
            {
                // The slot index is the queue position, since Refresh fills the slots in queue
                // order.
                converter.TakeProduct(i);
                Refresh();
                return;
            }
        }
    }

    private void Refresh()
    {
        ItemConverter itemConverter = MonoInstance<World>.instance.itemConverter;
        Compound[] compounds = CompundTable.converterCompounds;
        for (int i = 0; i < compounds.Length; i++)
        {
            // Readiness comes from World's shared ItemConverter, not from this oven's converter.
            craftEntrys[i].SetCompound(compounds[i], itemConverter.GetConvertType(compounds[i], false));
        }
        List<Compound> queue = converter.GetQueue();
        for (int i = 0; i < uiQueueEntrys.Length; i++)
        {
            // Queue items past the last slot are not shown; slots past the end of the queue are
            // hidden.
            if (i < queue.Count)
            {
                uiQueueEntrys[i].SetEntry(new ItemPackageEntry(queue[i].itemTo, queue[i].itemToCount));
                // White marks a finished product ready to take, grey one still in progress.
                uiQueueEntrys[i].imgBt.color = converter.IsFinished(i) ? Color.white : Color.grey;
            }
            else
            {
                uiQueueEntrys[i].Hide();
            }
        }
        txtFuel.text = converter.GetFuel().ToString();
    }

    private void Start()
    {
        for (int i = 0; i < fuelEntrys.Length; i++)
        {
            fuelEntrys[i].imgBt.GetComponent<UIEventListener>().onClick = OnFuelEntryClick;
        }
        for (int i = 0; i < uiQueueEntrys.Length; i++)
        {
            uiQueueEntrys[i].imgBt.GetComponent<UIEventListener>().onClick = OnQueueEntryClick;
        }
    }

    private void Update()
    {
        // Refreshing every frame keeps the finished colours and the fuel count current while the
        // window is active.
        Refresh();
    }
}
