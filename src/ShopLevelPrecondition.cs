/*
 * Lets a shop entry appear only once the level read from skillMgr_SM is at least the given level;
 * an equal level counts.
 */
using UnityEngine;

public class ShopLevelPrecondition : IShopPrecondition {
    int level;

    public ShopLevelPrecondition(int level) {
        this.level = level;
    }

    public bool CheckPrecondition() {
        return MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.Level >= level;
    }
}
