/*
 * Runs a hostile AI that chases the player inside alertDistance, attacks inside attackDistance,
 * staggers on heavy hits, and at zero health dies, drops loot and hides its health bar. TakeDamage
 * and CheckHealth set the isDead and isStaggered flags, which the action methods read on later
 * ticks. The attack animation only starts a SendPlayerDamage coroutine, which applies damage half
 * a second later if the player is still in range.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CAISimple : CAIBase
{
	public float alertDistance = 15;
	public float attackDistance = 1;
	public float attackDamage = 20;
	[Header("Связь параметров в объекте синхронизации CWorldObjectBaseParameters и параметров CAISimple")]
	[Header("parameters.health - жизни AI(aiHealth применяется только для скейла хелсбара)")]
	[Header("parameters.type - тип модельки из набора graphicModels")]
	public GameObject[] graphicModels;
	public float aiCheckDestinationRate = 1.0f;
	public float aiHealth = 100;
	public float aiStaggerStartsAt = 10;

	public float DropChance = 50;

	float _aiCheckDestinationRate;
	bool isDead;
	bool isStaggered;
	public Transform StatsTransform;
	public Transform StatsHealthTransform;
	public Text StatsText;
	public Text StatsNameText;

	public int dropLootId;
	BIItem dropLoot;
	Transform MainCamera;
	float actionTimer;
	Vector3 statsPos;

	/// <summary>
	/// Shows the model chosen by parameters.type, randomizes agent speed and prepares a one-count
	/// copy of the loot item identified by dropLootId.
	/// </summary>
	protected override void InitAwake()
	{
		base.InitAwake();

		if (StatsTransform != null)
			statsPos = StatsTransform.localPosition;

		// An out-of-range type leaves every model's active state untouched.
		if (graphicModels.Length > parameters.type)
		{
			for (int i = 0; i < graphicModels.Length; i++)
			{
				if (i == parameters.type)
				{
					graphicModels[i].SetActive(true);
				}
				else
					graphicModels[i].SetActive(false);
			}
		}

		MainCamera = Camera.main.transform;
		agent.speed = Random.Range(1f, 3f);
		_aiCheckDestinationRate = aiCheckDestinationRate;
		dropLoot = new BIItem();
        // Values are copied into a new BIItem instance, so setting count below changes only the
        // pet's own copy.
        dropLoot.CopyValuesFrom(GameObject.Find("OBJECTS_COLLECTION").GetComponent<BIItemCollection>().GetItemById(dropLootId));
		dropLoot.count = 1;
	}
	/// <summary>
	/// Priority order: death, stagger, off-mesh wait, attack in range, chase within alert distance,
	/// otherwise stand still.
	/// </summary>
	protected override EAIActions ActionIdle()
	{
		if (isDead)
			return EAIActions.death;

		if (isStaggered)
			return EAIActions.stagger;

		if (!agent.isOnNavMesh)
			return EAIActions.idle;

		if (isCanAttackPlayer())
		{
			Vector3 lookAt = player.transform.position;
			// The target height is flattened so the body turns only around its vertical axis.
			lookAt.y = transform.position.y;
			transform.LookAt(lookAt);
			agent.isStopped = true;
			animController.SetTrigger("Attack");
			StartCoroutine(SendPlayerDamage(attackDamage));
			return EAIActions.attack;
		} 
		else if (isPlayerNearby())
		{
			Vector3 lookAt = player.transform.position;
			lookAt.y = transform.position.y;
			transform.LookAt(lookAt);
			agent.isStopped = false;
			animController.SetBool("IsMoving", true);
			animController.SetFloat("MoveSpeed", 2);
			agent.SetDestination(player.transform.position);
			return EAIActions.walk;
		}

        agent.isStopped = true;
        animController.SetBool("IsMoving", false);
        animController.SetFloat("MoveSpeed", 0);

        return EAIActions.idle;
	}

	protected override EAIActions ActionWalk()
	{
		if (isDead)
			return EAIActions.death;

		if (isStaggered)
			currentAction = EAIActions.stagger;

		if (isCanAttackPlayer())
		{
			agent.isStopped = true;
            animController.SetTrigger("Attack");
            animController.SetBool("IsMoving", false);
            animController.SetFloat("MoveSpeed", 0);
			StartCoroutine(SendPlayerDamage(attackDamage));
			return EAIActions.attack;
		}
        else if (isPlayerNearby())
        {
			agent.isStopped = false;
			animController.SetBool("IsMoving", true);
			animController.SetFloat("MoveSpeed", agent.velocity.magnitude);
			agent.SetDestination(player.transform.position);
        }
        else
		{
            if (agent.velocity.magnitude > 0.2f)
            {
                animController.SetFloat("MoveSpeed", agent.velocity.magnitude);
                animController.SetBool("IsMoving", true);
            }
            else
            {
                Vector3 lookAt = player.transform.position;
                lookAt.y = transform.position.y;
                transform.LookAt(lookAt);
                animController.SetBool("IsMoving", false);
                agent.SetDestination(player.transform.position);
            }
        }

		return EAIActions.walk;
	}

	protected override EAIActions ActionAttack()
	{
		if (isDead)
			return EAIActions.death;

		if (isStaggered)
			currentAction = EAIActions.stagger;

		// The attack state lasts until the animator's base layer reaches a state tagged "idle".
		AnimatorStateInfo state = animController.GetCurrentAnimatorStateInfo(0);
		if (state.IsTag("idle"))
			return EAIActions.idle;

		return EAIActions.attack;
	}

	protected override EAIActions ActionDeath()
	{
		// If health becomes positive again, the collider is re-enabled and the AI resumes from
		// idle.
		if (parameters.health > 0)
		{
			GetComponent<CapsuleCollider>().enabled = true;
			return EAIActions.idle;
		}
		return EAIActions.death;
	}

	/// <summary>
	/// With actionTimer 0.4 and an aiTickRate of 0.2, the timer goes 0.4, 0.2, 0.0, -0.2, so
	/// stagger ends on the fourth call.
	/// </summary>
	protected override EAIActions ActionStagger()
	{
		if (actionTimer < 0)
		{
			isStaggered = false;
			return EAIActions.idle;
		}
		actionTimer -= aiTickRate;
		return EAIActions.stagger;
	}

	bool isPlayerNearby()
    {
        if (player == null)
			return false;

		if (Vector3.Distance(player.transform.position, transform.position) < alertDistance)
			return true;
        
        return false;
	}

	bool isCanAttackPlayer()
	{
		if (Vector3.Distance(player.transform.position, transform.position) < attackDistance)
			return true;
		return false;
	}

	/// <summary>
	/// Returns false and switches everything to death once health is at or below zero: collider and
	/// agent disabled, stats hidden, and destruction flagged.
	/// </summary>
	bool CheckHealth()
	{
		if (parameters.health <= 0)
		{
			parameters.destroyNeeded = true;
			isDead = true;
			currentAction = EAIActions.death;
			animController.SetTrigger("Death");
			GetComponent<CapsuleCollider>().enabled = false;
			agent.enabled = false;
			StatsTransform.gameObject.SetActive(false);
			return false;
		}
		return true;
	}

	public void DropLoot()
    {
		if (dropLoot != null && dropLoot.worldRepresentationPrefab != null)
        {
			GameObject o = Instantiate(dropLoot.worldRepresentationPrefab);
			o.transform.position = transform.position + new Vector3(0,1,0);
        }
    }
	public void TakeDamage(CDamage damage) //AI приходит урон
	{
		if (isDead)
			return;

		// The damage text is cleared by ClearStats 1.5 s later.
		StatsText.text = "- " + damage.damage + LocalizationText.GetLocalizeTextByKey(" хп");
		StartCoroutine(ClearStats());

		parameters.health -= damage.damage;

		// The bar width is health as a fraction of aiHealth; for example, 35 of 100 gives 0.35.
		StatsHealthTransform.localScale = new Vector3(1 / aiHealth * parameters.health, 0.05f, 0.05f);
		// Loot drops only on the killing hit, because later hits return early once isDead is set.
		if (!CheckHealth())
        {
			DropLoot();
			return;
		}

		// The threshold is inclusive: with aiStaggerStartsAt 10, a hit of 10 staggers and a hit of
		// 9 does not.
		if (damage.damage >= aiStaggerStartsAt)
		{
            animController.SetTrigger("Stagger");
            actionTimer = 0.4f;
			isStaggered = true;
		}
	}
	/// <summary>
	/// On re-enable, a living AI gets its collider, agent, health bar and model selection restored.
	/// </summary>
	private void OnEnable()
	{
		base.OnEnable();
		if (CheckHealth())
		{
			isDead = false;
			GetComponent<CapsuleCollider>().enabled = true;
			agent.enabled = true;

			StatsHealthTransform.localScale = new Vector3(1 / aiHealth * parameters.health, 0.05f, 0.05f);
			if (graphicModels.Length > parameters.type)
            {
				for (int i = 0; i < graphicModels.Length; i++)
				{
					if (i == parameters.type)
					{
						graphicModels[i].SetActive(true);
					}
					else
						graphicModels[i].SetActive(false);
				}
			}
			if (dropLoot == null)
            {
                dropLoot = GameObject.Find("OBJECTS_COLLECTION").GetComponent<BIItemCollection>().GetItemById(dropLootId);
			}
		}
	}

	/// <summary>
	/// After the 0.5 s windup, range, stagger, death and health are checked again, so leaving
	/// attackDistance in time avoids the hit.
	/// </summary>
	IEnumerator SendPlayerDamage(float damage)
	{
		yield return new WaitForSeconds(0.5f);
		CPlayerStats stats = player.GetComponent<CPlayerStats>();
		if (stats != null && isCanAttackPlayer() && !isStaggered && !isDead && parameters.health > 0)
		{
			stats.TakeDamage(new CDamage(damage));
		}
	}

	IEnumerator ClearStats()
    {
		yield return new WaitForSeconds(1.5f);
		StatsText.text = string.Empty;
    }
}
