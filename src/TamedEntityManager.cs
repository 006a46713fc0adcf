using System;

/// <summary>
/// The creatures the player has tamed, the one summoned, and the mount tab they show in.
/// </summary>
public class TamedEntityManager
{
    public NewUITabMount uiMount;
    public TamedEntity[] entitiesCanBeTamed;
    public int selectedEntity = -1;

    public virtual void Initialize() { throw new NotImplementedException(); }

    public virtual void UpdateTick() { throw new NotImplementedException(); }

    public virtual void ResetUnlock() { throw new NotImplementedException(); }

    public void UnlockTamedEntity(int index) { throw new NotImplementedException(); }

    public void SetSummonedEntity(EntityLiving entity) { throw new NotImplementedException(); }

    public bool IsEntityTamed(int entityID) { throw new NotImplementedException(); }

    public void AddTamedEntity(EntityLiving entity) { throw new NotImplementedException(); }
}
