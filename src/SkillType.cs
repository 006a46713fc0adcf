/// <summary>
/// Skill categories: combat skills, which are zero, or passive skills.
/// </summary>
public enum SkillType
{
	Combat,
	Passive
}
