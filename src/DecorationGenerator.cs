/// <summary>
/// Base for passes that change a chunk using the random they are given.
/// </summary>
public abstract class DecorationGenerator
{
    public abstract void Decorate(Chunk chunk, System.Random random);
}
