using UnityEngine;

/// <summary>
/// One recipe in a crafting or oven list: the product's icon and count, greyed while it cannot be
/// made, with a lock while its blueprint is locked. A tap goes to the list's owner through the
/// UIEventListener on this object.
/// </summary>
public class NewUIItemCraftEntry : MonoBehaviour
{
    public UISprite imgBt;
    public UILabel txtNum;
    public GameObject ojLock;
    public Compound compound;

    /// <summary>
    /// convertType as ItemConverter.GetConvertType gives it: 0 can be made, 1 lacks materials,
    /// 2 has a locked blueprint.
    /// </summary>
    public void SetCompound(Compound compound, int convertType)
    {
        this.compound = compound;
        NGUITools.SetActive(base.gameObject, true);
        imgBt.spriteName = MonoInstance<UIItemIconFactory>.instance.spriteNames[compound.itemTo];
        imgBt.color = convertType == 0 ? Color.white : Color.grey;
        txtNum.text = compound.itemToCount.ToString();
        NGUITools.SetActive(ojLock, convertType == 2);
    }

    public void SetDepthUp()
    {
        imgBt.depth += 21;
        txtNum.depth += 21;
    }

    public void ResetDepth()
    {
        imgBt.depth -= 21;
        txtNum.depth -= 21;
    }
}
