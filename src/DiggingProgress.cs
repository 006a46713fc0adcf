using UnityEngine;

/// <summary>
/// The ring that fills while a block is dug; it is shown while digging goes on.
/// </summary>
public class DiggingProgress : MonoBehaviour
{
    public bool IsPlaying()
    {
        return base.gameObject.activeSelf;
    }

    public void Stop()
    {
        base.gameObject.SetActive(false);
    }
}
