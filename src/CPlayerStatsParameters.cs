/*
 * Serializable stat block holding maxima, their current values, and attack, speed and decay
 * settings. Init copies each maximum into its current value and armorBasePercent into
 * armorCurrent; the constructor calls it, and CPlayerStats.Awake calls it again after Inspector
 * values load, so a base armor of 0 means no damage reduction.
 */
using UnityEngine;

[System.Serializable]
public class CPlayerStatsParameters
{
    public float armorBasePercent;
    [HideInInspector]
    public float armorCurrent=100;

    public float health=100;
    [HideInInspector]
    public float healthCurrent = 100;

    public float food=100;
    [HideInInspector]
    public float foodCurrent=100;

    public float water=100;
    [HideInInspector]
    public float waterCurrent=100;

    public float attackCritChancePercent = 10;
    public float attackCritMultiplier = 2;
    public float attackMultiplier=1;
    public float attackSpeed=100;

    public float walkSpeed = 100;

    public float starvingSpeedPerMin = 60;
    public float dehydrationSpeedPerMin = 30;

    public CPlayerStatsParameters()
    {
        Init();
    }


    public void Init()
    {
        armorCurrent = armorBasePercent;
        healthCurrent = health;
        foodCurrent = food;
        waterCurrent = water;

    }
}
