/*
 * Fills a text panel with details, using the overload chosen by the argument type. For a crafting
 * recipe it shows the name, the description and one "name x count" line per ingredient. For an
 * inventory item it shows the name, the description and the fight and gathering damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIInventoryInformation : MonoBehaviour
{
    private CInventoryItem itemForInfo;
    public Text uiItemDescriptionText;

    public void LoadInfo(CCraftingRecipe item){
        uiItemDescriptionText.text = " \" " + item.textName + " \" \n" + item.textDescription + " \" \n";
        // Without an ingredients list, only the name and description are shown.
        if(item.ingredients != null){
            foreach(CCraftingRecipeIngredient c in item.ingredients){
                uiItemDescriptionText.text += c.itemName + " x " + c.count + " \n";
            }
        }
    }

     public void LoadInfo(CInventoryItem item){
        itemForInfo = item;
        uiItemDescriptionText.text = " \" " + itemForInfo.itemName + " \" \n" +
            itemForInfo.itemDescription + " \n" +
            "\n fight damage : " + itemForInfo.damageFight  + 
            " \n gathering damage : " + itemForInfo.damageGathering;
    }

    public void Hide(){
        this.gameObject.SetActive(false);
    }
}
