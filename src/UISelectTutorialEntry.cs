/*
 * One entry in the tutorial world selection list. SetInfo writes the world's name, and a click
 * reports this entry to S_MenuCrouseSelect.SelectWorld and then plays the button sound.
 */
using UnityEngine;

public class UISelectTutorialEntry : MonoBehaviour
{
	public UILabel nameLabel;

	public S_MenuCrouseSelect uiTutorialSelect;

	private void ButtonClick(GameObject go)
	{
		uiTutorialSelect.SelectWorld(this);
		MonoInstance<ButtonSoundController>.instance.Play();
	}

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void SetInfo(WorldInfo worldInfo)
	{
		nameLabel.text = worldInfo.name.ToString();
	}

	public void Show()
	{
		NGUITools.SetActive(base.gameObject, true);
	}

	private void Start()
	{
		UIEventListener component = GetComponent<UIEventListener>();
		component.onClick = ButtonClick;
	}
}
