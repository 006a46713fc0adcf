/*
 * Keeps the recipe list in step with the package. InstanceItems fetches the hand or table recipes
 * and sorts them through World's ItemConverter. It then fills or creates one entry per recipe,
 * hides the rest and redraws the selection. Show and a successful Craft both call it, so each
 * opening and each craft re-sorts the list and updates readiness, while a tap only changes
 * selectedCompound and redraws its materials.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The crafting tab: the recipes made by hand, and at a crafting table its recipes too, ready ones
/// first. A tap on a recipe selects it and shows its materials (have/need); a tap on imgCrafting
/// makes it through World's ItemConverter. A locked blueprint is refused with its message, a full
/// package by the converter.
/// </summary>
public class NewUITabCrafting : NewUITabBase
{
    public bool isInCraftingTable;
    public UISprite imgCrafting;
    public UISprite imgCraftingTitle;

    public GameObject prefabCraftEntry;
    public GameObject ojCraftList;
    public Transform firstItemPos;
    public Vector2 itemPosOffset;
    public NewUIItemPackageEntry resultEntry;
    public NewUIItemPackageEntry[] materialEntrys;

    public Compound selectedCompound;

    private List<NewUIItemCraftEntry> craftEntrys = new List<NewUIItemCraftEntry>();

    public NewUIItemCraftEntry GetCraftEntry(int itemID)
    {
        for (int i = 0; i < craftEntrys.Count; i++)
        {
            // Skips deactivated entries, which still hold recipes from a longer earlier list.
            if (craftEntrys[i].gameObject.activeSelf && craftEntrys[i].compound.itemTo == itemID)
            {
                return craftEntrys[i];
            }
        }
        return null;
    }

    public override void InstanceItems()
    {
        ItemConverter itemConverter = MonoInstance<World>.instance.itemConverter;
        Compound[] compounds = CompundTable.GetCraftCompounds(isInCraftingTable);
        itemConverter.SortCompounds(compounds);
        for (int i = 0; i < compounds.Length; i++)
        {
            // Entries are created only past the count already built; the others are reused.
            if (i >= craftEntrys.Count)
            {
                GameObject gameObject = NGUITools.AddChild(ojCraftList, prefabCraftEntry);
                gameObject.name = "craft" + i;
                gameObject.transform.localPosition = firstItemPos.localPosition + new Vector3(0f, i * itemPosOffset.y, 0f);
                gameObject.GetComponent<UIEventListener>().onClick = OnCraftEntryClick;
                craftEntrys.Add(gameObject.GetComponent<NewUIItemCraftEntry>());
            }
            craftEntrys[i].SetCompound(compounds[i], itemConverter.GetConvertType(compounds[i], false));
        }
        // Entries left over from a longer earlier list are deactivated, not destroyed.
        for (int i = compounds.Length; i < craftEntrys.Count; i++)
        {
            NGUITools.SetActive(craftEntrys[i].gameObject, false);
        }
        // Drops a selection that Array.IndexOf can't find in the new list.
        if (selectedCompound != null && System.Array.IndexOf(compounds, selectedCompound) < 0)
        {
            selectedCompound = null;
        }
        RefreshSelected();
    }

    public override void Show()
    {
        base.Show();
        InstanceItems();
    }

    private void OnCraftEntryClick(GameObject go)
    {
        selectedCompound = go.GetComponent<NewUIItemCraftEntry>().compound;
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.SelectCompound(selectedCompound);
        }
        RefreshSelected();
    }

    /// <summary>
    /// The button imgCrafting.
    /// </summary>
    public void Craft()
    {
        if (selectedCompound == null)
        {
            return;
        }
        ItemConverter itemConverter = MonoInstance<World>.instance.itemConverter;
        int convertType = itemConverter.GetConvertType(selectedCompound, false);
        // Only type 2 shows a message and only type 0 converts; any other type does nothing here.
        if (convertType == 2)
        {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_drawing_locked"]);
        }
        else if (convertType == 0)
        {
            itemConverter.Convert(selectedCompound);
            // Rebuilds the list so it re-sorts with the new counts and the materials line updates.
            InstanceItems();
        }
    }

    private void RefreshSelected()
    {
        if (selectedCompound == null)
        {
            resultEntry.Hide();
            for (int i = 0; i < materialEntrys.Length; i++)
            {
                materialEntrys[i].Hide();
            }
            return;
        }
        ItemPackage itemPackage = MonoInstance<World>.instance.itemPackage;
        resultEntry.SetEntry(new ItemPackageEntry(selectedCompound.itemTo, selectedCompound.itemToCount));
        for (int i = 0; i < materialEntrys.Length; i++)
        {
            // Relies on itemNeedCountList running parallel to itemFromList; materials past the
            // last slot are not shown.
            if (i < selectedCompound.itemFromList.Length)
            {
                int id = selectedCompound.itemFromList[i];
                // Count 0 here, then txtNum is overwritten with have/need: 3 owned of 5 needed
                // reads "3/5".
                materialEntrys[i].SetEntry(new ItemPackageEntry(id, 0));
                materialEntrys[i].txtNum.text = itemPackage.GetItemCount(id) + "/" + selectedCompound.itemNeedCountList[i];
            }
            else
            {
                materialEntrys[i].Hide();
            }
        }
    }
}
