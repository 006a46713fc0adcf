/*
 * A precondition that always passes, used by ShopFileReader for every row whose kind is not 0.
 */
using UnityEngine;

public class ShopPrecondition : IShopPrecondition {
    public bool CheckPrecondition() {
        return true;
    }
}
