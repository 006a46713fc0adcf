/*
 * A quest row owned by a UIPause. Show writes the texts, picks the bonus icon, enables the claim
 * buttons only for completed quests, and then activates the row.
 */
using UnityEngine;

public class UIQuestEntry : MonoBehaviour
{
	public UIPause uiPause;

	public UILabel description;

	public UILabel txtBonusType;

	public UISprite imgBonusType;

	public GameObject btComfirm;

	public UILabel txtExperience;

	public UILabel txtCoin;

	public UILabel txtProgress;

	public UILabel txtCompleted;

	private UIButton[] btComfirmArray;
	
	public void Awake()
	{
		// Caches every UIButton on the claim object so that Show can toggle them all together.
		btComfirmArray = btComfirm.GetComponents<UIButton>();
	}

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void Show(string description, string exp, int bonusType, string coin, string progress, bool isCompleted)
	{
		this.description.text = description;
		txtExperience.text = exp;
		txtCoin.text = coin;
		txtProgress.text = progress;
		// bonusType 0 and 1 use fixed sprite names, and any other value is read as an item ID into
		// the icon table. The text label is hidden in every case.
		if (bonusType == 0)
		{
			txtBonusType.enabled = false;
			imgBonusType.enabled = true;
			imgBonusType.spriteName = "jinbi";
		}
		else if (bonusType == 1)
		{
			txtBonusType.enabled = false;
			imgBonusType.enabled = true;
			imgBonusType.spriteName = "zuanshi";
		}
		else
		{
			txtBonusType.enabled = false;
			imgBonusType.enabled = true;
			imgBonusType.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[bonusType];
		}
		// A completed quest hides its progress and enables the claim buttons; otherwise the
		// buttons are disabled and given the other sprite.
		if (isCompleted)
		{
			txtProgress.enabled = false;
			UIButton[] array = btComfirmArray;
			foreach (UIButton uIButton in array)
			{				
				uIButton.isEnabled = true;
				uIButton.transform.GetComponent<UISprite>().spriteName = "anniu1";	
			}
		}
		else
		{
			txtProgress.enabled = true;
			UIButton[] array = btComfirmArray;
			foreach (UIButton uIButton in array)
			{
				uIButton.isEnabled = false;
				uIButton.transform.GetComponent<UISprite>().spriteName = "ui_bt_high";	
			}
		}
		NGUITools.SetActive(base.gameObject, true);
	}
}
