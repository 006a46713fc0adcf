using System;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Base of every moving thing in the block world: position, velocity and box, moved against the
/// blocks, saved as NBT.
/// </summary>
public class Entity : MonoBehaviour
{
    public enum CollideLayer
    {
    }

    public int entityID;
    public Vector3 pos;
    public Vector3 velocity;
    public Vector3 pushVelocity;
    public Vector3 lastPosition;
    public Quaternion lastRotation;
    public AABB aabb;
    public float Height;
    public float Width;
    public bool canAutoSwing;
    public bool isInWater;
    public bool isOnWater;
    public Material clonedMaterial;

    protected void Awake()
    {
        AwakeInternal();
    }

    protected void Start()
    {
        StartInternal();
    }

    protected void Update()
    {
        UpdateInternal();
    }

    protected virtual void AwakeInternal() { throw new NotImplementedException(); }

    protected virtual void StartInternal() { throw new NotImplementedException(); }

    protected virtual void UpdateInternal() { throw new NotImplementedException(); }

    public virtual void Create(NbtCompound entityCompound) { throw new NotImplementedException(); }

    public virtual NbtCompound GetNbtData() { throw new NotImplementedException(); }

    public virtual void MoveEntity(float x, float y, float z) { throw new NotImplementedException(); }

    public void PushEntity(float x, float y, float z) { throw new NotImplementedException(); }

    public virtual void OnDamage(DamageType damageType, float amount) { throw new NotImplementedException(); }

    public virtual void OnDamage(DamageType damageType, float amount, int buffLevel) { throw new NotImplementedException(); }

    public virtual void Recycle(bool removeFromChunk = false) { throw new NotImplementedException(); }

    public virtual void Reset() { throw new NotImplementedException(); }

    public void RefreshAABB() { throw new NotImplementedException(); }

    public void ResetSavedChunk() { throw new NotImplementedException(); }
}
