/// <summary>
/// Contract for a mission precondition check that returns true or false.
/// </summary>
public interface IMissionPrecondition
{
	bool CheckPrecondition();
}
