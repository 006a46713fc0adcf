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

    /// <summary>
    /// The ring filled to the dig's progress, from 0 to 1.
    /// </summary>
    public void SetProgress(float progress)
    {
        base.GetComponent<UISprite>().fillAmount = progress;
    }

    public void Stop()
    {
        base.gameObject.SetActive(false);
    }
}
