/*
 * Main-menu variant of the purchase panel. Confirming pays price units of blockType from the item
 * package and always closes the panel, and the in-app purchase buttons open the main menu's store
 * instead of the in-game one.
 */
using UnityEngine;

public class UIPurchaseConfirmationInMain : UIPurchaseComfirmation {
	
	public GameObject objMoney;

	public override void OnComfirm()
	{
		if (MonoInstance<World>.instance.itemPackage.GetItemCount(blockType) < price)
		{
		    HomeKey.showToast("You don't have enough "+blockTypeNmae+" !");
		}
		else
		{
			MonoInstance<World>.instance.itemPackage.ReduceItemCount(blockType, price);
			purchaseCallBack();
		}
		Hide();
	}
	
	public override void ShowInAppPurchaseCoin()
	{
		// Besides opening the main menu store with RefreshMoney, this restores the price label and
		// icon, plays the button sound, shows objMoney and closes the platform feature view.
		txtPrice.gameObject.SetActive(true);
		imgMoneyType.gameObject.SetActive(true);
		MonoInstance<ButtonSoundController>.instance.Play();
		MonoInstance<S_MainMenuController>.instance.menuInAppBuy.Show(MoneyType.Coin, RefreshMoney);
		NGUITools.SetActive(objMoney, true);
		Platform.CloseFeatureView();
	}
	
	public override void ShowInAppPurchaseGem()
	{
		txtPrice.gameObject.SetActive(true);
		imgMoneyType.gameObject.SetActive(true);
		MonoInstance<ButtonSoundController>.instance.Play();
		MonoInstance<S_MainMenuController>.instance.menuInAppBuy.Show(MoneyType.Gem, RefreshMoney);
		NGUITools.SetActive(objMoney, true);
		Platform.CloseFeatureView();
	}
}
