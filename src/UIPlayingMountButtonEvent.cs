using UnityEngine;

/// <summary>
/// The HUD's mount button: while riding it dismounts; otherwise it summons the tamed kind
/// selected in the mount tab.
/// </summary>
public class UIPlayingMountButtonEvent : MonoBehaviour
{
    void OnClick()
    {
        World world = MonoInstance<World>.instance;
        if (world.cytarenVib_Man.isRiding)
        {
            world.cytarenVib_Man.Dismount();
        }
        else
        {
            world.tamedEntityManager.Summon();
        }
    }
}
