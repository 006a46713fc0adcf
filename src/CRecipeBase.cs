/*
 * Looks up a crafting recipe by exact name, returning the first match or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class CRecipeBase : MonoBehaviour {

	public List<CCraftingRecipe> recipes;
    public CCraftingRecipe GetItemByName (string name) {
        foreach (CCraftingRecipe r in recipes) {
			if (r.recipeName.Equals (name)) {
                return r;
            }
        }

        return null;
    } 
}
