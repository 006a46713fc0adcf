/*
 * Carries what is needed to spawn a creature. The short constructor sets only kind, pose and
 * health. The second adds the saved state (time tick, buff with its elapsed time, centerAxis) and
 * turns on checkAxis. The third chains through the second, also sets favorability and taming
 * probability, and marks the creature ridable. Any field the chosen constructor skips stays at its
 * default: zero, false or the default buff type.
 */
using UnityEngine;

/// <summary>
/// A creature to create: its kind and place, and what a saved one brings back.
/// </summary>
public class AnimalCreateRequest
{
    public AnimalType animalType;
    public Vector3 position;
    public Quaternion rotation;
    public float health;
    public int timeTick;
    public float favorability;
    public int tamingProbability;
    public BuffType buffType;
    public int buffLevel;
    public float buffPassedTime;
    // A saved creature's position is against the centerAxis it was saved with (checkAxis).
    public Vector3i centerAxis;
    /// <summary>
    /// Only the two longer constructors set this true.
    /// </summary>
    public bool checkAxis;
    /// <summary>
    /// True only for requests built with favorability and taming probability.
    /// </summary>
    public bool isRidable;

    public AnimalCreateRequest(AnimalType animalType, Vector3 position, Quaternion rotation, float health)
    {
        this.animalType = animalType;
        this.position = position;
        this.rotation = rotation;
        this.health = health;
    }

    public AnimalCreateRequest(AnimalType animalType, Vector3 position, Quaternion rotation, float health, int timeTick,
        BuffType buffType, int buffLevel, float buffPassedTime, Vector3i centerAxis) : this(animalType, position, rotation, health)
    {
        this.timeTick = timeTick;
        this.buffType = buffType;
        this.buffLevel = buffLevel;
        this.buffPassedTime = buffPassedTime;
        this.centerAxis = centerAxis;
        this.checkAxis = true;
    }

    public AnimalCreateRequest(AnimalType animalType, Vector3 position, Quaternion rotation, float health, int timeTick,
        float favorability, int tamingProbability, BuffType buffType, int buffLevel, float buffPassedTime, Vector3i centerAxis)
        : this(animalType, position, rotation, health, timeTick, buffType, buffLevel, buffPassedTime, centerAxis)
    {
        this.favorability = favorability;
        this.tamingProbability = tamingProbability;
        this.isRidable = true;
    }
}
