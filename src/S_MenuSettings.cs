/*
 * Settings panel. Each toggle method reports a numbered setting to Platform.FlurrySetting, plays
 * the click sound, flips or cycles a GlobalData option and saves it to PlayerPrefs as an int. It
 * then calls RefreshButtons, which redraws every sprite and label from GlobalData. The music and
 * sound toggles also pass the new state to the main menu's AudioSource and to
 * ButtonSoundController.
 */
using UnityEngine;

public class S_MenuSettings : NewUIBase
{
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("imgAutoJump")]
    public UISprite autoJumpImager;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("autoJumpSwitch")]
    public UILabel autoJumpLabel;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("imgMusic")]
    public UISprite musicImager;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("musicSwitch")]
    public UILabel musicLabel;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("imgSound")]
    public UISprite soundImager;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("soundSwitch")]
    public UILabel soundLabel;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("imgReverseYAsxis")]
    public UISprite reverseYAsxisImager;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("reverseYAxisSwitch")]
    public UILabel reverseYAxisLabel;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("imgSensitivity")]
    public UISprite sensitivityImager;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("sensitivitySwitch")]
    public UILabel sensitivityLabel;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("imgIndicator")]
    public UISprite indicatorImager;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("indicatorSwitch")]
    public UILabel indicatorLabel;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("imgNotification")]
    public UISprite notificationImager;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("notificationSwitch")]
    public UILabel notificationLabel;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("onSpriteName")]
    public string onSprite_SpriteName;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("offSpriteName")]
    public string offSprite_SpriteName;
    /// <summary>
    /// Indexed by the sensitivity level, so it needs at least three names.
    /// </summary>
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("sensitivitySpriteNames")]
    public string[] sensitivitySprite_SpriteNames;
    [field: UnityEngine.Serialization.FormerlySerializedAsAttribute("scaleTweener")]
    public TweenScale tweenScale_ts;

    public void ChangeIndicator()
    {
        Platform.FlurrySetting(5);
        MonoInstance<ButtonSoundController>.instance.Play();
        GlobalData.showIndicator = !GlobalData.showIndicator;
        // Booleans are saved as 1 for true and 0 for false, the same pattern every toggle here
        // uses.
        PlayerPrefs.SetInt("ShowIndicator", GlobalData.showIndicator ? 1 : 0);
        this.RefreshButtons();
    }

    public void ChangeNotification()
    {
        Platform.FlurrySetting(7);
        MonoInstance<ButtonSoundController>.instance.Play();
        GlobalData.showNotification = !GlobalData.showNotification;
        PlayerPrefs.SetInt("ShowNotification", GlobalData.showNotification ? 1 : 0);
        this.RefreshButtons();
    }

    public void ChangeSensitivity()
    {
        Platform.FlurrySetting(4);
        MonoInstance<ButtonSoundController>.instance.Play();
        // Cycles through three levels: 0 → 1 → 2 → 0.
        GlobalData.sensitivityLevel = (GlobalData.SensitivityLevel)(((int)GlobalData.sensitivityLevel + 1) % 3);
        PlayerPrefs.SetInt("Sensitivity", (int)GlobalData.sensitivityLevel);
        // Set to 1 whenever the sensitivity is changed from this menu.
        PlayerPrefs.SetInt("SS", 1);
        this.RefreshButtons();
    }

    public void OpenCredit()
    {
        MonoInstance<ButtonSoundController>.instance.Play();
    }

    /// <summary>
    /// Rebuilds all seven rows from GlobalData on every call, so any toggle's change shows up
    /// without per-row updates.
    /// </summary>
    public void RefreshButtons()
    {
        this.autoJumpImager.spriteName =
            GlobalData.autoJump ?this.onSprite_SpriteName : this.offSprite_SpriteName;
        this.autoJumpLabel.text = GlobalData.autoJump ? "ON" : "OFF";
        this.musicImager.spriteName =
              GlobalData.musicSwitch ? this.onSprite_SpriteName : this.offSprite_SpriteName;
        this.musicLabel.text = GlobalData.musicSwitch ? "ON" : "OFF";
        this.soundImager.spriteName =
              GlobalData.soundSwitch ? this.onSprite_SpriteName : this.offSprite_SpriteName;
        this.soundLabel.text = GlobalData.soundSwitch ? "ON" : "OFF";
        this.reverseYAsxisImager.spriteName =
              GlobalData.reverseYAxis ? this.onSprite_SpriteName : this.offSprite_SpriteName;
        this.reverseYAxisLabel.text = GlobalData.reverseYAxis ? "ON" : "OFF";
        this.sensitivityImager.spriteName = this.sensitivitySprite_SpriteNames[(int)GlobalData.sensitivityLevel];
        // Shows the enum member name rather than a number.
        this.sensitivityLabel.text = GlobalData.sensitivityLevel.ToString();
        this.indicatorImager.spriteName =
              GlobalData.showIndicator ? this.onSprite_SpriteName : this.offSprite_SpriteName;
        this.indicatorLabel.text = GlobalData.showIndicator ? "ON" : "OFF";
        this.notificationImager.spriteName =
              GlobalData.showNotification ? this.onSprite_SpriteName : this.offSprite_SpriteName;
        this.notificationLabel.text = GlobalData.showNotification ? "ON" : "OFF";
    }

    public void ReverseYAxis()
    {
        Platform.FlurrySetting(3);
        MonoInstance<ButtonSoundController>.instance.Play();
        GlobalData.reverseYAxis = !GlobalData.reverseYAxis;
        PlayerPrefs.SetInt("Reverse_Y_Axis", GlobalData.reverseYAxis ? 1 : 0);
        this.RefreshButtons();
    }

    /// <summary>
    /// RefreshButtons runs before the tween, so the panel opens with the current values.
    /// </summary>
    public override void Show()
    {
        base.Show();
        this.RefreshButtons();
        this.tweenScale_ts.ResetToBeginning();
        this.tweenScale_ts.PlayForward();
    }

    public void SwitchAutoJump()
    {
        Platform.FlurrySetting(0);
        MonoInstance<ButtonSoundController>.instance.Play();
        GlobalData.autoJump = !GlobalData.autoJump;
        PlayerPrefs.SetInt("AutoJump", GlobalData.autoJump ? 1 : 0);
        this.RefreshButtons();
    }

    public void SwitchMusic()
    {
        Platform.FlurrySetting(1);
        MonoInstance<ButtonSoundController>.instance.Play();
        GlobalData.musicSwitch = !GlobalData.musicSwitch;
        PlayerPrefs.SetInt("Music", GlobalData.musicSwitch ? 1 : 0);
        this.RefreshButtons();
        // Enabling the component does not restart the music, so Play follows when music is on.
        // Turning music off only disables the AudioSource.
        MonoInstance<S_MainMenuController>.instance.SetMusicEnable(GlobalData.musicSwitch);
        if (GlobalData.musicSwitch)
        {
            MonoInstance<S_MainMenuController>.instance.bgAudio.Play();
        }
    }

    public void SwitchSound()
    {
        Platform.FlurrySetting(2);
        GlobalData.soundSwitch = !GlobalData.soundSwitch;
        // Unlike the other toggles, the new state reaches ButtonSoundController before Play, so
        // the click runs under the new setting.
        MonoInstance<ButtonSoundController>.instance.SetEnable(GlobalData.soundSwitch);
        MonoInstance<ButtonSoundController>.instance.Play();
        PlayerPrefs.SetInt("Sound", GlobalData.soundSwitch ? 1 : 0);
        this.RefreshButtons();
    }
}
