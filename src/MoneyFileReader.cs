using System;
using System.Collections.Generic;
using UnityEngine;

public class MoneyFileReader
{
    private const string MONEY_FILE_NAME = "Consumable_Money";

    /// <summary>
    /// The coin and gem packs offered for in-app purchase.
    /// </summary>
    public static List<ConsumableMoney> moneyList = new List<ConsumableMoney>();

    /// <summary>
    /// Reads the packs (columns: money type, amount, price); false if the table cannot be read.
    /// </summary>
    public static bool SetConsumableMoney()
    {
        try {
            string[] lines = (Resources.Load(MONEY_FILE_NAME) as TextAsset).text.Trim().Split('\n');
            List<ConsumableMoney> list = new List<ConsumableMoney>();
            for (int i = 1; i < lines.Length; i++) {
                string[] attrList = lines[i].Trim().Split(',');
                list.Add(new ConsumableMoney((MoneyType)int.Parse(attrList[0]), int.Parse(attrList[1]), attrList[2]));
            }
            moneyList = list;
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }
}
