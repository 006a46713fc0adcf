/*
 * A serializable pair of an item name and a required count, with a copy constructor used when
 * recipes are duplicated.
 */
using UnityEngine;

[System.Serializable]
public class CCraftingRecipeIngredient {
	
	public string itemName;
	public int  count;


	public CCraftingRecipeIngredient()
	{
		
	}
	public CCraftingRecipeIngredient (CCraftingRecipeIngredient ingredient)
	{
		this.itemName = ingredient.itemName;
		this.count = ingredient.count;
	}
}
