/*
 * Holds a combat skill's per-level values in arrays indexed by the inherited level. Level starts
 * at 0, and SetNode fills the arrays. After a successful LevelUp, the overridable
 * ChangeExtraDescription can rebuild the text that GetExtraDescription returns.
 */
using System.Text;
using UnityEngine;

public class NodeCombat : SkillNode
{
	public float[] coolTime;

	/// <summary>
	/// Text that subclasses write in ChangeExtraDescription and that GetExtraDescription returns.
	/// </summary>
	protected StringBuilder extraDescription;

	public int[] magicCost;

	public float[] speed;

	public NodeCombat()
	{
		level = 0;
		extraDescription = new StringBuilder();
	}

	public virtual void ChangeExtraDescription()
	{
	}

	protected override void FlurryRecord()
	{
		Platform.FlurryCombatLevelUp(name, level);
	}

	public float GetCoolTime()
	{
		return coolTime[level];
	}

	/// <summary>
	/// Reads the same addition array as GetGainAddition.
	/// </summary>
	public float GetDamage()
	{
		return addition[level];
	}

	/// <summary>
	/// Reads the speed array, the same value GetSpeed returns.
	/// </summary>
	public float GetDuration()
	{
		return speed[level];
	}

	public string GetExtraDescription()
	{
		return extraDescription.ToString();
	}

	public float GetGainAddition()
	{
		return addition[level];
	}

	public int GetMagicCost()
	{
		return magicCost[level];
	}

	/// <summary>
	/// At or above maxLevel, the current level's value is returned, so there is no read past the
	/// final level.
	/// </summary>
	public float GetNextDamage()
	{
		if (level >= maxLevel)
		{
			return addition[level];
		}
		return addition[level + 1];
	}

	public int GetNextMagicCost()
	{
		if (level >= maxLevel)
		{
			return magicCost[level];
		}
		return magicCost[level + 1];
	}

	public float GetSpeed()
	{
		return speed[level];
	}

	/// <summary>
	/// Only a successful base level-up rebuilds the extra description.
	/// </summary>
	public override bool LevelUp()
	{
		bool flag = base.LevelUp();
		if (flag)
		{
			ChangeExtraDescription();
			return flag;
		}
		return false;
	}

	/// <summary>
	/// Fills the base node fields first, then stores the combat arrays. Each array needs an entry
	/// for every level up to maxLevel.
	/// </summary>
	public void SetNode(string name, string description, float[] addition, int[] resetMoney, float[] coolTime, int[] magicCost, float[] speed, int[] levelLimited)
	{
		SetNode(name, description, addition, resetMoney, levelLimited);
		this.coolTime = coolTime;
		this.magicCost = magicCost;
		this.speed = speed;
	}
}
