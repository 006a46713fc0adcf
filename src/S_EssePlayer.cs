using System;
using UnityEngine;

/// <summary>
/// The player in the block world: moving, flying, riding, health, and the managers of its food,
/// skills and hand.
/// </summary>
public class S_EssePlayer : Entity
{
    public bool isGravity;
    public bool isRiding;
    public bool isGrounded;
    public bool isDoubleJumped;
    public bool isInLadder;
    public bool forbidPortal;
    public PlayerFlyState flyState;
    public float moveSpeed;
    public EntityLiving ridingEntity;
    public SkillManager skillMgr_SM;
    public HandHolder handHolder_hh;
    public cytarenClass_HungerHolder hungerMgr;
    public NewUIPlayerStatus manStatus;
    public Transform camTransform;

    public bool IsDead
    {
        get { throw new NotImplementedException(); }
    }

    public bool IsInHurtState
    {
        get { throw new NotImplementedException(); }
    }

    public bool IsFullHealth
    {
        get { throw new NotImplementedException(); }
    }

    public float GetJumpSpeed() { throw new NotImplementedException(); }

    public void OnActionComplete(PlayerAction action, float ratio) { throw new NotImplementedException(); }

    public void SetVelocityByInput(Vector3 input, Transform cameraTransform) { throw new NotImplementedException(); }

    public void StopMove() { throw new NotImplementedException(); }

    public void Mount(EntityLiving entity, bool playAnimation) { throw new NotImplementedException(); }

    public void Dismount() { throw new NotImplementedException(); }

    public void Transport(Vector3 position) { throw new NotImplementedException(); }

    public Quaternion GetRotation() { throw new NotImplementedException(); }

    public void SetRotation(Quaternion rotation) { throw new NotImplementedException(); }

    public void OnStartDie() { throw new NotImplementedException(); }

    public void OnRespawn() { throw new NotImplementedException(); }

    public void OnRecoveryAll() { throw new NotImplementedException(); }

    public void ResetAABB() { throw new NotImplementedException(); }

    public void ResetOnPortalState() { throw new NotImplementedException(); }
}
