/*
 * Serializable crafting recipe data. The copy constructor builds a new ingredient list of new
 * ingredient objects, so editing the copy's ingredients leaves the source's untouched, while the
 * sprite reference is shared.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CCraftingRecipe {
	public int recipeTechLevel;

	public string recipeName;
	public Sprite sprite;

	public string textDescription;
	public string textName;

	public List<CCraftingRecipeIngredient> ingredients;

	public CCraftingRecipe()
	{

	}
	public CCraftingRecipe(CCraftingRecipe recipe)
	{
		recipeTechLevel = recipe.recipeTechLevel;

		recipeName = recipe.recipeName;
		sprite = recipe.sprite;

		textDescription = recipe.textDescription; 
		textName = recipe.textName;

		ingredients = new List<CCraftingRecipeIngredient>();
		foreach(CCraftingRecipeIngredient ingredient in recipe.ingredients)
		{
			ingredients.Add(new CCraftingRecipeIngredient(ingredient));
		}
	}
}
