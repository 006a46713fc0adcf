/*
 * Tab button that asks the linked UIPortal to switch to the PortalType set on this component when
 * clicked.
 */
using UnityEngine;

public class UIPortalSwitchTabEvent : MonoBehaviour
{
	public UIPortal uiPortal;

	public PortalType type;

	private void ButtonClick(GameObject go)
	{
		uiPortal.SwitchTab(type);
	}

	private void Start()
	{
		UIEventListener component = GetComponent<UIEventListener>();
		component.onClick = ButtonClick;
	}
}
