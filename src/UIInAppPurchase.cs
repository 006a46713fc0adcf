using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coin or gem shop, listing the packs of one money type.
/// </summary>
public class UIInAppPurchase : MonoBehaviour
{
    public UILabel[] txtPacks;

    private MoneyType moneyType;
    private PurchaseCallBack callBack;

    public void Show(MoneyType moneyType, PurchaseCallBack callBack)
    {
        this.moneyType = moneyType;
        this.callBack = callBack;
        int index = 0;
        foreach (ConsumableMoney money in MoneyFileReader.moneyList)
        {
            if (money.moneyType == moneyType && index < this.txtPacks.Length)
            {
                this.txtPacks[index++].text = money.amount + " - " + money.price;
            }
        }
        NGUITools.SetActive(base.gameObject, true);
    }

    /// <summary>
    /// A pack's button: asks the store for the index-th listed pack; only a paid purchase adds its
    /// money, saves it and runs the callback.
    /// </summary>
    public void Buy(int index)
    {
        List<ConsumableMoney> packs = MoneyFileReader.moneyList.FindAll(money => money.moneyType == this.moneyType);
        ConsumableMoney pack = packs[index];
        InAppStore.Purchase(pack.moneyType.ToString() + pack.amount, paid =>
        {
            if (!paid)
            {
                return;
            }
            if (pack.moneyType == MoneyType.Coin)
            {
                GlobalData.coins += pack.amount;
            }
            else
            {
                GlobalData.gems += pack.amount;
            }
            GlobalDataFile.SaveData();
            this.callBack();
        });
    }

    public void Hide()
    {
        NGUITools.SetActive(base.gameObject, false);
    }
}
