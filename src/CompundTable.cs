using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The recipes, read from the Compound table (columns: kind, result id, result count, blueprint id
/// or -1, then pairs of material id and count). Kind 0 is made by hand, 1 only at a crafting table,
/// 2 in an oven (ItemTimedConverter).
/// </summary>
public class CompundTable
{
    private const string COMPOUND_FILE_NAME = "Compound";

    public static Compound[] handCompounds = new Compound[0];
    public static Compound[] craftingTableCompounds = new Compound[0];
    public static Compound[] converterCompounds = new Compound[0];

    public static void Init()
    {
        List<Compound>[] lists = new List<Compound>[] { new List<Compound>(), new List<Compound>(), new List<Compound>() };
        try {
            string[] lines = (Resources.Load(COMPOUND_FILE_NAME) as TextAsset).text.Trim().Split('\n');
            for (int i = 1; i < lines.Length; i++) {
                string[] attrList = lines[i].Trim().Split(',');
                Compound compound = new Compound();
                compound.itemTo = int.Parse(attrList[1]);
                compound.itemToCount = int.Parse(attrList[2]);
                compound.drawingID = int.Parse(attrList[3]);
                int count = (attrList.Length - 4) / 2;
                compound.itemFromList = new int[count];
                compound.itemNeedCountList = new int[count];
                for (int j = 0; j < count; j++) {
                    compound.itemFromList[j] = int.Parse(attrList[4 + j * 2]);
                    compound.itemNeedCountList[j] = int.Parse(attrList[5 + j * 2]);
                }
                lists[int.Parse(attrList[0])].Add(compound);
            }
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
        }
        handCompounds = lists[0].ToArray();
        craftingTableCompounds = lists[1].ToArray();
        converterCompounds = lists[2].ToArray();
    }

    /// <summary>
    /// What the crafting tab offers: the hand recipes, and at a crafting table its own as well.
    /// </summary>
    public static Compound[] GetCraftCompounds(bool isInCraftingTable)
    {
        if (!isInCraftingTable) {
            return (Compound[])handCompounds.Clone();
        }
        Compound[] compounds = new Compound[handCompounds.Length + craftingTableCompounds.Length];
        handCompounds.CopyTo(compounds, 0);
        craftingTableCompounds.CopyTo(compounds, handCompounds.Length);
        return compounds;
    }
}
