/// <summary>
/// Contract for a tutorial that is initialized and then notified on quit.
/// </summary>
public interface ITutorialInitializor
{
	void Initialize();

	void OnQuit();
}
