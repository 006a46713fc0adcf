/// <summary>
/// The package of food.
/// </summary>
public class FoodPackage
{
}
