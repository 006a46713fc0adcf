/*
 * One row of the portal list. UIPortal fills it through ResetPortal and hides it when unused, and
 * a click hands the row back to UIPortal.SetSelect.
 */
using UnityEngine;

public class UIPortalEntry : MonoBehaviour
{
	public UILabel portalName;

	public UIPortal uiPortal;

	public UISprite imgBackground;

	public string normalSpriteName;

	public string selectedSpriteName;

	public string inactiveSpriteName;

	public bool isActived;

	/// <summary>
	/// Position of the shown portal in the controller's list for the current tab, which can differ
	/// from the row's position.
	/// </summary>
	public int index;

	private void ButtonClick(GameObject go)
	{
		uiPortal.SetSelect(this);
	}

	public void Hide()
	{
		NGUITools.SetActive(base.gameObject, false);
	}

	/// <summary>
	/// Reverses SetDepthUp. The two must be called in pairs, or the row's depth drifts by 21 each
	/// time.
	/// </summary>
	public void ResetDepth()
	{
		portalName.depth -= 21;
		imgBackground.depth -= 21;
	}

	public void ResetPortal(int index, string name, bool isActived, bool isSelected)
	{
		this.index = index;
		portalName.text = name;
		this.isActived = isActived;
		if (!isActived)
		{
			imgBackground.spriteName = inactiveSpriteName;
		}
		else if (isSelected)
		{
			imgBackground.spriteName = selectedSpriteName;
		}
		else
		{
			imgBackground.spriteName = normalSpriteName;
		}
		if (!base.gameObject.active)
		{
			NGUITools.SetActive(base.gameObject, true);
		}
	}

	public void SetDepthUp()
	{
		portalName.depth += 21;
		imgBackground.depth += 21;
	}

	private void Start()
	{
		UIEventListener component = GetComponent<UIEventListener>();
		component.onClick = ButtonClick;
	}
}
