/*
 * One recipe cell in a CUIRecipeList. Awake sets the default sprites, and the list fills in the
 * recipe, name, image and position. Select highlights this cell and asks the list to clear the
 * other cells and show this recipe's details.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIRecipeItem : MonoBehaviour
{
    public Sprite spriteForeground;
    public Sprite spriteBackground;
    public Sprite spriteMainDefault;
    public Sprite spriteSelectionForeground;

    public Image foregroundImage;
    public Image backgroundImage;
    public Image mainImage;
    /// <summary>
    /// Index in the owning list's cell pool, set by CUIRecipeList.UpdateCUI and passed back through
    /// DeselectExcept.
    /// </summary>
    public int itemPosition;

    public string recipeName;

    public CCraftingRecipe recipe;

    public CUIRecipeList recipeList;
    void Awake()
    {
        foregroundImage.sprite = spriteForeground;
        backgroundImage.sprite = spriteBackground;
        mainImage.sprite = spriteMainDefault;
    }

    public void SetMainImage(Sprite s){
       this.mainImage.sprite = s;
    }

    public void Select(){
        foregroundImage.sprite = spriteSelectionForeground; 

        recipeList.DeselectExcept(itemPosition);
    }

    public void Deselect(){
        foregroundImage.sprite = spriteForeground;
    }

}
