/*
 * Renders a text panel describing one inventory item, in a layout chosen by the itemType field:
 * full item stats, pet stats, a recipe with ingredient availability, a one-line recipe, or just
 * name and count. SelectedCellWithItem builds the rich-text strings through LocalizationText and
 * remembers the item, so OnEnable can redraw it when the panel is shown again. Awake must run
 * first, because the recipe layouts read the item collection and the player's backpack through the
 * game manager it finds.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class BISimpleSelectionInfo : MonoBehaviour {
	
	/// <summary>
	/// Optional; every write to it is guarded, so a panel without a type label still works.
	/// </summary>
	public Text typeText;
	public Text infoText;
	/// <summary>
	/// Selects which layout SelectedCellWithItem builds for every item shown on this panel.
	/// </summary>
	public ESelectionInfoType itemType;

	BIItemCollection collection;
	CGameManager gameManager;

	/// <summary>
	/// Last item passed to SelectedCellWithItem, kept so OnEnable can redraw it.
	/// </summary>
	BIItem itemLast;

	/// <summary>
	/// Filled in Awake; BIUICell uses it to place the small info panel above a held cell.
	/// </summary>
	public RectTransform rectTransform;


	private void OnEnable ()
	{
		// Only redraws when the remembered stack still holds something; an emptied item leaves the
		// old text in place.
		if (itemLast != null)
		{ 
			if (itemLast.count > 0)
				SelectedCellWithItem(itemLast);
		}


	}

	public void SelectedCellWithItem (BIItem item)
	{ 
		itemLast = item; 

		// Each layout requires a name longer than one character; anything else, including an info
		// type with no branch here, falls to the final branch, which shows the localized "Empty"
		// label and clears the text.
		if (itemType == ESelectionInfoType.item && item.name.Length > 1)
		{
			Debug.Log("22222222222222222=="+ item.name);
			// Name, yellow description, then count against the stack limit, e.g. count 4 with
			// stackMaxSize 10 shows "x4 ( MAX. 10)".
			infoText.text =" "+ LocalizationText.GetLocalizeTextByKey(item.name)+ " \n " + "<size=45><color=yellow>" + LocalizationText.GetLocalizeTextByKey(item.localizedDescription) +
		   " </color>"+ "\n" + "  x<color=yellow>" + item.count.ToString() + "</color> ( "+ LocalizationText.GetLocalizeTextByKey("MAX. ") + item.stackMaxSize + ")" + "</size> " + "\n" +"\n";

						 
				// Each stat line is yellow when positive, red when negative and left out when
				// zero.
				if (item.itemType == EBIItemType.Food)
				{
					if (item.healAmount > 0)
						infoText.text += LocalizationText.GetLocalizeTextByKey("Treatment :")  + "<color=yellow>"+item.healAmount   + "</color>" + "\n";
					else
						if (item.healAmount < 0)
						infoText.text += LocalizationText.GetLocalizeTextByKey("Treatment :") +  "<color=red>" + item.healAmount + "</color>" + "\n";

					if(item.foodAmount > 0)
						infoText.text += LocalizationText.GetLocalizeTextByKey("Food") + ": " + "<color=yellow>" +item.foodAmount +"</color>" + " " + "\n";
					else
						if (item.foodAmount < 0)
						infoText.text += LocalizationText.GetLocalizeTextByKey("Food") + ": " + "<color=red>" + item.foodAmount + "</color>" + " " + "\n";

					if (item.waterAmount > 0)
						infoText.text += LocalizationText.GetLocalizeTextByKey("Water") + ": " + "<color=yellow>"+ item.waterAmount +"</color>";
					else
						if (item.waterAmount < 0)
						infoText.text += LocalizationText.GetLocalizeTextByKey("Water") + ": " + "<color=red>" + item.waterAmount + "</color>";

					if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Food");
					}

					// Runs after the food block, so a food item with damageFight above 0 also gets
					// the battle lines, and its type label becomes "Arms" instead of "Food".
					if (item.itemType == EBIItemType.Weapon || item.damageFight > 0)
					{
						infoText.text += "\n "+ LocalizationText.GetLocalizeTextByKey("Battle Losses")+ ": " + "<color=yellow>"+ item.damageFight +"\n" + "</color> " + LocalizationText.GetLocalizeTextByKey("Mining Efficiency") + ": " + "<color=yellow>" + item.damageGathering + "</color>";
						if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Arms");
					}

					else
						if (item.itemType == EBIItemType.Building)
						{
							if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Structure");
						}
						else
							if (item.itemType == EBIItemType.Quest)
							{
								if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Task");
							}
							else
								if (item.itemType == EBIItemType.Resource)
								{
									if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Resources");
								}
								else
									if (item.itemType == EBIItemType.Recipe || item.itemType == EBIItemType.AutoRecipe)
									{
										if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Kraft formula");
									}
		}
		else
			if (itemType == ESelectionInfoType.pets && item.name.Length > 1)
			{
				// Pets show only name, description and, for weapons or damaging items, the battle
				// value; the type label is not changed.
				infoText.text = " " + LocalizationText.GetLocalizeTextByKey(item.name) + " \n" + "\n" + " <size=45><color=yellow>" + LocalizationText.GetLocalizeTextByKey(item.localizedDescription) + " </color>" + "</size>";

				if (item.itemType == EBIItemType.Weapon || item.damageFight > 0) infoText.text += "\n" + "\n" + " " + LocalizationText.GetLocalizeTextByKey("Battle Losses") + ": " + "<color=yellow>" + item.damageFight + "\n" + "</color>";
			}
			else
				if (itemType == ESelectionInfoType.recipe && item.name.Length > 1)
				{
					infoText.text = " " + LocalizationText.GetLocalizeTextByKey(item.name) + " \n" + " <size=45><color=yellow>"
					+ LocalizationText.GetLocalizeTextByKey(item.localizedDescription) + "</color>" + "</size>" + "\n";

					// Each ingredient is looked up by id in the collection, and ids it can't find
					// are skipped. The owned count comes from the backpack, and the line is yellow
					// when that count covers the need and red otherwise, e.g. needing 3 with 5
					// owned shows "x 3 (5)" in yellow.
					if (item.craftingIngridients != null)
					{
						int imax = item.craftingIngridients.Length;
						for (int i = 0; i < imax; i++)
						{
							BIItem it = collection.GetItemById(item.craftingIngridients[i].id);
							if (it != null)
							{
								int cnt = gameManager.playerInventory.inventoryBackpack.CountItems(it);
								if (cnt >= item.craftingIngridients[i].count)
								{
									infoText.text += "\n" + LocalizationText.GetLocalizeTextByKey(it.name) + " x " + "<color=yellow>" + item.craftingIngridients[i].count + "</color>" + " (" + cnt + ") ";
								}
								else
								{
									infoText.text += "\n" + LocalizationText.GetLocalizeTextByKey(it.name) + " x " + "<color=red>" + item.craftingIngridients[i].count + "</color>" + " (" + cnt + ") ";
								}
							}
						}
					}

					// Only workbench recipes get a requirement line; it turns yellow when the
					// player's surrounding tech level equals workbench.
					if (item.techType == EBIItemTechType.workbench)
					{
						if (gameManager.playerInteraction.techLevelAround == item.techType)
							infoText.text += "\n" + "\n" + "\n" + " "+ LocalizationText.GetLocalizeTextByKey("Need") +  " <color=yellow>" + LocalizationText.GetLocalizeTextByKey("workbench") + "</color>";
						else
							infoText.text += "\n" + "\n" + "\n" + " " + LocalizationText.GetLocalizeTextByKey("Need") + " <color=red>" + LocalizationText.GetLocalizeTextByKey("workbench") + "</color>";
					}

					if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Prescription");
				}
				else
					if (itemType == ESelectionInfoType.shortrecipe && item.name.Length > 1)
					{
						// Same checks as the recipe layout, but the ingredients run together on
						// one line after the name.
						infoText.text = LocalizationText.GetLocalizeTextByKey(item.name) + " \n ";

						if (item.craftingIngridients != null)
						{
							int imax = item.craftingIngridients.Length;
							for (int i = 0; i < imax; i++)
							{
								BIItem it = collection.GetItemById(item.craftingIngridients[i].id);
								if (it != null)
								{
									int cnt = gameManager.playerInventory.inventoryBackpack.CountItems(it);
									if (cnt >= item.craftingIngridients[i].count)
									{
										infoText.text += LocalizationText.GetLocalizeTextByKey(it.name) + " x " + "<color=yellow>" + item.craftingIngridients[i].count + "</color>" + " (" + cnt + ") " + " ";
									}
									else
									{
										infoText.text += LocalizationText.GetLocalizeTextByKey(it.name) + " x " + "<color=red>" + item.craftingIngridients[i].count + "</color>" + " (" + cnt + ") " + " ";
									}
								}
							}
						}

						if (item.techType == EBIItemTechType.workbench)
						{
							if (gameManager.playerInteraction.techLevelAround == item.techType)
								infoText.text += "\n" + "\n" + "\n" + " " + LocalizationText.GetLocalizeTextByKey("Need") + " <color=yellow>" + LocalizationText.GetLocalizeTextByKey("workbench") + "</color>";

							else
								infoText.text += "\n" + "\n" + "\n" + LocalizationText.GetLocalizeTextByKey("Need") + "<color=red>" + LocalizationText.GetLocalizeTextByKey("workbench") + "</color>";
						}

						if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Prescription");
					}

					else
						if (itemType == ESelectionInfoType.onlyname && item.name.Length > 1)
						{
							// Sets only the info text; the type label keeps its previous value.
							infoText.text = LocalizationText.GetLocalizeTextByKey(item.name) + " x " + item.count;
						}
						else
						{
							if (typeText) typeText.text = LocalizationText.GetLocalizeTextByKey("Empty");
							if (infoText) infoText.text = string.Empty;
						}
	}

	public void ShowText(string s)
	{
		// Replaces the whole text but keeps itemLast, so re-enabling the panel redraws that item
		// over it.
		infoText.text =  s;
	}

	public void Close()
	{
		// Hiding keeps itemLast; OnEnable redraws it when the panel is activated again.
		gameObject.SetActive(false);
	}

	void Awake()
	{ 
		rectTransform = GetComponent<RectTransform>();
		// The manager is found by object name, and collection is only taken when its CGameManager
		// component exists.
		GameObject goManager = GameObject.Find("GAMEMANAGER");
		gameManager = goManager.GetComponent<CGameManager>();
		if (gameManager)
		{
			collection = gameManager.objectsCollection;
		}
	}
}
