/*
 * Turns the attack stick and the AttackShort button into timed attacks for the player. Update
 * reads the attack axes every frame, raises start and end events as the stick leaves or re-enters
 * its dead zone, aims the model while the stick is held, and calls ExecuteAttack when the stick or
 * button is released, or repeatedly for an automatic gun. A shared cooldown gates each of these
 * calls. ExecuteAttack grades the attack by how far the optional aiming arrow has grown, stores
 * the grade in worldObject.parameters, and starts a coroutine chosen by weapon type. Melee hits
 * land after half the attack time, and a gathering event is raised when nothing is hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Events;

namespace dalvinia
{
    /// <summary>
    /// worldObject and modelObject are dereferenced without checks in Update and the attack
    /// coroutines, so both must be assigned; attackArrowObject is optional and every use of it is
    /// guarded.
    /// </summary>
    public class Player_Combat : MonoBehaviour
    {
        public CWorldObjectBase worldObject;
        public ArrowGrower attackArrowObject;
        public GameObject modelObject;
        /// <summary>
        /// When true, ExecuteAttack returns at once, but its callers in Update still reset the
        /// cooldown afterwards, so a blocked attack costs the same wait as a real one.
        /// </summary>
        public bool isCombatLocked = false;


        //===СОБЫТИЯ===//
        [Space(10)]
        [Header("[Events]")]
        public UnityEvent eventAttackJoystickStart;
        public UnityEvent eventAttackJoystickEnd;
        
        [Space(10)]
        public MyAttackEvent eventAttack;
        public MyGatheringEvent eventAttackGathering;
        public UnityEvent eventAttackImpact;
        
        [Space(10)]
        public AttackTypeTime[] attackTimes;
        public float TimerAttack = 1f;
        /// <summary>
        /// Seconds left before another attack may fire; attacks are allowed at zero or below, so it
        /// can sit slightly negative until the next attack overwrites it.
        /// </summary>
        private float TimerAttackTime = 0;
        /// <summary>
        /// True from the frame the stick passes 0.6 on either axis until the stick returns inside
        /// 0.2 or the button is released.
        /// </summary>
        private bool attackStarted = false;
        private float h, hR, hA, v, vR, vA;
        private Vector2 attackDir2D;
        /// <summary>
        /// SetWeapon updates this instance through CopyValuesFrom rather than replacing the
        /// reference, so it is never null after Awake.
        /// </summary>
        private BIItem weaponItem;

        public string horizontalAttackAxisName = "HorizontalA";
        public string verticalAttackAxisName = "VerticalA";
        public string buttonAttackName = "AttackShort";

        private float attackRadius;
        private int attackLayerMask;

        /// <summary>
        /// Mirrored into the arrow's growImmidiate in Awake and SetWeapon; SetWeapon sets it for
        /// the three sword types and clears it for other weapons.
        /// </summary>
        public bool isOnlyFastAttacks = false;

        //=== Только события ===//
        private bool isAttackJoysitckStart = false;

        void Awake()
        {
            weaponItem = new BIItem();
            // Default speed sent with eventAttack until SetWeapon copies a real item's values over
            // it.
            weaponItem.animationSpeed = 4;
            // Melee overlap tests only see colliders on the "Attackable" layer.
            attackLayerMask = LayerMask.GetMask("Attackable");
            if (attackArrowObject)
            {
                attackArrowObject.growImmidiate = isOnlyFastAttacks;
            }
        }

        void Update()
        {
            hA = CrossPlatformInputManager.GetAxisRaw(horizontalAttackAxisName);
            vA = CrossPlatformInputManager.GetAxisRaw(verticalAttackAxisName);

            // Start needs either axis at or above 0.2 and end needs both below 0.2, so a push along
            // one axis alone raises the start event.
            if(Mathf.Abs(vA) < 0.2f && Mathf.Abs(hA) < 0.2f && isAttackJoysitckStart)
            {
                isAttackJoysitckStart = false;
                eventAttackJoystickEnd.Invoke();
            }
            else if((Mathf.Abs(vA) >= 0.2f || Mathf.Abs(hA) >= 0.2f) && !isAttackJoysitckStart)
            {
                isAttackJoysitckStart = true;
                eventAttackJoystickStart.Invoke();
            }

            if(TimerAttackTime > 0)
            {
                TimerAttackTime -= Time.deltaTime;
            }


            // Button release ends aiming; if the cooldown has not run out, the release is dropped
            // rather than queued.
            if (CrossPlatformInputManager.GetButtonUp("AttackShort"))
            {
                if (attackArrowObject)
                {
                    attackArrowObject.gameObject.SetActive(false);
                }
                attackStarted = false;
                if (attackArrowObject)
                {
                    // growCurrent is zeroed before ExecuteAttack runs, so on this path the arrow
                    // reads as a fast swing whenever growScaleTo is positive.
                    attackArrowObject.growCurrent = 0;
                }

                if (TimerAttackTime <= 0)
                {
                    ExecuteAttack();
                    TimerAttackTime = GetCurrentAttackTime();
                }
            }
            else if (attackStarted)
            {
                // Stick back inside the dead zone: the attack fires with the arrow's current
                // growth, which is not reset here.
                if (Mathf.Abs(vA) < 0.2f && Mathf.Abs(hA) < 0.2f)
                {
                    attackStarted = false;
                    if (TimerAttackTime <= 0)
                    {
                        ExecuteAttack();
                        TimerAttackTime = GetCurrentAttackTime();
                    }
                    
                    if (attackArrowObject)
                    {
                        attackArrowObject.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // The axes are swapped on purpose: vA goes to x and hA to y. For example, vA =
                    // 1 and hA = 0 makes the model first look toward world -X from the player.
                    attackDir2D.x = vA;
                    attackDir2D.y = hA;
                    modelObject.transform.transform.LookAt(transform.position + new Vector3(-attackDir2D.x, 0, attackDir2D.y));
                    // The 135 degree turn about the vertical axis is applied after LookAt, so the
                    // final facing is the stick direction rotated by that amount.
                    modelObject.transform.RotateAround(modelObject.transform.position, Vector3.up, 135);


                    if (attackArrowObject)
                    {
                        attackArrowObject.gameObject.SetActive(true);
                    }
                    // An automatic gun keeps firing while the stick is held, once per cooldown;
                    // other weapons wait for release.
                    if (TimerAttackTime <= 0 && worldObject.parameters.currentWeaponType == EPlayer_WeaponType.gun_automatic)
                    {
                        ExecuteAttack();
                        TimerAttackTime = GetCurrentAttackTime();
                    }
                }
            }
            else if (!attackStarted)
            {
                // Starting needs more than 0.6 while ending needs under 0.2 on both axes, so small
                // wobbles near the edge do not toggle aiming.
                if(Mathf.Abs(vA) > 0.6f || Mathf.Abs(hA) > 0.6f)
                {
                    attackDir2D.x = vA;
                    attackDir2D.y = hA;
                    attackStarted = true;
                }
            }
        }

        public void ExecuteAttack()
        {
            if (isCombatLocked)
            {
                return;
            }

            if (attackArrowObject)
            {
                // With growScaleTo = 2, growCurrent 0.5 gives swing_fast, 1.5 gives swing_medium
                // and 2 or more gives swing_high.
                if (attackArrowObject.growCurrent < attackArrowObject.growScaleTo / 2)
                {
                    worldObject.parameters.currentAttackType = EPlayer_AttackType.swing_fast;
                }
                else if (attackArrowObject.growCurrent < attackArrowObject.growScaleTo)
                {
                    worldObject.parameters.currentAttackType = EPlayer_AttackType.swing_medium;
                }
                else if (attackArrowObject.growCurrent >= attackArrowObject.growScaleTo)
                {
                    worldObject.parameters.currentAttackType = EPlayer_AttackType.swing_high;
                }
            }
            else
            {
                worldObject.parameters.currentAttackType = EPlayer_AttackType.swing_fast;
            }


            // Weapon types other than the four listed start no coroutine, yet currentAttackType
            // has already been written above.
            if (worldObject.parameters.currentWeaponType == EPlayer_WeaponType.sword ||
                worldObject.parameters.currentWeaponType == EPlayer_WeaponType.fastSword)
            {
                // Crouching marks the swing as a backstab, which only stops the gathering fallback
                // when nothing is hit.
                if(worldObject.parameters.movementType == EPlayer_MovementType.croach)
                {
                    StartCoroutine(ExecuteAttackMelee(true));
                }
                else
                {
                    StartCoroutine(ExecuteAttackMelee());
                }
            }
            else if (worldObject.parameters.currentWeaponType == EPlayer_WeaponType.gun_manual)
            {
                StartCoroutine(ExecuteAttackProjectile());
            }
            else if (worldObject.parameters.currentWeaponType == EPlayer_WeaponType.gun_automatic)
            {
                StartCoroutine(ExecuteAttackProjectile());
            }
        }

        /// <summary>
        /// Returns the cooldown for the current attack type: the first matching attackTimes entry
        /// wins, and TimerAttack is used when none match or worldObject is missing.
        /// </summary>
        private float GetCurrentAttackTime()
        {
            if (!worldObject)
            {
                return TimerAttack;
            }

            foreach(AttackTypeTime a in attackTimes)
            {
                if(a.attackType == worldObject.parameters.currentAttackType)
                {
                    return a.timeForAttack;
                }
            }

            return TimerAttack;
        }

        IEnumerator ExecuteAttackMelee(bool backstab = false)
        {
            eventAttack.Invoke(worldObject.parameters.currentWeaponType, worldObject.parameters.currentAttackType, weaponItem.animationSpeed);
            
            // The hit check waits half the attack time, so a swing with 1 s attack time deals
            // damage after 0.5 s.
            yield return new WaitForSeconds(GetCurrentAttackTime() / 2);

            float attackDamage = 10;
            attackRadius = 0.75f;

            attackRadius *= weaponItem.attackDistanceMultiplyer;
            // The item's damageFight replaces the starting 10, and 8 is used when that value is
            // zero.
            attackDamage = weaponItem.damageFight;
            

            if (attackDamage == 0)
            {
                attackDamage = 8;
            }

            // Radius example: multiplier 1 gives 0.75, and growCurrent 0.5 adds 0.375 for 1.125;
            // without an arrow the radius is doubled to 1.5.
            if (attackArrowObject)
            {
                attackRadius += attackRadius * attackArrowObject.growCurrent;
            }
            else
            {
                attackRadius += attackRadius;
            }

            // The sphere centre is 1 unit above the player and 2 units along the model's facing,
            // so hits land in front of the model rather than around the player.
            Collider[] allOverlappingColliders = Physics.OverlapSphere(transform.position + Vector3.up * 1.0f + modelObject.transform.forward * 2, attackRadius, attackLayerMask);

            bool damageproc = false;

            foreach (Collider d in allOverlappingColliders)
            {
                CWorldObjectBase sc = d.GetComponent<CWorldObjectBase>();

                if (sc)
                {
                    // Each overlapping collider is handled separately, so an object with two
                    // colliders in range takes damage and raises the impact event twice.
                    sc.AddHealth(-attackDamage, gameObject);
                    eventAttackImpact.Invoke();
                    damageproc = true;
                }
            }

            // A normal swing that hit nothing passes the weapon item on through
            // eventAttackGathering instead.
            if (!backstab && !damageproc)
            {
                eventAttackGathering.Invoke(weaponItem);
            }
            yield return null;
        }

        IEnumerator ExecuteAttackProjectile()
        {
            // Projectile attacks only raise the attack event here; no hit test is done in this
            // class.
            eventAttack.Invoke(worldObject.parameters.currentWeaponType, worldObject.parameters.currentAttackType, weaponItem.animationSpeed);
            yield return null;
        }

        public void LockCombat()
        {
            isCombatLocked = true;
        }

        public void UnlockCombat()
        {
            isCombatLocked = false;
        }


        public void SetWeapon(BIItem item)
        {
            if(item == null)
            {
                return;
            }

            // Values are copied for any item type, but the fast-attack flag changes only for
            // weapons.
            weaponItem.CopyValuesFrom(item);
            
            if(item.itemType == EBIItemType.Weapon)
            {
                // The three sword types make the arrow grow immediately; any other weapon clears
                // that.
                if(item.weaponType == ZPlayerWeaponType.sword ||
                    item.weaponType == ZPlayerWeaponType.swordfast || 
                    item.weaponType == ZPlayerWeaponType.swordlong)
                {
                    isOnlyFastAttacks = true;
                }
                else
                {
                    isOnlyFastAttacks = false;
                }
                // attackArrowObject is optional, guarded here as in Awake.
                if (attackArrowObject)
                {
                    attackArrowObject.growImmidiate = isOnlyFastAttacks;
                }
            }
        }
    }
}
