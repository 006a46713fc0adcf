/// <summary>
/// Contract for a shop precondition check that returns true or false.
/// </summary>
public interface IShopPrecondition
{
	bool CheckPrecondition();
}
