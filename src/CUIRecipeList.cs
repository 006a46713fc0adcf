/*
 * Shows recipes in a fixed pool of cells created in Awake from cellsCount. UpdateCUI fills the
 * pool from a recipe list, and DeselectExcept keeps a single cell highlighted while showing its
 * recipe in the information panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CUIRecipeList : MonoBehaviour
{
    public GameObject uiPanel;
    public GameObject uiScrollView;
    public GameObject uiRecipeCellPrefab;
    public CPlayerInventory playerInventory;
    public CUIInventoryInformation inventoryInformation;

    int selectedCell;

    public int cellsCount = 4;
    List<CUIRecipeItem> uiCells = new List<CUIRecipeItem>();

    void Awake()
    {
        // cellsCount is read here to size the pool; later loops over cellsCount assume it has not
        // changed since Awake.
        for(int i = 0; i < cellsCount; i++){
            GameObject uiItem = Instantiate(uiRecipeCellPrefab, uiPanel.transform);
            uiCells.Add(uiItem.GetComponent<CUIRecipeItem>());
            uiItem.GetComponent<CUIRecipeItem>().recipeList = this;
        }
    }

    /// <summary>
    /// Recipes past the pool of cells are not shown. Cells left over have their
    /// recipe reference cleared and are hidden.
    /// </summary>
    public void UpdateCUI(List<CCraftingRecipe> recipes){

        for(int i = 0; i < cellsCount; i++){
            uiCells[i].recipeName = string.Empty;
            uiCells[i].SetMainImage(uiCells[i].spriteMainDefault);
            uiCells[i].recipe = null;
            uiCells[i].gameObject.SetActive(false);
        }

        // Stops at the shorter of the recipe list and the pool, so an empty list leaves every cell
        // hidden.
        for(int i = 0; i < recipes.Count && i < uiCells.Count; i++){
            uiCells[i].gameObject.SetActive(true);
            uiCells[i].SetMainImage(recipes[i].sprite);
            uiCells[i].recipeName = recipes[i].recipeName;
            uiCells[i].itemPosition = i;
            uiCells[i].recipe = recipes[i];
        }
    }

    /// <summary>
    /// id must be a valid pool index; every other cell is unhighlighted, the chosen cell's recipe
    /// goes to the information panel and the index is stored.
    /// </summary>
    public void DeselectExcept(int id){
        for(int i = 0; i < cellsCount; i++){
            if(i != id){
                uiCells[i].Deselect();
            }
        }
        if(inventoryInformation != null){
            inventoryInformation.gameObject.SetActive(true);
            inventoryInformation.LoadInfo(uiCells[id].recipe);
        }

        selectedCell = id;
    }

    public void CraftSelected(){

    }
}
