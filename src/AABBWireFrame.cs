/// <summary>
/// The outline around the block being aimed at.
/// </summary>
public class AABBWireFrame : MonoInstance<AABBWireFrame>
{
    public void Hide()
    {
        base.gameObject.SetActive(false);
    }
}
