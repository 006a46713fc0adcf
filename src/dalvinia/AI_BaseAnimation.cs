/*
 * Drives the creature's Animator. Each frame, Update sets IsMoving and MoveSpeed from the velocity
 * reported by AI_Movement, while the Animate methods set triggers and flags for attack, death,
 * eating, stagger and knockdown. Death stops the per-frame update. OnEnable clears the death and
 * movement flags and resumes it, so a reused object starts alive and idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace dalvinia
{
    public class AI_BaseAnimation : MonoBehaviour
    {
        public Animator animController;
        public GameObject graphicObject;
        public AI_Movement movement;

        private bool needAnimation = true;

        public void OnEnable()
        {
            animController.SetBool("isDead", false);
            animController.SetBool("IsMoving", false);
            needAnimation = true;
        }

        public void Update()
        {
            // Skipped after AnimateDeath, so the movement parameters stay untouched once the
            // creature is dead.
            if (!needAnimation)
                return;

            // Any nonzero speed, whether from the agent or from manual movement, counts as moving.
            if (movement.GetVelocity().magnitude > 0)
            {
                animController.SetBool("IsMoving", true);
                animController.SetFloat("MoveSpeed", movement.GetVelocity().magnitude);
            }
            else
            {
                animController.SetBool("IsMoving", false);
                animController.SetFloat("MoveSpeed", movement.GetVelocity().magnitude);
            }
        }

        public void AnimateAttack()
        {
            animController.SetBool("IsMoving", true); // Бей и попутно двигайся.
            animController.SetTrigger("Attack");
        }
        public void AnimateDeath()
        {
            needAnimation = false;
            animController.SetTrigger("Death");
            animController.SetBool("isDead",true);
        }

        public void AnimateEat()
        {
            // The Eat flag stays on for two seconds, then is cleared.
            StartCoroutine(EatingEn());
        }

        public void AnimateStagger()
        {
            animController.SetTrigger("Stagger");
        }

        public void AnimateKnockdownDown()
        {
            // Stays true until AnimateKnockdownDownUp clears it.
            animController.SetBool("KnockDown", true);
        }

        public void AnimateKnockdownDownUp()
        {
            animController.SetBool("KnockDown", false);
        }

        private IEnumerator EatingEn()
        {
            animController.SetBool("Eat",true);
            yield return new WaitForSeconds(2.0f);
            animController.SetBool("Eat", false);
            yield break;
        }

        public void AnimateMovement()
        {
            animController.SetBool("IsMoving", true);
        }
    }
}
