using UnityEngine;

/// <summary>
/// The coin or gem shop, listing the packs of one money type.
/// </summary>
public class UIInAppPurchase : MonoBehaviour
{
    public UILabel[] txtPacks;

    public void Show(MoneyType moneyType, PurchaseCallBack callBack)
    {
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

    public void Hide()
    {
        NGUITools.SetActive(base.gameObject, false);
    }
}
