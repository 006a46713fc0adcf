/*
 * A floor spike trap run as a state machine in Update. While unarmed, the spikes ease back to
 * armedPosition; on arrival the trap becomes armed and pauses for beforeAttackTime. While armed,
 * it looks for targets once per second. On a hit it pushes the spikes to attackPosition, damages
 * everything in the sphere and drops back to unarmed, which starts the next retraction after
 * another pause. LockedTrap's locked flag freezes Update during each pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;
using FMODUnity;
using Game.GlobalComponent;

public class CTrapFloorSpikes : CWorldObjectBase
{
    public GameObject trapBase;
    public GameObject trapSpikes;

    public Vector3 armedPosition, attackPosition;

    public float damage;
    public float checkAttackRadius;
    public Vector3 checkAttackPosition;

    /// <summary>
    /// Layer mask for the "Attackable" layer, used both for detection and for damage.
    /// </summary>
    int enemyMask;
    

    public float activationTime;
    public float beforeAttackTime;
    public float attackTime;
    Vector3 spikesPos;
    float lerpTimer = 0;

    /// <summary>
    /// Target checks run at most once per checkTimerMax seconds rather than every frame; checkTimer
    /// starts at 0, so the first armed frame checks at once.
    /// </summary>
    float checkTimerMax = 1;
    float checkTimer = 0;
    bool attackStarted = false;

    /// <summary>
    /// While true, Update returns at once and the whole cycle pauses; only LockedTrap sets and
    /// clears it.
    /// </summary>
    bool locked = false;

    [EventRef]
    public string FMODEvent_attack_sound;
    EventInstance FMODEventInstance_attack_sound;

    public override void AfterAwake()
    {
        // Only the height is forced: retracted at 0 and extended at 0.655, while x and z keep
        // their Inspector values.
        armedPosition.y = 0;
        attackPosition.y = 0.655f;

        Vector3 _pos = trapSpikes.transform.localPosition;
        _pos += armedPosition;

        _pos = trapSpikes.transform.localPosition;
        _pos += attackPosition; 

        trapSpikes.transform.localPosition = attackPosition;
        parameters.armed = false;

        enemyMask = LayerMask.GetMask("Attackable");

        // The spikes start exactly at armedPosition, so the first Update finds a distance of 0,
        // arms the trap and pauses it for beforeAttackTime.
        trapSpikes.transform.localPosition = armedPosition;

        if (FMODEvent_attack_sound.Length > 0)
        {
            FMODEventInstance_attack_sound = RuntimeManager.CreateInstance(FMODEvent_attack_sound);
        }
    }

    private void Update() {
        if(locked)
            return;


        if(!parameters.armed){
            if(Vector3.Distance(armedPosition, trapSpikes.transform.localPosition) < 0.01f){
                parameters.armed = true;
                lerpTimer = 0;
                StartCoroutine(LockedTrap(beforeAttackTime));
            }
            else{
                // activationTime is a rate: with 2, lerpTimer reaches 1 after 0.5 s. Each step
                // lerps from the current position, so the motion eases further, and once
                // SmoothStep clamps at 1 the spikes land exactly on the target.
                lerpTimer += Time.deltaTime * activationTime;
                trapSpikes.transform.localPosition = Vector3.Lerp(trapSpikes.transform.localPosition, armedPosition, Mathf.SmoothStep(0,1,lerpTimer));
            }           
        }
        else{

            if(attackStarted){
                // The stroke ends within 0.01 of full extension: damage is dealt there, and
                // setting armed false makes the following frames retract the spikes after the
                // pause.
                if(Vector3.Distance(attackPosition, trapSpikes.transform.localPosition) < 0.01f){
                    parameters.armed = false;
                    lerpTimer = 0;
                    attackStarted = false; 
                    StartCoroutine(LockedTrap(beforeAttackTime));

                    Attack();
                }
                else{
                    lerpTimer += Time.deltaTime * attackTime;
                    // The extension uses raw lerpTimer without SmoothStep; Lerp clamps t at 1, so
                    // the spikes still land on attackPosition.
                    trapSpikes.transform.localPosition = Vector3.Lerp(trapSpikes.transform.localPosition, attackPosition, lerpTimer);
                }  
            }
            else{
                if(checkTimer <= 0){
                    checkTimer = checkTimerMax;
                    if(CheckForTarget()){
                       attackStarted = true;
                    }
                }
                else
                {
                    checkTimer -= Time.deltaTime;
                }
            }
        }
    }

    public bool CheckForTarget(){
        Collider[] colliders = Physics.OverlapSphere(this.transform.position + checkAttackPosition, checkAttackRadius, enemyMask);
        // Returns true for any Attackable collider in the sphere, except when the first one found
        // is tagged Player and is the only one. For example, [Player] gives false, while [Player,
        // enemy] and [enemy] give true.
        return colliders.Length > 0 && (colliders[0].tag != "Player" || colliders.Length > 1);
    }

    public void Attack(){

        // The FMOD instance is valid only if AfterAwake created it from a non-empty event path;
        // the point sound is played under the same condition.
        if (FMODEventInstance_attack_sound.isValid())
        {
            FMODEventInstance_attack_sound.set3DAttributes(RuntimeUtils.To3DAttributes(gameObject));
            FMODEventInstance_attack_sound.start();
            PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Player_attack);
        }


        // Damage uses the same sphere as detection but skips the Player filter, so a player
        // standing in it is hit too. Each collider receives the message separately, so an object
        // with two colliders in range is hit twice.
        Collider[] colliders = Physics.OverlapSphere(this.transform.position + checkAttackPosition, checkAttackRadius, enemyMask);
        CDamage atack = new CDamage(damage);
        atack.sender = this.gameObject;
        foreach (Collider c in colliders) {
            c.gameObject.SendMessage("TakeDamage", (System.Object)atack);
        }
    }

    IEnumerator LockedTrap(float time){
        locked = true;

        yield return new WaitForSeconds(time);

        locked = false;
    }

    /// <summary>
    /// Draws the shared detection and damage sphere in the editor when the trap is selected.
    /// </summary>
    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(this.transform.position + checkAttackPosition , checkAttackRadius);
    }
}
