using UnityEngine;

/// <summary>
/// How the hand answers the touches for what it holds. A tap uses the block aimed at (its OnHit)
/// or else places the held block against it (a hoe ploughs it, food in hand is eaten); a hold
/// digs the block aimed at until it breaks.
/// </summary>
public class HandHolderState
{
    // Blocks within this distance of the eye can be reached.
    private const float MAX_REACH = 6f;

    private bool isDigging;
    private Vector3i digBlockPos;
    private float digTime;
    private float digDuration;

    public void OnInputClick(Vector2 position)
    {
        World world = MonoInstance<World>.instance;
        int holdItemId = world.currentHoldItemId;
        // Water is aimed at only with what uses it: an empty bucket, a lily pad.
        bool hitWater = holdItemId == Item.emptyBucket.id || holdItemId == (int)BlockType.WaterLily || holdItemId == (int)BlockType.WaterLilyPad;
        Ray ray;
        PhysicsHelper.RayHitInfo hitInfo;
        bool isAimed = Aim(position, hitWater, out ray, out hitInfo);
        if (isAimed && hitInfo.entity != null)
        {
            OnHitEntity(hitInfo.entity, ray);
            return;
        }
        ItemCommonProperty property = Item.GetItemProperty(holdItemId);
        if (property != null && property.itemType == ItemType.Food && HandHolder._instance.GetCurrentHoldItemCount() > 0)
        {
            Eat();
            return;
        }
        if (!isAimed)
        {
            return;
        }
        world.cytarenVib_Man.OnActionComplete(PlayerAction.Swing, 1f);
        Block block = world.cytarenVib_Map.GetBlock(hitInfo.blockPos.x, hitInfo.blockPos.y, hitInfo.blockPos.z);
        if (block.OnHit(hitInfo.aabb))
        {
            return;
        }
        // A hoe turns the grass land or dirt it taps into farmland.
        ItemToolProperty tool = property as ItemToolProperty;
        if (tool != null && tool.toolType == ToolType.Hoe)
        {
            world.SetDirtToFarmland(hitInfo.blockPos - world.centerAxis);
            return;
        }
        // Ids below 256 are blocks. The point is moved just inside the block hit, so the placer
        // finds that block and the face from where the point lies in it.
        if (holdItemId >= 0 && holdItemId < 256)
        {
            world.AddBlockAt(hitInfo.hitPoint + ray.direction * 0.001f);
        }
    }

    // What one food in hand gives when eaten: food level and saturation.
    private const int EAT_FOOD_LEVEL = 4;
    private const float EAT_FOOD_SATURATION = 2f;

    /// <summary>
    /// One of the food in hand is eaten and fills the player's food level.
    /// </summary>
    private void Eat()
    {
        World world = MonoInstance<World>.instance;
        world.cytarenVib_Man.hungerMgr.OnRecovery(EAT_FOOD_LEVEL, EAT_FOOD_SATURATION);
        HandHolder._instance.RemoveCurrentHoldItem();
        if (world.isTutorial) MonoInstance<TutorialManager>.instance.IsEated = true;
    }

    // A blow's damage with no weapon, and with a sword by its material's rank; a blow pushes
    // the creature back at this speed.
    private const float HAND_DAMAGE = 1f;
    private const float SWORD_DAMAGE_PER_MATERIAL = 2f;
    private const float KNOCK_BACK_SPEED = 5f;

    /// <summary>
    /// A tap on a creature: a tamed one is mounted, a ridable one is fed its food from the hand,
    /// any other is struck with what the hand holds (a tool wears by one).
    /// </summary>
    private void OnHitEntity(EntityLiving entity, Ray ray)
    {
        World world = MonoInstance<World>.instance;
        S_EssePlayer player = world.cytarenVib_Man;
        HandHolder handHolder = HandHolder._instance;
        if (entity.GetHealth() <= 0 || player.IsDead)
        {
            return;
        }
        if (entity.isTamed)
        {
            if (entity.isRidable && !player.isRiding && entity.CanBeRidden())
            {
                player.Mount(entity, true);
                world.tamedEntityManager.SetSummonedEntity(entity);
            }
            return;
        }
        if (entity.isRidable && world.currentHoldItemId == entity.feedItemID && handHolder.GetCurrentHoldItemCount() > 0)
        {
            if (entity.AddFavorability())
            {
                handHolder.RemoveCurrentHoldItem();
            }
            return;
        }
        float damage = HAND_DAMAGE;
        DamageType damageType = DamageType.Entity;
        SkillManager skills = player.skillMgr_SM;
        ItemToolProperty tool = Item.GetItemProperty(world.currentHoldItemId) as ItemToolProperty;
        if (tool != null && tool.toolType == ToolType.Sword)
        {
            // A learned enchant adds its damage; fire burns and ice freezes at its level.
            damage = SWORD_DAMAGE_PER_MATERIAL * (int)tool.itemMaterial + skills.EnchantDamage;
            damageType |= skills.enchantType == EnchantType.Fire ? DamageType.Burning : skills.enchantType == EnchantType.Ice ? DamageType.Frozen : 0;
        }
        entity.OnDamage(damageType, damage, Mathf.Max(skills.EnchantLevel - 1, 0));
        Vector3 push = ray.direction;
        push.y = 0f;
        entity.pushVelocity = push.normalized * KNOCK_BACK_SPEED;
        player.OnActionComplete(PlayerAction.Attack, 1f);
        if (tool != null && handHolder.holdEntry != null)
        {
            handHolder.holdEntry.ReduceDurability();
            MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
        }
    }

