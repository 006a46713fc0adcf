using UnityEngine;

/// <summary>
/// What the player holds and does with it: blocks, tools, weapons, magic.
/// </summary>
public class HandHolder : MonoBehaviour
{
    public static HandHolder _instance;

    public GameObject ojHand;
    public GameObject[] ojTools;
    public int currentHoldItemId;
    public HandHolderState state;
    public float MagicCoolTimeRatio;
    public float GainCoolTimeRatio;

    /// <summary>
    /// The package slot in hand, or null for an empty hand.
    /// </summary>
    internal ItemPackageEntry holdEntry;

    // A finger held this long on the selected hotbar slot throws one of the item in hand out; the
    // drop lands this far ahead, past where drops fly back to the player.
    private const float DROP_DURATION = 1f;
    private const float DROP_DISTANCE = 3.5f;
    // How long the finger has been held for the drop; below 0 when no drop is under way.
    private float dropTime = -1f;
    // The cool times under way of the last magic shot and gain, in seconds.
    private float magicCoolTime;
    private float gainCoolTime;

    private void Awake()
    {
        _instance = this;
        currentHoldItemId = -1;
        ResetStates();
    }

    /// <summary>
    /// Whether the item in hand still has durability left.
    /// </summary>
    public bool IsDurability()
    {
        return holdEntry != null && holdEntry.durability > 0;
    }

    public int GetCurrentHoldItemCount()
    {
        return holdEntry == null ? 0 : holdEntry.count;
    }

    /// <summary>
    /// The slot in hand becomes another item, count and place kept: a bucket filled or emptied.
    /// </summary>
    public void ChangeCurrentHoldItem(int itemID)
    {
        World world = MonoInstance<World>.instance;
        if (holdEntry.id >= 0)
        {
            world.itemPackage.itemCountList[holdEntry.id] -= holdEntry.count;
        }
        holdEntry.id = itemID;
        world.itemPackage.itemCountList[itemID] += holdEntry.count;
        currentHoldItemId = itemID;
        world.currentHoldItemId = itemID;
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
    }

    /// <summary>
    /// The weapon in hand shows the enchantment learned (SkillManager.enchantType). No enchant
    /// material came with the project, so the look stays as it is.
    /// </summary>
    public void ChangeCurrentHoldItemMaterial()
    {
    }

    /// <summary>
    /// One of the item in hand is used up; the slot stays in hand even when it reaches 0.
    /// </summary>
    public void RemoveCurrentHoldItem()
    {
        MonoInstance<World>.instance.itemPackage.RemoveItem(holdEntry, 1);
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
    }

    public void SetHoldItem(ItemPackageEntry entry)
    {
        holdEntry = entry;
        currentHoldItemId = entry == null ? -1 : entry.id;
        ojHand.SetActive(entry == null);
    }

    /// <summary>
    /// A finger goes down on the selected hotbar slot: the drop gauge starts filling, if anything is in hand.
    /// </summary>
    public void StartDropItem()
    {
        if (holdEntry != null && holdEntry.count > 0)
        {
            dropTime = 0f;
        }
    }

    /// <summary>
    /// Drops no item: the drop gauge on the hotbar goes away.
    /// </summary>
    public void CancelDropItem()
    {
        dropTime = -1f;
        MonoInstance<GameSceneController>.instance.uiPlaying.HideDropPercentage();
    }

    /// <summary>
    /// The HUD's Shoot button: the learned magic's projectile flies from the eyes along the view with
    /// the skill's damage and speed, burning or freezing at the skill's level, for its magic cost;
    /// then the button cools for the skill's cool time. With none learned, while cooling or with too
    /// little magic, nothing is shot.
    /// </summary>
    public void ShootMagic()
    {
        S_EssePlayer player = MonoInstance<World>.instance.cytarenVib_Man;
        SkillManager skills = player.skillMgr_SM;
        if (!skills.CanUseShootMagic() || MagicCoolTimeRatio < 1f || player.IsDead || !skills.UseMagic(skills.MagicCost))
        {
            return;
        }
        Transform view = player.camTransform;
        Vector3 eyes = view.position + view.forward * PlayerAnimationController.ViewDistance;
        MonoInstance<ProjectileFactory>.instance.Create(skills.magicType, eyes, view.rotation, view.rotation, skills.MagicSpeed, skills.MagicDamage, Entity.CollideLayer.Animal, eyes, skills.MagicLevel - 1);
        player.OnActionComplete(PlayerAction.MagicAttack, 1f);
        magicCoolTime = skills.MagicCoolTime;
        MagicCoolTimeRatio = 0f;
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMagicButton();
    }

    /// <summary>
    /// The HUD's Gain button: the learned gain takes effect (S_EssePlayer.OnGain) with its addition,
    /// duration and level, for its magic cost; then the button cools for its cool time.
    /// </summary>
    public void UseGain()
    {
        S_EssePlayer player = MonoInstance<World>.instance.cytarenVib_Man;
        SkillManager skills = player.skillMgr_SM;
        if (!skills.CanUseGainMagic() || GainCoolTimeRatio < 1f || player.IsDead || !skills.UseMagic(skills.GainCost))
        {
            return;
        }
        player.OnGain(skills.gainType, skills.GainAddition, skills.GainDuration, skills.GainLevel - 1);
        gainCoolTime = skills.GainCoolTime;
        GainCoolTimeRatio = 0f;
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMagicButton();
    }

    /// <summary>
    /// The magic and gain cool times fill their ratios from 0 to 1, shown on the HUD's buttons. The
    /// drop gauge fills while the finger stays; full, one of the item in hand falls ahead, the way the player looks.
    /// </summary>
    private void Update()
    {
        if (MagicCoolTimeRatio < 1f || GainCoolTimeRatio < 1f)
        {
            MagicCoolTimeRatio = CoolDown(MagicCoolTimeRatio, magicCoolTime);
            GainCoolTimeRatio = CoolDown(GainCoolTimeRatio, gainCoolTime);
            MonoInstance<GameSceneController>.instance.uiPlaying.RefreshMagicButton();
        }
        if (dropTime < 0f)
        {
            return;
        }
        dropTime += Time.deltaTime;
        if (dropTime < DROP_DURATION)
        {
            MonoInstance<GameSceneController>.instance.uiPlaying.ShowDropPercentage(dropTime / DROP_DURATION);
            return;
        }
        CancelDropItem();
        S_EssePlayer player = MonoInstance<World>.instance.cytarenVib_Man;
        Vector3 ahead = Vector3.Scale(player.camTransform.forward, new Vector3(1f, 0f, 1f)).normalized * DROP_DISTANCE;
        AABB aabb = new AABB { MinX = player.aabb.MinX + ahead.x, MinY = player.aabb.MinY, MinZ = player.aabb.MinZ + ahead.z, MaxX = player.aabb.MaxX + ahead.x, MaxY = player.aabb.MaxY, MaxZ = player.aabb.MaxZ + ahead.z };
        MonoInstance<FallObjectController>.instance.CreateFallObject(aabb, holdEntry.id, 1);
        RemoveCurrentHoldItem();
    }

    private static float CoolDown(float ratio, float coolTime)
    {
        return coolTime > 0f ? Mathf.Min(ratio + Time.deltaTime / coolTime, 1f) : 1f;
    }

    /// <summary>
    /// Back to the hand at rest: nothing dug, magic and gain ready.
    /// </summary>
    public void ResetStates()
    {
        state = new HandHolderState();
        MagicCoolTimeRatio = 1f;
        GainCoolTimeRatio = 1f;
    }
}
