using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemFileReader
{
    private const string ITEM_DRAWING_FILE_NAME = "Item_Drawing";
    private const string ITEM_MATERIAL_FILE_NAME = "Item_Material";
    private const string ITEM_BASIC_FILE_NAME = "Item_Basic";

    /// <summary>
    /// Builds GlobalData.drawingArray from the table (columns: drawing id, unlocked 0/1); false if
    /// it cannot be read.
    /// </summary>
    public static bool SetItemDrawing()
    {
        try {
            string[] lines = (Resources.Load(ITEM_DRAWING_FILE_NAME) as TextAsset).text.Trim().Split('\n');
            ItemDrawing[] drawings = new ItemDrawing[lines.Length - 1];
            for (int i = 1; i < lines.Length; i++) {
                string[] attrList = lines[i].Trim().Split(',');
                ItemDrawing drawing = new ItemDrawing();
                drawing.isUnlocked = int.Parse(attrList[1]) == 1;
                drawings[int.Parse(attrList[0])] = drawing;
            }
            GlobalData.drawingArray = drawings;
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The tools, weapons and armour into Item.itemPropertyList (columns: item id, item type,
    /// tool type, defense, material, durability); false if it cannot be read.
    /// </summary>
    public static bool SetItemMaterial()
    {
        try {
            string[] lines = (Resources.Load(ITEM_MATERIAL_FILE_NAME) as TextAsset).text.Trim().Split('\n');
            for (int i = 1; i < lines.Length; i++) {
                string[] attrList = lines[i].Trim().Split(',');
                Item.itemPropertyList[int.Parse(attrList[0])] = new ItemToolProperty((ItemType)int.Parse(attrList[1]),
                    (ToolType)int.Parse(attrList[2]), int.Parse(attrList[3]), (ItemMaterial)int.Parse(attrList[4])) { maxDurability = int.Parse(attrList[5]) };
            }
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Every item's price, fuel and text (columns: item id, item type, stacks 0/1, price, fuel
    /// energy, name, brief, and for a feed its summoning favour and digest speed); an item not yet
    /// made is made, and one without a property from the material table gets a common one. False
    /// if it cannot be read.
    /// </summary>
    public static bool SetItemBasic()
    {
        try {
            string[] lines = (Resources.Load(ITEM_BASIC_FILE_NAME) as TextAsset).text.Trim().Split('\n');
            for (int i = 1; i < lines.Length; i++) {
                string[] attrList = lines[i].Trim().Split(',');
                int id = int.Parse(attrList[0]);
                Item item = Item.GetItem(id) ?? new Item(id, int.Parse(attrList[2]) == 1);
                item.SetPrice(int.Parse(attrList[3]));
                int fuelEnergy = int.Parse(attrList[4]);
                if (Item.itemPropertyList[id] == null) {
                    Item.itemPropertyList[id] = new ItemCommonProperty((ItemType)int.Parse(attrList[1]), fuelEnergy > 0, fuelEnergy);
                }
                Item.itemPropertyList[id].SetDescription(new ItemCommonProperty.ItemDescription(attrList[5], attrList[6], new List<ItemSpecific>()));
                if (attrList.Length > 8) {
                    Item.itemPropertyList[id].SetFeedProperty(int.Parse(attrList[7]), int.Parse(attrList[8]));
                }
            }
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }
}
