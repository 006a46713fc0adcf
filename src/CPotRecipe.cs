/*
 * Serializable pairing of a list of ingredient items with one result item.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CPotRecipe
{
    public List<BIItem> recipeIngridients;
    public BIItem result;
}
