/*
 * Builds the shop entry list from the Shop_Sales text resource and hands it to the shop's Init. If
 * anything throws, such as a missing resource or a bad number, it logs the error and returns false
 * before Init is reached.
 */
using System;
using UnityEngine;

public class ShopFileReader {
    private const string SHOP_SALES_FILE_NAME = "Shop_Sales";

    public static bool SetShopAttribute() {
        try {
            char[] lineSeperator = new char[]{ '\n' };
            string[] lines = (Resources.Load(SHOP_SALES_FILE_NAME) as TextAsset).text.Trim().Split(lineSeperator);
            // The first line is skipped as a header, so the array has one slot fewer than the line
            // count.
            ShopEntry[] entryList = new ShopEntry[lines.Length - 1];
            for (int i = 1; i < lines.Length; i++) {
                char[] attributeSeperator = new char[] { ',' };
                // Trimming each row also drops a trailing carriage return. The columns are: 0 item
                // id, 1 amount, 2 money type as its integer, 3 price, 4 precondition kind, 5 that
                // precondition's level.
                string[] attrList = lines[i].Trim().Split(attributeSeperator);
                int netIndex = -1;
                // An empty kind column gives -1 and so the always-true precondition. Kind 0
                // requires the player level given in column 5.
                if (!string.IsNullOrEmpty(attrList[4])) {
                    netIndex = int.Parse(attrList[4]);
                }
                IShopPrecondition precondition = null;
                switch (netIndex) {
                    case 0:
                        precondition = new ShopLevelPrecondition(int.Parse(attrList[5]));
                        break;
                    default:
                        precondition = new ShopPrecondition();
                        break;
                }
                entryList[i - 1] = new ShopEntry(
                    i - 1,
                    int.Parse(attrList[0]),
                    int.Parse(attrList[1]),
                    (MoneyType)int.Parse(attrList[2]),
                    int.Parse(attrList[3]),
                    precondition
                );
            }
            MonoInstance<World>.instance.shop.Init(entryList);
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }

}
