/// <summary>
/// The chests of the world and their contents.
/// </summary>
public class ChestPackageController
{
}
