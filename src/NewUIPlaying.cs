/*
 * Runs the in-game HUD. It holds six quick-slot entries that mirror the World item package, plus
 * magic and mount buttons tinted or masked from the skill manager and hand holder. It also shows
 * money labels and an editable village name stored in PlayerPrefs. Show reloads the package and
 * refreshes every part in turn, and it turns the camera controller on. Hide stops the joystick,
 * player movement, the camera controller and any pending drop. Quick-slot selection is tracked in
 * currentSelect and also reported to the World.
 */
using UnityEngine;

public class NewUIPlaying : NewUIBase
{
	private void Awake()
	{
		NewUIPlaying._instance = this;
		// A stored value of 0 hides the lock, hand and message objects. When the key is missing
		// the default is 1, so a first run shows them.
		this.isFirstTOFly = PlayerPrefs.GetInt("isFirstTOFly", 1);
		Debug.Log("isfristtofly=====" + this.isFirstTOFly);
		if (this.isFirstTOFly == 0)
		{
			this.btLock.SetActive(false);
			this.handObj.SetActive(false);
			this.mesObj.SetActive(false);
		}
	}

	public void ClearMissionHint()
	{
	}

	/// <summary>
	/// Scans the six quick slots and returns the HUD entry at the same index as the first slot
	/// holding itemID. It returns null if no slot holds it.
	/// </summary>
	public NewUIItemPackageEntry GetItemEntry(int itemID)
	{
		for (int i = 0; i < 6; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			if (itemPackageEntry != null && itemPackageEntry.id >= 0)
			{
				if (itemPackageEntry.id == itemID)
				{
					return this.itemEntrys[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan as GetItemEntry, but returns only whether a match exists.
	/// </summary>
	public bool GetItemEntry2(int itemID)
	{
		for (int i = 0; i < 6; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			if (itemPackageEntry != null && itemPackageEntry.id >= 0)
			{
				if (itemPackageEntry.id == itemID)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Stops the joystick and the player's movement before the panel hides. It also disables the
	/// camera controller and cancels any pending drop, so input does not carry on while the HUD is
	/// away.
	/// </summary>
	public override void Hide()
	{
		this.joyStick.Hide();
		MonoInstance<World>.instance.cytarenVib_Man.StopMove();
		base.Hide();
		MonoInstance<S_CamController>.instance.enabled = false;
		MonoInstance<World>.instance.CancelDropItem();
		if (MonoInstance<World>.instance.isTutorial)
		{
			NGUITools.SetActive(MonoInstance<TutorialManager>.instance.btSkip, false);
		}
	}

	public void HideDropPercentage()
	{
		this.dropPercentageMask.enabled = false;
	}

	public void HideShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, false);
	}

	public void InitialItemPackage()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
	}

	/// <summary>
	/// Returns the index of the first selected entry. It also returns 0 when nothing is selected,
	/// which looks the same as slot 0 being selected.
	/// </summary>
	public int IsCurrentSelected()
	{
		for (int i = 0; i < 6; i++)
		{
			if (this.itemEntrys[i].IsSelected())
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the first of the six slots that already holds id or is empty (id -1); a matching or
	/// empty slot earlier in the order wins. It returns 77 when every slot holds a different item.
	/// </summary>
	public int IsEmptyPack(int id)
	{
		for (int i = 0; i < 6; i++)
		{
			if (MonoInstance<World>.instance.itemPackage.itemEntrys[i].id == id)
			{
				return i;
			}
			if (MonoInstance<World>.instance.itemPackage.itemEntrys[i].id == -1)
			{
				return i;
			}
		}
		return 77;
	}

	/// <summary>
	/// Hooked to the input's onChange in Start, so it runs on every edit. It replaces the world's
	/// stored name and writes the same text under the PlayerPrefs key that Show reads back.
	/// </summary>
	public void OnInputFinished()
	{
		WorldInfo curWorldInfo = WorldInfoManager.GetCurWorldInfo(GlobalData.worldID);
		if (curWorldInfo != null)
		{
			// Setting Length to 0 clears the existing name before the new text is appended.
			curWorldInfo.name.Length = 0;
			curWorldInfo.name.Append(this.uiInput.value);
			PlayerPrefs.SetString("VILLAGE_G" + GlobalData.worldID, this.uiInput.value);
			WorldInfoManager.SaveWorldData();
		}
	}

	/// <summary>
	/// Each button gets white colours when usable and grey when not, and UpdateColor applies them
	/// at once.
	/// </summary>
	private void RefreshButtonState()
	{
		if (MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.CanUseShootMagic())
		{
			this.btShoot.defaultColor = Color.white;
			this.btShoot.hover = Color.white;
			this.btShoot.pressed = Color.grey;
			this.btShoot.UpdateColor(true, true);
		}
		else
		{
			this.btShoot.defaultColor = Color.grey;
			this.btShoot.hover = Color.grey;
			this.btShoot.pressed = new Color(0.25f, 0.25f, 0.25f, 1f);
			this.btShoot.UpdateColor(true, true);
		}
		if (MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.CanUseGainMagic())
		{
			this.btGain.defaultColor = Color.white;
			this.btGain.hover = Color.white;
			this.btGain.pressed = Color.grey;
			this.btGain.UpdateColor(true, true);
		}
		else
		{
			this.btGain.defaultColor = Color.grey;
			this.btGain.hover = Color.grey;
			this.btGain.pressed = new Color(0.25f, 0.25f, 0.25f, 1f);
			this.btGain.UpdateColor(true, true);
		}
		// The mount buttons are usable only outside the boss stage, when the skill manager allows
		// mounting and a tamed entity is selected (selectedEntity ≥ 0).
		if (!MonoInstance<World>.instance.isInBossStage && MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.CanUseMount() && MonoInstance<World>.instance.tamedEntityManager.selectedEntity >= 0)
		{
			foreach (UIButton uibutton in this.btMountGroup)
			{
				uibutton.defaultColor = Color.white;
				uibutton.hover = Color.white;
				uibutton.pressed = Color.grey;
				uibutton.UpdateColor(true, true);
			}
			return;
		}
		foreach (UIButton uibutton2 in this.btMountGroup)
		{
			uibutton2.defaultColor = Color.grey;
			uibutton2.hover = Color.grey;
			uibutton2.pressed = new Color(0.25f, 0.25f, 0.25f, 1f);
			uibutton2.UpdateColor(true, true);
		}
	}

	/// <summary>
	/// A cooldown ratio of 1 or more enables the button and hides its mask. Below 1 the button is
	/// disabled and the mask covers what remains, so a ratio of 0.3 gives a mask fill of 0.7. The
	/// shoot button and the gain button are handled in the same way.
	/// </summary>
	public void RefreshMagicButton()
	{
		float magicCoolTimeRatio = MonoInstance<World>.instance.cytarenVib_Man.handHolder_hh.MagicCoolTimeRatio;
		if (magicCoolTimeRatio >= 1f)
		{
			if (!this.btShoot.isEnabled)
			{
				this.btShoot.isEnabled = true;
			}
			this.btShootMask.fillAmount = 0f;
			this.btShootMask.enabled = false;
		}
		else
		{
			if (this.btShoot.isEnabled)
			{
				this.btShoot.isEnabled = false;
			}
			this.btShootMask.enabled = true;
			this.btShootMask.fillAmount = 1f - magicCoolTimeRatio;
		}
		magicCoolTimeRatio = MonoInstance<World>.instance.cytarenVib_Man.handHolder_hh.GainCoolTimeRatio;
		if (magicCoolTimeRatio >= 1f)
		{
			if (!this.btGain.isEnabled)
			{
				this.btGain.isEnabled = true;
			}
			this.btGainMask.fillAmount = 0f;
			this.btGainMask.enabled = false;
			return;
		}
		if (this.btGain.isEnabled)
		{
			this.btGain.isEnabled = false;
		}
		this.btGainMask.enabled = true;
		this.btGainMask.fillAmount = 1f - magicCoolTimeRatio;
	}

	public void RefreshMoney()
	{
		this.txtCoin.text = GlobalData.coins.ToString();
		this.txtGem.text = GlobalData.gems.ToString();
	}

	public void RefreshPanel()
	{
		this.uiPanel.RebuildAllDrawCalls();
	}

	/// <summary>
	/// An entry is hidden when its slot is empty or when the icon factory has no sprite name for
	/// the item id. Otherwise the entry shows the icon, plus the count unless GameModel is 0.
	/// </summary>
	public void RefreshShortPackage()
	{
		for (int i = 0; i < 6; i++)
		{
			ItemPackageEntry itemPackageEntry = this.itemPackage.GetItemPackageEntry(i);
			if (itemPackageEntry == null || itemPackageEntry.id < 0)
			{
				this.itemEntrys[i].Hide();
			}
			else if (!string.IsNullOrEmpty(MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id]))
			{
				this.itemEntrys[i].Show();
				if (GlobalData.GameModel == 0)
				{
					this.itemEntrys[i].txtNum.transform.gameObject.SetActive(false);
				}
				else
				{
					this.itemEntrys[i].txtNum.text = itemPackageEntry.count.ToString();
				}
				this.itemEntrys[i].imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[itemPackageEntry.id];
				if (this.itemEntrys[i].durabilityBar != null)
				{
					// The durability bar appears only for items that have a durability and are
					// below full, so 30 of 60 shows 0.5; full or non-durable items hide it.
					if (itemPackageEntry.maxDurability > 0 && itemPackageEntry.maxDurability != itemPackageEntry.durability)
					{
						this.itemEntrys[i].durabilityBar.Show();
						this.itemEntrys[i].durabilityBar.SetDurability((float)itemPackageEntry.durability / (float)itemPackageEntry.maxDurability);
					}
					else
					{
						this.itemEntrys[i].durabilityBar.Hide();
					}
				}
			}
			else
			{
				this.itemEntrys[i].Hide();
			}
		}
	}

	private void ResetDropPercentagePosition(Vector3 position)
	{
		this.dropPercentageMask.transform.localPosition = position;
	}

	/// <summary>
	/// Slots 1 to 3 show only the image whose index equals the current magic or gain type. If
	/// neither type matches 1 to 3, slot 0 is shown instead.
	/// </summary>
	private void ResetMagicButtons()
	{
		bool flag = false;
		bool flag2 = false;
		for (int i = 1; i < 4; i++)
		{
			this.imgShootMagic[i].enabled = (i == (int)MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.magicType);
			if (this.imgShootMagic[i].enabled)
			{
				flag = true;
			}
			this.imgGainMagic[i].enabled = (i == (int)MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.gainType);
			if (this.imgGainMagic[i].enabled)
			{
				flag2 = true;
			}
		}
		this.imgShootMagic[0].enabled = !flag;
		this.imgGainMagic[0].enabled = !flag2;
	}

	/// <summary>
	/// Re-selects the current slot without a sound. For a negative currentSelect this clears every
	/// slot.
	/// </summary>
	public void ResetSelectItem()
	{
		this.SetSelect(this.currentSelect, false);
		MonoInstance<World>.instance.CancelDropItem();
	}

	public void SetBossHealth(float radio)
	{
		this.bossHealthFore.fillAmount = radio;
	}

	public void SetBossHealthVisibility(bool visiable)
	{
		this.bossHealthFore.enabled = visiable;
		this.bossHealthBack.enabled = visiable;
	}

	public void SetMountButton(NewUIPlaying.MountState state)
	{
		if (state == NewUIPlaying.MountState.Summon)
		{
			this.imgSummon.enabled = true;
			this.imgDismount.enabled = false;
			return;
		}
		this.imgSummon.enabled = false;
		this.imgDismount.enabled = true;
	}

	/// <summary>
	/// A negative index deselects every entry and stores the index. Otherwise the drop mask moves
	/// to the chosen slot, the previous selection is cleared and the new slot is marked selected.
	/// The World is told about the index in every case.
	/// </summary>
	public void SetSelect(int index, bool playSound = true)
	{
		if (playSound)
		{
			MonoInstance<AudioManager>.instance.PlayButtonSound();
		}
		MonoInstance<World>.instance.OnSetItemSelect(index);
		if (index < 0)
		{
			this.currentSelect = index;
			for (int i = 0; i < this.itemEntrys.Length; i++)
			{
				this.itemEntrys[i].SetUnselected();
			}
			return;
		}
		this.ResetDropPercentagePosition(this.itemEntrys[index].transform.localPosition);
		if (index < this.itemEntrys.Length && index >= 0)
		{
			if (this.currentSelect >= 0)
			{
				this.itemEntrys[this.currentSelect].SetUnselected();
			}
			this.currentSelect = index;
			this.itemEntrys[index].SetSelected();
		}
	}

	/// <summary>
	/// The package reference is reloaded before the short package is refreshed, so the slots show
	/// the World's current package. The village name falls back to a localized prompt when none has
	/// been saved for this world.
	/// </summary>
	public override void Show()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		base.Show();
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.RefreshShortPackage();
		MonoInstance<S_CamController>.instance.enabled = true;
		this.joyStick.Show();
		this.RefreshMagicButton();
		this.RefreshMoney();
		MonoInstance<GameSceneController>.instance.adDisplayManager.ShowFullScreenAd(false);
		this.RefreshButtonState();
		this.ResetMagicButtons();
		string text = PlayerPrefs.GetString("VILLAGE_G" + GlobalData.worldID, LocalizationText.GetLocalizeTextByKey("Your Village Name."));
		Debug.Log("temp name is==============" + text);
		this.uiInput.value = text;
	}

	public void ShowDropPercentage(float fillAmount)
	{
		this.dropPercentageMask.enabled = true;
		this.dropPercentageMask.fillAmount = fillAmount;
	}

	public void ShowFood()
	{
		this.objPlayerStatus.active = true;
		NGUITools.SetActive(this.statusFood, true);
	}

	public void ShowHealth()
	{
		this.objPlayerStatus.active = true;
		NGUITools.SetActive(this.statusHealth, true);
	}

	public void ShowInAppPurchaseCoin()
	{
		MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Coin, new PurchaseCallBack(this.RefreshMoney));
		Platform.FlurryPurchaseJump(0);
	}

	public void ShowInAppPurchaseGem()
	{
		MonoInstance<GameSceneController>.instance.uiInAppPurchase.Show(MoneyType.Gem, new PurchaseCallBack(this.RefreshMoney));
		Platform.FlurryPurchaseJump(1);
	}

	public void ShowJumpButton()
	{
		NGUITools.SetActive(this.objBtJump, true);
	}

	/// <summary>
	/// While riding in first-person view, the view-toggle button's UIButton component is disabled
	/// and the view stays as it is. In every other case the view flips.
	/// </summary>
	public void ChangeRoleCameraView()
	{
		if (!PlayerAnimationController.isThirdView && MonoInstance<World>.instance.cytarenVib_Man.isRiding)
		{
			this.chooseshijiao.GetComponent<UIButton>().enabled = false;
			return;
		}
		PlayerAnimationController.isThirdView = !PlayerAnimationController.isThirdView;
		PlayerAnimationController.Instance.SetThridPlayerView();
	}

	public void ShowMissionHint()
	{
		if (MonoInstance<MissionController>.instance.HasNotClaimed() && !MonoInstance<GameSceneController>.instance.uiPause.gameObject.active)
		{
		}
	}

	public void ShowMountButton()
	{
		NGUITools.SetActive(this.objBtMount, true);
		if (!this.buttons.activeSelf)
		{
			this.buttons.SetActive(true);
		}
	}

	public void ShowShortPackage()
	{
		NGUITools.SetActive(this.shortPackage, true);
		this.RefreshShortPackage();
	}

	/// <summary>
	/// Counts package openings. On every third call the counter resets to 0 and HomeKey.handAd is
	/// set, then the HUD hides and the package screen opens.
	/// </summary>
	public void ShowUIPackage()
	{
		NewUIPlaying.ADNumbers++;
		if (NewUIPlaying.ADNumbers == 3)
		{
			NewUIPlaying.ADNumbers = 0;
			HomeKey.handAd = true;
		}
		this.Hide();
		MonoInstance<GameSceneController>.instance.uiPackage.Show();
	}

	/// <summary>
	/// Hides the HUD first because ShowMount does not hide it.
	/// </summary>
	public void ShowUIMount()
	{
		this.Hide();
		MonoInstance<GameSceneController>.instance.uiPackage.ShowMount();
	}

	private void Start()
	{
		this.uiInput.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.OnInputFinished)));
		this.money.SetActive(false);
	}

	public void WorldName()
	{
	}

	public UIPanel uiPanel;

	public JoyStick joyStick;

	public NewUIItemPackageEntry[] itemEntrys;

	public UIButton btPackage;

	public ItemPackage itemPackage;

	public UILabel txtBiome;

	public UISprite dropPercentageMask;

	public UIButton btShoot;

	public UIButton btGain;

	public UIButton[] btMountGroup;

	public UISprite btShootMask;

	public UISprite btGainMask;

	public UISprite[] imgShootMagic;

	public UISprite[] imgGainMagic;

	public UISprite missionHint;

	public UITweener missionHintTweener;

	public GameObject statusHealth;

	public GameObject statusArmour;

	public GameObject statusFood;

	public GameObject statusMagic;

	public UILabel txtCoin;

	public UILabel txtGem;

	public GameObject objBtShoot;

	public GameObject objBtGain;

	public GameObject objBtMount;

	public GameObject objBtJump;

	public UISprite imgSummon;

	public UISprite imgDismount;

	public UISprite bossHealthBack;

	public UISprite bossHealthFore;

	public GameObject btPause;

	public GameObject shortPackage;

	public GameObject buttonMask;

	public UISprite imgPackage;

	public Transform btDismountTr;

	public GameObject objPlayerStatus;

	public UISprite imgHealth;

	public UISprite imgHealthBack;

	public UISprite imgHealthContainer;

	public UISprite imgFood;

	public UISprite imgFoodBack;

	public UISprite imgFoodContainer;

	public GameObject testView;

	public GameObject money;

	public GameObject mountBt;

	public GameObject buttons;

	public UIInput uiInput;

	public static NewUIPlaying _instance;

	public static int ADNumbers;

	public GameObject handObj;

	public GameObject mesObj;

	public GameObject aimObj;

	public int isFirstTOFly;

	public GameObject btLock;

	public GameObject chooseshijiao;

	/// <summary>
	/// -1 means no quick slot is selected. SetSelect only unselects the previous slot when this
	/// value is 0 or more.
	/// </summary>
	public int currentSelect = -1;

	public enum MountState
	{
		Summon,
		Dismount
	}
}
