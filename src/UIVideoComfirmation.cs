/// <summary>
/// Tells the player the video's reward was given.
/// </summary>
public class UIVideoComfirmation : NewUIBase
{
}
