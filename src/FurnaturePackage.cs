/// <summary>
/// The package of furniture.
/// </summary>
public class FurnaturePackage
{
}
