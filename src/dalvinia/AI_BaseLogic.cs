/*
 * Base for creature AI. A self-restarting coroutine runs StateMachine once per tick, and each tick
 * calls the handler for currentAction, whose return value becomes the next action. Subclasses
 * override the Action methods and the InitAwake and AfterAwake hooks, and every base handler
 * returns idle. The tick loop starts in OnEnable after a random delay and is stopped in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace dalvinia
{
    public class AI_BaseLogic : MonoBehaviour
    {
        [Header("Базовые параметры")]
        public CWorldObjectBase worldObject;

        public Collider baseCollider;
        public AI_Movement movement;

        protected AI_Actions currentAction;
        protected WaitForSeconds shortWait;
        /// <summary>
        /// Seconds between state machine ticks. It is read once in Awake, so changing it later does
        /// not affect the cached wait.
        /// </summary>
        public float aiTickRate = 1.0f;

        protected void Awake()
        {
            worldObject.objectType = EWorldObjectBaseType.creature;
            // One WaitForSeconds is cached and reused for every tick instead of a new one being
            // created each pass.
            shortWait = new WaitForSeconds(aiTickRate);
            // InitAwake runs before AfterAwake, and both run after the object type and tick wait
            // are set.
            InitAwake();
            AfterAwake();
        }

        public virtual void InitAwake() { }

        public virtual void AfterAwake() { }

        public virtual void OnEnable()
        {
            // A random first delay of 0.1 to 0.9 seconds spreads out creatures enabled together,
            // so their ticks do not all fall on the same frame.
            StartCoroutine(CoroutinedUpdate(Random.Range(0.1f, 0.9f)));
        }

        public virtual void OnDisable()
        {
            StopAllCoroutines();
        }

        protected virtual void StateMachine()
        {
            switch (currentAction)
            {
                case AI_Actions.idle:
                    {
                        currentAction = ActionIdle();
                        break;
                    }
                case AI_Actions.walk:
                    {
                        currentAction = ActionWalk();
                        break;
                    }
                case AI_Actions.attack:
                    {
                        currentAction = ActionAttack();
                        break;
                    }
                case AI_Actions.death:
                    {
                        currentAction = ActionDeath();
                        break;
                    }
                case AI_Actions.stagger:
                    {
                        currentAction = ActionStagger();
                        break;
                    }
                case AI_Actions.search:
                    {
                        currentAction = ActionSearch();
                        break;
                    }
                case AI_Actions.eat:
                    {
                        currentAction = ActionEat();
                        break;
                    }
                case AI_Actions.speak:
                    {
                        currentAction = ActionSpeak();
                        break;
                    }
                case AI_Actions.knockdown:
                    {
                        currentAction = ActionKnockdown();
                        break;
                    }
                case AI_Actions.alarmed:
                    {
                        currentAction = ActionAlarmed();
                        break;
                    }
                case AI_Actions.question:
                    {
                        currentAction = ActionQuestion();
                        break;
                    }
            }            
        }


        IEnumerator CoroutinedUpdate(float startwith)
        {
            if (startwith > 0)
            {
                yield return new WaitForSeconds(startwith);
            }
            else
            {
                yield return shortWait;
            }

            // With aiTickRate 1 and a start delay of 0.4, StateMachine runs at about 0.4, 1.4 and
            // 2.4 seconds, and so on.
            StateMachine();

            // Each pass starts a new coroutine with zero delay, which waits shortWait, and then
            // ends, so only one loop is live at a time.
            StartCoroutine(CoroutinedUpdate(0));
            yield break;
        }

        /// <summary>
        /// The default handlers all fall back to idle, so any action a subclass does not override
        /// returns to idle on the next tick.
        /// </summary>
        protected virtual AI_Actions ActionIdle() { return AI_Actions.idle; }
        protected virtual AI_Actions ActionWalk() { return AI_Actions.idle; }
        protected virtual AI_Actions ActionAttack() { return AI_Actions.idle; }
        protected virtual AI_Actions ActionStagger() { return AI_Actions.idle; }
        protected virtual AI_Actions ActionDeath() { return AI_Actions.idle; }
        protected virtual AI_Actions ActionSearch() { return AI_Actions.idle; }
        protected virtual AI_Actions ActionEat() { return AI_Actions.idle; }

        protected virtual AI_Actions ActionSpeak() { return AI_Actions.idle; }

        protected virtual AI_Actions ActionKnockdown() { return AI_Actions.idle; }

        protected virtual AI_Actions ActionAlarmed() { return AI_Actions.idle; }

        protected virtual AI_Actions ActionQuestion() { return AI_Actions.idle; }
    }
}
