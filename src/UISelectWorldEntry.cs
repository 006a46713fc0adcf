using UnityEngine;

/// <summary>
/// One world in the world list. A tap picks the world into the big panel (or enters it when there
/// is none); in edit mode it deletes the world.
/// </summary>
public class UISelectWorldEntry : MonoBehaviour
{
	public UILabel nameLabel;

	public GameObject btDelete;

	public string[] modeNames;

	public string[] difficultyNames;

	public MenuSelect uiSelect;

	private WorldInfo worldInfo;

	private void ButtonClick(GameObject go)
	{
		if (uiSelect.mode == MenuSelect.SelectMode.Edit)
		{
			uiSelect.DeleteWorld(this);
		}
		else if (MonoInstance<CytarenClass_BigSelect>.instance != null)
		{
			MonoInstance<ButtonSoundController>.instance.Play();
			MonoInstance<CytarenClass_BigSelect>.instance.uISelectWorldEntry = this;
			MonoInstance<CytarenClass_BigSelect>.instance.setWorldInfo(worldInfo.name.ToString(),
				modeNames[worldInfo.GameMode], difficultyNames[worldInfo.GameDifficulty]);
		}
		else
		{
			uiSelect.SelectWorld(this);
		}
	}

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	public void SetInfo(WorldInfo worldInfo, MenuSelect.SelectMode mode)
	{
		this.worldInfo = worldInfo;
		nameLabel.text = worldInfo.name.ToString();
		NGUITools.SetActive(btDelete, mode == MenuSelect.SelectMode.Edit);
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
