using System;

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

    /// <summary>
    /// One entry for each creature kind.
    /// </summary>
    public virtual void Initialize()
    {
        entitiesCanBeTamed = new TamedEntity[(int)AnimalType.NULL_END];
        for (int i = 0; i < entitiesCanBeTamed.Length; i++) {
            entitiesCanBeTamed[i] = new TamedEntity();
        }
    }

    /// <summary>
    /// Once a world tick; with nothing summoned there is nothing to do (the summoned creature's
    /// tick belongs to taming).
    /// </summary>
    public virtual void UpdateTick()
    {
        if (summonedEntity == null) {
            return;
        }
        throw new NotImplementedException();
    }

    /// <summary>
    /// At the start of a session nothing is summoned yet.
    /// </summary>
    public virtual void ResetUnlock()
    {
        summonedEntity = null;
        selectedEntity = -1;
    }

    public void UnlockTamedEntity(int index) { throw new NotImplementedException(); }

    public void SetSummonedEntity(EntityLiving entity) { throw new NotImplementedException(); }

    public bool IsEntityTamed(int entityID) { throw new NotImplementedException(); }

    public void AddTamedEntity(EntityLiving entity) { throw new NotImplementedException(); }
}
