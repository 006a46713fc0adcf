/// <summary>
/// The creatures the player has tamed, the one summoned, and the mount tab they show in.
/// </summary>
public class TamedEntityManager
{
    public NewUITabMount uiMount;
    public TamedEntity[] entitiesCanBeTamed;
    public int selectedEntity = -1;
    // The creature summoned now, or null.
    private EntityLiving summonedEntity;
    // The kind at each tamed index, as the tutorial's steps number them (horse 4, unicorn 7); no
    // other index is named, so those slots hold no kind.
    public static readonly AnimalType[] kinds = { AnimalType.NULL_START, AnimalType.NULL_START, AnimalType.NULL_START, AnimalType.NULL_START, AnimalType.horse, AnimalType.NULL_START, AnimalType.NULL_START, AnimalType.unicorn };
    // The tamed indexes the player has tamed.
    private bool[] unlocked;

    /// <summary>
    /// One entry for each creature kind.
    /// </summary>
    public virtual void Initialize()
    {
        entitiesCanBeTamed = new TamedEntity[kinds.Length];
        for (int i = 0; i < entitiesCanBeTamed.Length; i++) {
            entitiesCanBeTamed[i] = new TamedEntity();
        }
        unlocked = new bool[entitiesCanBeTamed.Length];
    }

    /// <summary>
    /// Once a world tick: a summoned creature that is gone (dead or put away) is no longer
    /// summoned, and the HUD's mount button offers to summon or to dismount.
    /// </summary>
    public virtual void UpdateTick()
    {
        if (summonedEntity == null) {
            return;
        }
        if (!summonedEntity.gameObject.activeSelf || summonedEntity.GetHealth() <= 0) {
            summonedEntity = null;
        }
        S_EssePlayer player = MonoInstance<World>.instance.cytarenVib_Man;
        MonoInstance<GameSceneController>.instance.uiPlaying.SetMountButton(player.isRiding ? NewUIPlaying.MountState.Dismount : NewUIPlaying.MountState.Summon);
    }

    public bool IsUnlocked(int index)
    {
        return unlocked[index];
    }

    /// <summary>
    /// The selected kind comes to the player, who rides it. Refused while riding, in a boss
    /// stage, without the mount skill, with no tamed kind selected or (but in the mount course,
    /// whose unicorn is never fed) while its summoning favour is below what it needs.
    /// </summary>
    public bool Summon()
    {
        World world = MonoInstance<World>.instance;
        S_EssePlayer player = world.cytarenVib_Man;
        if (player.isRiding || player.IsDead || world.isInBossStage || !player.skillMgr_SM.CanUseMount() || selectedEntity < 0 || !unlocked[selectedEntity]) {
            return false;
        }
        TamedEntity tamed = entitiesCanBeTamed[selectedEntity];
        if (!world.isTutorial && tamed.summoningFavorability < tamed.summoningSucceedFavorability) {
            return false;
        }
        if (summonedEntity != null && !summonedEntity.isRiding) {
            summonedEntity.Recycle();
        }
        EntityLiving entity = MonoInstance<AnimalCreator>.instance.Create(new AnimalCreateRequest(kinds[selectedEntity], player.pos, player.transform.rotation, 1));
        entity.SetHealth(entity.maxHealth);
        entity.isTamed = true;
        if (entity.saddle != null) {
            entity.saddle.enabled = true;
        }
        player.Mount(entity, true);
        SetSummonedEntity(entity);
        if (world.isTutorial) {
            MonoInstance<TutorialManager>.instance.IsSummoned = true;
            MonoInstance<TutorialManager>.instance.entitySummoned = entity;
        }
        return true;
    }

    /// <summary>
    /// At the start of a session nothing is summoned yet; the kind selected stays as loaded with
    /// the player.
    /// </summary>
    public virtual void ResetUnlock()
    {
        summonedEntity = null;
    }

    /// <summary>
    /// The kind at this tamed index can be summoned from now on.
    /// </summary>
    public void UnlockTamedEntity(int index)
    {
        unlocked[index] = true;
    }

    public void SetSummonedEntity(EntityLiving entity)
    {
        summonedEntity = entity;
        MonoInstance<GameSceneController>.instance.uiPlaying.SetMountButton(NewUIPlaying.MountState.Dismount);
    }

    /// <summary>
    /// Whether the kind of the entity with this id (in the entity list) has been tamed, or has no tamed index.
    /// </summary>
    public bool IsEntityTamed(int entityID)
    {
        EntityLiving entity = MonoInstance<cytarenClass_EsseFactory>.instance.GetEntityByID(entityID) as EntityLiving;
        return entity == null || System.Array.IndexOf(kinds, entity.animalType) < 0 || unlocked[System.Array.IndexOf(kinds, entity.animalType)];
    }

    /// <summary>
    /// A creature tamed in the world: its kind is unlocked and selected in the mount tab.
    /// </summary>
    public void AddTamedEntity(EntityLiving entity)
    {
        selectedEntity = System.Array.IndexOf(kinds, entity.animalType);
        UnlockTamedEntity(selectedEntity);
    }
}
