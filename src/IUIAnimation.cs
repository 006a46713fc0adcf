/// <summary>
/// UI animation stepped by Update, which returns a bool each call.
/// </summary>
public interface IUIAnimation
{
	bool Update();
}
