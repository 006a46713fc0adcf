/*
 * Drives the inventory screen: one panel whose tab holder can open on the general, crafting or
 * mount tab. Each Show variant copies the package references it needs from the World singleton,
 * shows the panel and then has the tab holder rebuild its items before selecting a tab index.
 * Awake wires tab changes to a background swap, so the backdrop follows the selected tab. Hiding
 * goes back to either the tutorial's playing UI or the game scene's playing UI, depending on the
 * World's tutorial flag.
 */
using UnityEngine;

public class NewUIPackage : NewUIBase
{
	private void Awake()
	{
		// Registered in Awake so the tab holder can report tab switches as soon as it starts
		// selecting tabs.
		this.uiTabHolder.eventChangeTab = new NewUITabHolder.EventChangeTab(this.OnChangeItemListTab);
	}

	/// <summary>
	/// Closes the panel and the mount tab without showing any other UI, unlike HideUIPackage.
	/// </summary>
	public void HideAfterDeath()
	{
		base.Hide();
		this.uiTabMount.Hide();
	}

	public void HideUIPackage()
	{
		base.Hide();
		this.uiTabMount.Hide();
		if (MonoInstance<World>.instance.isTutorial)
		{
			MonoInstance<TutorialManager>.instance.ShowUIPlaying();
		}
		else
		{
			MonoInstance<GameSceneController>.instance.uiPlaying.Show();
		}
	}

	/// <summary>
	/// A negative target index leaves the background unchanged. Otherwise the target index picks
	/// the sprite name, so backgroundSpriteNames needs an entry for every tab index used (1, 2 and
	/// 3 below).
	/// </summary>
	private void OnChangeItemListTab(int fromIndex, int toIndex)
	{
		if (toIndex >= 0)
		{
			this.background.spriteName = this.backgroundSpriteNames[toIndex];
		}
	}

	/// <summary>
	/// Follows the same steps as Show but ends on tab 3.
	/// </summary>
	public void ShowMount()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		this.flowerPackage = MonoInstance<World>.instance.flowerPackage;
		this.furnaturePackage = MonoInstance<World>.instance.furnaturePackage;
		this.toolPackage = MonoInstance<World>.instance.toolPackage;
		this.foodPackage = MonoInstance<World>.instance.foodPackage;
		this.uiTabCrafting.isInCraftingTable = false;
		base.Show();
		// Any active button in Bts is switched off each time the panel opens.
		for (int i = 0; i < this.Bts.Length; i++)
		{
			if (this.Bts[i].activeSelf)
			{
				this.Bts[i].SetActive(false);
			}
		}
		// The mask object is only switched off outside the tutorial, so in the tutorial it keeps
		// whatever state it already has.
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		// Items are rebuilt after the package fields are refreshed and the panel is shown, so the
		// rebuild sees the current World packages.
		this.uiTabHolder.InstanceItems();
		this.uiTabHolder.SetSelect(3);
	}

	public override void Show()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		this.flowerPackage = MonoInstance<World>.instance.flowerPackage;
		this.furnaturePackage = MonoInstance<World>.instance.furnaturePackage;
		this.toolPackage = MonoInstance<World>.instance.toolPackage;
		this.foodPackage = MonoInstance<World>.instance.foodPackage;
		this.uiTabCrafting.isInCraftingTable = false;
		base.Show();
		for (int i = 0; i < this.Bts.Length; i++)
		{
			if (this.Bts[i].activeSelf)
			{
				this.Bts[i].SetActive(false);
			}
		}
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.uiTabHolder.InstanceItems();
		this.uiTabHolder.SetSelect(1);
	}

	/// <summary>
	/// The crafting view copies only the item and tool packages and sets the crafting-table flag on
	/// the crafting tab. It leaves the Bts buttons as they are, then selects tab 2.
	/// </summary>
	public void ShowCrafting()
	{
		this.itemPackage = MonoInstance<World>.instance.itemPackage;
		this.toolPackage = MonoInstance<World>.instance.toolPackage;
		this.uiTabCrafting.isInCraftingTable = true;
		base.Show();
		if (!MonoInstance<World>.instance.isTutorial)
		{
			this.buttonMask.active = false;
		}
		this.uiTabHolder.InstanceItems();
		this.uiTabHolder.SetSelect(2);
	}

	public ItemPackage itemPackage;

	public FlowerPackage flowerPackage;

	public FurnaturePackage furnaturePackage;

	public ToolPackage toolPackage;

	public FoodPackage foodPackage;

	public NewUITabCrafting uiTabCrafting;

	public NewUITabHolder uiTabHolder;

	public NewUITabMount uiTabMount;

	public string[] backgroundSpriteNames;

	public UISprite background;

	public GameObject buttonMask;

	public UIPanel uiPanelPackage;

	public UISprite imgCrafting;

	public UISprite imgCraftingTitle;

	public UISprite imgClose;

	public UISprite imgMount;

	public UISprite imgMountTitle;

	public GameObject[] Bts;

	/// <summary>
	/// Starts at -1, meaning no selection.
	/// </summary>
	public int currentSelect = -1;
}
