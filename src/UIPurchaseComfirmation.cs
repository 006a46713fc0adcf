/*
 * Purchase confirmation panel with two modes held in the static buyModel: mode 0 crafts an item by
 * paying ten blocks from the package, and mode 1 gives the reward after a video ad. Each Show
 * overload picks the mode and stores the callback, then showModelPn hides the shared money bar and
 * activates the matching model object. OnComfirm later checks or charges according to buyModel,
 * runs the callback, and hides the panel unless a craft is in progress.
 */
using UnityEngine;

public class UIPurchaseComfirmation : MonoBehaviour
{
	public string coinSpriteName;

	public string gemSpriteName;

	public UILabel txtDescription;

	public UILabel txtPrice;
	public UILabel txtPriceBuy;
	
	public UILabel txCost;
	public UILabel txCostBuy;
	public UILabel txBuyNumbers;

	public UISprite imgMoneyType;
	public UISprite imgBuyRewards;
	public UISprite imgMoneyTypeBuy;
	public UISprite imgCostType;
	
	public UILabel txtCoin;

	public UILabel txtGem;

	public UIShop uiShop;

	protected int blockType;
	
	protected int blockCostType;
	
	protected string blockTypeNmae;
	protected string blockCostTypeName;

	protected int price;
	
	protected MoneyType moneyType;

	protected PurchaseCallBack purchaseCallBack;

	protected JumpType jumpType;

    public GameObject uiPurchaseComfirmation;
    public GameObject[] model;
    /// <summary>
    /// Shared by every instance because it is static. 0 selects the craft path and 1 the buy path,
    /// in both OnComfirm and showModelPn.
    /// </summary>
    public static int buyModel;

    /// <summary>
    /// When true, as set by the craft overload of Show, OnComfirm leaves the panel open after
    /// confirming.
    /// </summary>
    private bool isNeedCraft = false;
    
    public GameObject moneyObj;
	
