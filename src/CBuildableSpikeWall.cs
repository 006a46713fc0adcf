/*
 * A buildable wall that returns damageBack damage, via SendMessage, to any attacker not tagged
 * Player. At zero health it is flagged destroyNeeded and deactivated, never destroyed, and plays
 * no sounds.
 */
using UnityEngine;


public class CBuildableSpikeWall : CBuildableItem {

	public float damageBack=15;

	public override void TakeDamage(CDamage damage)
	{
		if (damage.sender && damage.sender.tag != "Player")
		{
			damage.sender.SendMessage("TakeDamage",new CDamage(damageBack));
		}

		parameters.health -= damage.damage;
        StartCoroutine(Shake(0.2f));
        if (parameters.health <= 0)
		{
			if(parameters!=null)
			{
				parameters.destroyNeeded = true;
			}

            gameObject.SetActive(false);

			if(world)
			{
				world.UpdateNavigation();
			}
		}
	}
}
