using UnityEngine;

/// <summary>
/// The shop window: the shop's ten sales on show (icon, amount, price in coins or gems, sold
/// out), the time left to the next refresh and the player's money. A sale's button buys it.
/// </summary>
public class UIShop : NewUIBase
{
    public NewUIItemPackageEntry[] saleEntrys;

    public UILabel[] txtPrices;

    public UISprite[] imgMoneyTypes;

    public GameObject[] objSoldOut;

    public UILabel txtLeftTime;

    public UILabel txtCoin;

    public UILabel txtGem;

    public string coinSpriteName = "jinbi";

    public string gemSpriteName = "zuanshi";

    /// <summary>
    /// A day after the last refresh the shop puts new sales on show before the window opens.
    /// </summary>
    public override void Show()
    {
        Shop shop = MonoInstance<World>.instance.shop;
        if (shop.GetLeftTime() <= 0)
        {
            shop.RefreshSales();
            shop.ResetLastRefreshTime();
        }
        base.Show();
        RefreshSales();
        RefreshMoney();
    }

    /// <summary>
    /// A sale's button. A bought sale is sold out, goes to the package and shows on the hotbar;
    /// short of money the shop opens the coin or gem purchase instead.
    /// </summary>
    public void Buy(int index)
    {
        MonoInstance<AudioManager>.instance.PlayButtonSound();
        World world = MonoInstance<World>.instance;
        if (world.shop.BuyFromShop(world.cytarenVib_Man, index))
        {
            GlobalDataFile.SaveData();
            RefreshSales();
            RefreshMoney();
            MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
        }
    }

    private void RefreshSales()
    {
        Shop shop = MonoInstance<World>.instance.shop;
        for (int i = 0; i < saleEntrys.Length; i++)
        {
            ShopEntry entry = shop.GetSaleEntry(i);
            if (entry == null)
            {
                saleEntrys[i].Hide();
                txtPrices[i].text = string.Empty;
                continue;
            }
            saleEntrys[i].Show();
            saleEntrys[i].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[entry.itemID];
            saleEntrys[i].txtNum.text = "x" + entry.amount;
            txtPrices[i].text = entry.price.ToString();
            imgMoneyTypes[i].spriteName = entry.moneyType == MoneyType.Coin ? coinSpriteName : gemSpriteName;
            NGUITools.SetActive(objSoldOut[i], entry.isSoldOut);
        }
        int leftTime = shop.GetLeftTime();
        txtLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", leftTime / 3600, leftTime / 60 % 60, leftTime % 60);
    }

    /// <summary>
    /// The money labels here and on the HUD; also the callback of the coin/gem purchase.
    /// </summary>
    public void RefreshMoney()
    {
        txtCoin.text = GlobalData.coins.ToString();
        txtGem.text = GlobalData.gems.ToString();
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMoney();
    }
}
