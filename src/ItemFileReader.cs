using System;
using UnityEngine;

public class ItemFileReader
{
    private const string ITEM_DRAWING_FILE_NAME = "Item_Drawing";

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

    public static bool SetItemMaterial() { throw new NotImplementedException(); }

    public static bool SetItemBasic() { throw new NotImplementedException(); }
}
