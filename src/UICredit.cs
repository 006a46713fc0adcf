/// <summary>
/// The credits window.
/// </summary>
public class UICredit : NewUIBase
{
}
