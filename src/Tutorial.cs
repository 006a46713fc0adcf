/// <summary>
/// One step of a tutorial course or of the menu intro: entered once, checked each frame, completed once.
/// </summary>
public abstract class Tutorial
{
    protected string description;

    public abstract void Enter();

    public abstract bool CheckComplete();

    public abstract void OnComplete();
}