    /// <summary>
    /// Before a touch counts as a hold, the block aimed at is only outlined.
    /// </summary>
    public void OnInputTouchStayPre(Vector2 position)
    {
        Ray ray;
        PhysicsHelper.RayHitInfo hitInfo;
        if (Aim(position, false, out ray, out hitInfo) && hitInfo.entity == null)
        {
            ShowWireFrame(hitInfo.aabb);
        }
    }

    public void OnInputTouchStayStart(Vector2 position)
    {
        isDigging = false;
        OnInputTouchStay(position);
    }

    /// <summary>
    /// Digs the block aimed at; aiming at another block starts over on it. When the time for the
    /// block has passed it is removed with its drops, a tool in hand loses one durability, and
    /// digging goes on with the next block aimed at.
    /// </summary>
    public void OnInputTouchStay(Vector2 position)
    {
        World world = MonoInstance<World>.instance;
        Ray ray;
        PhysicsHelper.RayHitInfo hitInfo;
        if (!Aim(position, false, out ray, out hitInfo) || hitInfo.entity != null)
        {
            StopDigging();
            return;
        }
        Block block = world.cytarenVib_Map.GetBlock(hitInfo.blockPos.x, hitInfo.blockPos.y, hitInfo.blockPos.z);
        if (!block.CanDigging())
        {
            StopDigging();
            return;
        }
        ShowWireFrame(hitInfo.aabb);
        if (!isDigging || hitInfo.blockPos != digBlockPos)
        {
            isDigging = true;
            digBlockPos = hitInfo.blockPos;
            digTime = 0f;
            digDuration = GetDigDuration(block);
            MonoInstance<GameSceneController>.instance.diggingProgress.gameObject.SetActive(true);
            MonoInstance<GameSceneController>.instance.diggingProgress.SetProgress(0f);
            return;
        }
        digTime += Time.deltaTime;
        MonoInstance<GameSceneController>.instance.diggingProgress.SetProgress(Mathf.Min(digTime / digDuration, 1f));
        if (digTime < digDuration)
        {
            return;
        }
        world.blockRemover.RemoveBlockAt(digBlockPos.x, digBlockPos.y, digBlockPos.z, true);
        if (world.isTutorial) MonoInstance<TutorialManager>.instance.InsertBlock(block.type);
        MonoInstance<AudioManager>.instance.PlayDigFinishAudio(block.material);
        world.cytarenVib_Man.OnActionComplete(PlayerAction.Dig, 1f);
        HandHolder handHolder = HandHolder._instance;
        if (handHolder.holdEntry != null && Item.GetItemProperty(handHolder.holdEntry.id) is ItemToolProperty)
        {
            handHolder.holdEntry.ReduceDurability();
            // A worn-out tool goes, except the wood sword and the dark iron pickaxe, which stay in
            // hand to be mended through the purchase dialog.
            if (handHolder.holdEntry.durability == 0 && handHolder.holdEntry.id != Item.woodSword.id && handHolder.holdEntry.id != Item.darkIronPickaxe.id)
            {
                handHolder.RemoveCurrentHoldItem();
            }
            MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
        }
        StopDigging();
    }

    public void OnInputTouchStayEnd(Vector2 position)
    {
        StopDigging();
        MonoInstance<AudioManager>.instance.StopDigAudio();
    }

    private void StopDigging()
    {
        isDigging = false;
        if (MonoInstance<GameSceneController>.instance.diggingProgress.IsPlaying())
        {
            MonoInstance<GameSceneController>.instance.diggingProgress.Stop();
        }
    }

    /// <summary>
    /// Seconds to dig the block: by its material, shorter with the tool for it (a pickaxe for
    /// stone, a saw for wood), the more so the better the tool's material.
    /// </summary>
    private float GetDigDuration(Block block)
    {
        float duration;
        switch (block.material)
        {
            case DiggingType.Stone:
                duration = 2f;
                break;
            case DiggingType.Wood:
                duration = 1.2f;
                break;
            case DiggingType.Dirt:
                duration = 0.6f;
                break;
            case DiggingType.Leaves:
                duration = 0.3f;
                break;
            default:
                duration = 0.4f;
                break;
        }
        ItemToolProperty tool = Item.GetItemProperty(MonoInstance<World>.instance.currentHoldItemId) as ItemToolProperty;
        if (tool != null)
        {
            if (tool.toolType == ToolType.Pickaxe && block.material == DiggingType.Stone)
            {
                duration /= 1f + (int)tool.itemMaterial;
            }
            else if (tool.toolType == ToolType.Saw && block.material == DiggingType.Wood)
            {
                duration /= 1f + (int)tool.itemMaterial;
            }
        }
        return duration;
    }

    /// <summary>
    /// The ray from the camera through the screen point, to the first block (or creature) within
    /// reach of the eyes (in third person the camera stands back behind them).
    /// </summary>
    private bool Aim(Vector2 position, bool hitWater, out Ray ray, out PhysicsHelper.RayHitInfo hitInfo)
    {
        ray = Camera.main.ScreenPointToRay(new Vector3(position.x, position.y, 0f));
        float reach = MAX_REACH + PlayerAnimationController.ViewDistance;
        return PhysicsHelper.RayCast(ray, out hitInfo, reach, reach, hitWater, true);
    }

    private void ShowWireFrame(AABB aabb)
    {
        AABBWireFrame wireFrame = MonoInstance<AABBWireFrame>.instance;
        wireFrame.transform.position = aabb.getPos();
        wireFrame.transform.localScale = new Vector3(aabb.MaxX - aabb.MinX, aabb.MaxY - aabb.MinY, aabb.MaxZ - aabb.MinZ);
        wireFrame.gameObject.SetActive(true);
    }
}
