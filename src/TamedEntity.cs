/// <summary>
/// A creature kind that can be tamed, with its summoning favour.
/// </summary>
public class TamedEntity
{
    public int summoningFavorability;
    public int summoningSucceedFavorability;
}
