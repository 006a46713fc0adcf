/*
 * A campfire that also cooks. AfterAwake fills each recipe's ingredient and result items from the
 * object collection while keeping their configured counts. Cook runs after every successful fuel
 * burn and counts burns. Once the count exceeds cookTimer, it takes the first recipe whose
 * ingredients are all in the container, removes those ingredients and adds the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCampFireWithPot : CCampFire {
public List<CPotRecipe> recipeIngridients;

public int cookTimer;
int cookTimerCurrent=1;

	public override void AfterAwake()
	{
		foreach (CPotRecipe recipe in recipeIngridients)
		{
			int c;
			foreach (BIItem item in recipe.recipeIngridients)
			{
				 // The configured count is saved and restored around CopyValuesFrom, which fills
				 // the rest of the item from the collection entry.
				 c = item.count;
				item.CopyValuesFrom(CGameManager.manager.objectsCollection.GetItemById(item.id));
				item.count = c;
			}
           c =recipe.result.count;
			recipe.result.CopyValuesFrom(CGameManager.manager.objectsCollection.GetItemById(recipe.result.id));
			recipe.result.count = c;
		}
		cookTimerCurrent = 0;
	}

    public override void BurnFuel()
	{
        fuel.count = 1;
        burned = false;
        if (itemContainer.CheckIfHasItem(fuel))
        {
            itemContainer.TakeItem(fuel, 0);
            itemContainer.UpdateUI();
            parameters.intVarible01 = 1;
            particlesFire.SetActive(true);
			Cook();

        }
        else
        {
            parameters.intVarible01 = 0;
            particlesFire.SetActive(false);
            burned = true;
        }
	}

	public override void Cook()
	{

			// With cookTimer 3, the counter goes 0, 1, 2, 3, 4 over successive burns; the call
			// that sees 4 cooks and resets it, so cooking happens on every fifth burn.
			if(cookTimerCurrent > cookTimer)
			{

				bool cookingPossible = true;
				CPotRecipe recipeToCook = null;
				foreach (CPotRecipe recipe in recipeIngridients)
				{
				
					foreach (BIItem item in recipe.recipeIngridients)
					{
						
						if(!itemContainer.CheckIfHasItem(item))
						{
							cookingPossible = false;
						}
					}
					if(cookingPossible)
					{
						recipeToCook = recipe;
						break;
					}
					// The flag is reset so that a recipe with missing ingredients does not block
					// checking the next recipe.
					cookingPossible=true;
				}

				// If no recipe matches, nothing is taken, but the counter below still resets.
				if(cookingPossible && recipeToCook !=null)
				{
					foreach (BIItem ingridient in recipeToCook.recipeIngridients)
					{
						BIItem itemToTake = new BIItem();
						itemToTake.CopyValuesFrom(ingridient);
						itemContainer.TakeItem(itemToTake,0);
					}

					BIItem receipt = new BIItem();
					receipt.CopyValuesFrom(recipeToCook.result);
					itemContainer.PutItem(receipt,false);

				}

				cookTimerCurrent = 0;

			}
			else
			{
				cookTimerCurrent++;
			}
	}
}
