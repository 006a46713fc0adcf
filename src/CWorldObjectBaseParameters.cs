/*
 * A serializable bundle of a world object's state: health, type, flags, a timer, generic values,
 * notes, an item list and the player's movement, weapon and attack kinds.
 */
using System;

/// <summary>
/// sync object for parameters: what a world object saves and restores.
/// </summary>
[Serializable]
public class CWorldObjectBaseParameters
{
    public float health;
    public int type;
    public bool armed;
    public bool destroyNeeded;
    public float time;
    public int intVarible01;
    public float floatVarible02;
    public bool boolVarible01;
    public string stringVarible01;
    public string textNote;
    public string debugString;
    public BIITemShort[] ItemsContentById;
    public CPlayerMovementType movementType;
    public EPlayer_WeaponType currentWeaponType;
    public EPlayer_AttackType currentAttackType;

    /// <summary>
    /// Copies every field from p; ItemsContentById copies the array reference, so both objects then
    /// share one array and a change to its elements shows in both.
    /// </summary>
    public void CopyFrom(CWorldObjectBaseParameters p)
    {
        health = p.health;
        type = p.type;
        armed = p.armed;
        destroyNeeded = p.destroyNeeded;
        time = p.time;
        intVarible01 = p.intVarible01;
        floatVarible02 = p.floatVarible02;
        boolVarible01 = p.boolVarible01;
        stringVarible01 = p.stringVarible01;
        textNote = p.textNote;
        debugString = p.debugString;
        ItemsContentById = p.ItemsContentById;
        movementType = p.movementType;
        currentWeaponType = p.currentWeaponType;
        currentAttackType = p.currentAttackType;
    }
}
