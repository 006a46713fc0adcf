using UnityEngine;

/// <summary>
/// The click sound of the menu buttons, silent while sound is switched off.
/// </summary>
public class ButtonSoundController : MonoInstance<ButtonSoundController>
{
    public AudioSource buttonAudio;
    private bool isEnabled;

    private void Start()
    {
        this.isEnabled = GlobalData.soundSwitch;
    }

    public void Play()
    {
        if (this.isEnabled && this.buttonAudio != null)
        {
            this.buttonAudio.Play();
        }
    }

    public void SetEnable(bool enable)
    {
        this.isEnabled = enable;
    }
}