	private void Start()
	{
	}

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}
    
    public void NewHide()
    {
        NGUITools.SetActive(base.gameObject, false);
        NewUIPlaying._instance.money.SetActive(true);
    }

	public virtual void OnComfirm()
	{
	    if (buyModel == 0)
	    {
          
	         // A craft costs a fixed ten items of blockCostType. With fewer, only a toast is shown
	         // and nothing is deducted.
	         if ( MonoInstance<World>.instance.itemPackage.GetItemCount(blockCostType) < 10)
	         {
	             HomeKey.showToast(LocalizationText.GetLocalizeTextByKey("You don't have enough ") + blockCostTypeName + " !");
	         }
	         else
	         {
	             MonoInstance<World>.instance.itemPackage.ReduceItemCount(blockCostType, 10);                 
	             purchaseCallBack();
	         }
	    }else if (buyModel ==1)
	    {
	        // Buy mode takes no payment here; it refreshes both money displays before running the
	        // callback.
	        NewUIPlaying._instance.RefreshMoney();
	        RefreshMoney();
	        purchaseCallBack();
	    }

	    if (!isNeedCraft)
	    {
	        Hide();
	    }
	}

	public void WatchAdToGet()
	{
	    // OnComfirm is handed to the SDK as the callback for the video.
	    CytarenSdk.PlayVideo(OnComfirm);
	    Debug.Log("charuguanggao =============");
	}
    public void OnComfirmCarft()
    {
        // Forces craft mode before confirming, whatever the last Show set.
        buyModel = 0;
        OnComfirm();
    }

    public void OnComfirmBuy()
    {
        // Forces buy mode so that OnComfirm, as the ad callback, takes the buy path.
        buyModel = 1;
        WatchAdToGet();
    }
	
	public void RefreshMoney()
	{
		txtCoin.text = GlobalData.coins.ToString();
		txtGem.text = GlobalData.gems.ToString();
		// uiShop is optional; without it, only this panel's labels update.
		if (uiShop != null)
		{
			uiShop.RefreshMoney();
		}
	}

	public void Show(string description, int price, MoneyType moneyType, PurchaseCallBack callBack, JumpType jumpType)
    {
        buyModel = 1;
        isNeedCraft = false;
        Debug.Log("decription======"+description);
		txtDescription.text = LocalizationText.GetLocalizeTextByKey(description, description);
        this.price = price;
        this.moneyType = moneyType;
        purchaseCallBack = callBack;
        this.jumpType = jumpType;
        txtPriceBuy.text = price.ToString();
		// Only coin and gem set the icon; any other MoneyType keeps the earlier sprite.
		if (moneyType == MoneyType.Coin)
		{
			imgMoneyTypeBuy.spriteName = coinSpriteName;
		}
		else if (moneyType == MoneyType.Gem)
		{
			imgMoneyTypeBuy.spriteName = gemSpriteName;
		}
		NGUITools.SetActive(base.gameObject, true);
	    showModelPn();
    }
    public void Show(string description, int price, int blockType, PurchaseCallBack callBack, JumpType jumpType)
    {
        buyModel = 0;
        isNeedCraft = true;
        txtDescription.text = LocalizationText.GetLocalizeTextByKey(description, description);
        moneyType = MoneyType.Coin;
        purchaseCallBack = callBack;
        this.jumpType = jumpType;
        // Here price selects a cost recipe rather than an amount: 1 costs stone, 2 dirt and 3
        // wood, and the price field becomes 100 or 200. Any other value keeps the cost item and
        // labels from the previous call.
        if (price == 1)
        {
            txtPrice.text = "x 1";
            
            blockCostType = 4;
            blockCostTypeName = " Stone Blocks";
            imgMoneyType.spriteName = "1_Stone";
            
            txCostBuy.text = "" + 100;
            this.price = 100;
            txBuyNumbers.text = "x " + 10;
        }else if (price == 2)
        {
            txtPrice.text = "x 1";
            
            blockCostType = 1;
            blockCostTypeName = " Dirt Blocks";
            imgMoneyType.spriteName = "5_Dirt";
            
            txCostBuy.text = "" + 200;
            this.price = 200;
            txBuyNumbers.text = "x " + 10;
        }
        else if (price == 3)
        {
            txtPrice.text = "x 1";
            
            blockCostType = 5;
            blockCostTypeName = " Wood Blocks";
            imgMoneyType.spriteName = "4_Wood";
            
            txCostBuy.text = "" + 200;
            this.price = 200;
            txBuyNumbers.text = "x " + 10;
        }
        
        
        
        int itemCount =  MonoInstance<World>.instance.itemPackage.GetItemCount(blockCostType);
        // The count turns red through NGUI colour markup when it is short: 7 gives
        // [ff0000]7[-]/10, while 12 gives 12/10.
        if (itemCount >= 10)
        {
            txCost.text = itemCount + "/" + 10;
        }
        else
        {
            txCost.text = "[ff0000]" + itemCount + "[-]/" + 10;
        }
        // The recipe icon set above is replaced by the crafted item's icon, which is also used as
        // the reward image.
        imgMoneyType.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[blockType];
        imgBuyRewards.spriteName = imgMoneyType.spriteName;
        
		// These two items are given singly, so the reward count reads x 1 instead of x 10.
		if (blockType == Item.woodSword.id || blockType == Item.darkIronPickaxe.id)
		{
		    txBuyNumbers.text = "x " + 1;
		}
        
        imgCostType.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[blockCostType];
        
        NGUITools.SetActive(base.gameObject, true);
        showModelPn();
    }

    public void showModelPn()
    {
        NewUIPlaying._instance.money.SetActive(false);
        RefreshMoney();

        foreach (var VARIABLE in model)
        {
            VARIABLE.SetActive(false);
        }

        // model needs at least two entries: index 0 is the craft layout and index 1 the buy
        // layout.
        if (buyModel == 0)
        {
            model[0].SetActive(true);
        }else if (buyModel ==1)
        {
            model[1].SetActive(true);
        }
    }

	public virtual void ShowInAppPurchaseCoin()
	{
		// RefreshMoney goes to the in-app purchase panel as its callback.
		// Platform.FlurryPurchaseJump gets 0 here and 1 in the gem variant.
		MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Coin, RefreshMoney);
		Platform.FlurryPurchaseJump(0);
	}
	
	public virtual void ShowInAppPurchaseGem()
	{
		MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Gem, RefreshMoney);
		Platform.FlurryPurchaseJump(1);
	}
}
