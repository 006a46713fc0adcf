/*
 * Revive panel that is only shown or hidden here. Show activates the GameObject directly, while
 * Hide goes through NGUITools.SetActive.
 */
using UnityEngine;

public class UIRevive : MonoBehaviour
{
	public UISprite imgMoney;

	public UILabel txtMoney;

	public string coinSpriteName;

	public string gemSpriteName;

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void Show()
	{
	    int currentLvl = MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.Level;
	    
	    base.gameObject.SetActive(true);
	}
}
