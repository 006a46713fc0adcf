/*
 * Handles a gathering swing with a given weapon item. It searches a sphere in front of the model
 * for the nearest gatherable object and damages it, scaling the damage by whether the object's
 * required tool matches the weapon's gathering group. If nothing gatherable is hit, it damages
 * every object tagged as buildable in the same sphere. The impact event is raised once when either
 * stage processed a hit.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.Events;

namespace dalvinia
{
    public class Player_Gathering : MonoBehaviour
    {
        public GameObject modelObject;

        private int gatheringLayerMask;
        private int buildingLayerMask;

        //===Events===//
        public UnityEvent eventAttackImpact;

        void Awake()
        {
            gatheringLayerMask = LayerMask.GetMask("Gatherable");
            buildingLayerMask = LayerMask.GetMask("Building");
        }

        public void Gathering(BIItem weapon)
        {
            if (weapon == null)
            {
                return;
            }

            // Zero gathering damage falls back to 10, so items without a gathering value still
            // work.
            float attackDamage = weapon.damageGathering;

            if (attackDamage == 0)
            {
                attackDamage = 10;
            }

            bool gatherProcessed = false;
            
            // The overlap below doubles this again, so the sphere radius is 4 times the
            // multiplier, e.g. 4 units for a multiplier of 1.
            float attackRadius = 2 * weapon.attackDistanceMultiplyer;

            Collider[] allOverlappingColliders = Physics.OverlapSphere(transform.position + Vector3.up * 1.0f + modelObject.transform.forward * 2, attackRadius * 2, gatheringLayerMask);
            GameObject currentCollider = null;
            float currentDist = 999;

            foreach(Collider d in allOverlappingColliders)
            {
                CGatherableObject scGather = d.gameObject.GetComponent<CGatherableObject>();

                // Nearest is measured from the player's position, not from the sphere centre in
                // front of the model; only the closest gatherable object is hit.
                if(scGather != null && Vector3.Distance(d.transform.position, transform.position) < currentDist)
                {
                    currentCollider = d.gameObject;
                    currentDist = Vector3.Distance(d.transform.position, transform.position);
                }
            }


            if (currentCollider != null)
            {
                CGatherableObject sc = currentCollider.GetComponent<CGatherableObject>();

                // Objects whose health is already zero or less skip the tool check and get a
                // TakeDamage message with full damage.
                if (sc != null && sc.parameters.health > 0)
                {
                    // The matching tool gives full damage and the normal impact sound.
                    if(sc.toolNeeded == weapon.itemGatheringGroup)
                    {
                        sc.PlayImpactSound();
                        sc.TakeDamage(new CDamage(Mathf.RoundToInt(attackDamage)));
                        gatherProcessed = true;
                    }
                    else if (sc.toolNeeded == EBIItemGatheringGroup.Axe)
                    {
                        // Objects that need an axe still take full damage from the wrong tool, but
                        // play the wrong-impact sound.
                        sc.PlayWrongImpactSound();
                        sc.TakeDamage(new CDamage(Mathf.RoundToInt(attackDamage)));
                        gatherProcessed = true;
                    }
                    else
                    {
                        sc.PlayWrongImpactSound();
                        // Any other tool mismatch gives a tenth of the damage, rounded: 10 becomes
                        // 1 and 4 becomes 0.
                        sc.TakeDamage(new CDamage(Mathf.RoundToInt(attackDamage / 10)));
                        gatherProcessed = true;
                    }
                }
                else
                {
                    currentCollider.SendMessage("TakeDamage", new CDamage(Mathf.RoundToInt(attackDamage)));
                    gatherProcessed = true;
                }
                
            }

            if (!gatherProcessed)
            {
                // The building search runs only when no gatherable object was chosen, and it uses
                // the same centre and radius.
                allOverlappingColliders = Physics.OverlapSphere(transform.position + Vector3.up * 1.0f + modelObject.transform.forward * 2, attackRadius * 2, buildingLayerMask);
                foreach (Collider d in allOverlappingColliders)
                {
                    // Every collider tagged BuildableItem is damaged, and this damage carries the
                    // player object as its source.
                    if (d.gameObject.tag == "BuildableItem")
                    {
                        gatherProcessed = true;
                        d.SendMessage("TakeDamage", new CDamage(Mathf.RoundToInt(attackDamage), gameObject));
                    }
                }
            }
            
            // One impact event per swing, no matter how many buildings were hit.
            if(gatherProcessed)
            {
                eventAttackImpact.Invoke();
            }
        }
    }
}
