/// <summary>
/// A creature kind that can be tamed, with its summoning favour.
/// </summary>
public class TamedEntity
{
    public int summoningFavorability;
    // The favour summoning needs, for every kind: three oranges fed in the mount tab.
    public int summoningSucceedFavorability = 6;
}
