/// <summary>
/// The tamed creatures of a tutorial world, which are not kept.
/// </summary>
public class TamedEntityManagerInTutorial : TamedEntityManager
{
}
