/// <summary>
/// The rate-the-game window.
/// </summary>
public class MenuRate : NewUIBase
{
}
