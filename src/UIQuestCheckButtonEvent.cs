/*
 * Claim button of a quest row: a click passes the owning UIQuestEntry to its
 * UIPause.FinishMission.
 */
using UnityEngine;

public class UIQuestCheckButtonEvent : MonoBehaviour
{
	public UIQuestEntry uiQuestEntry;

	private void ButtonClick(GameObject go)
	{
		uiQuestEntry.uiPause.FinishMission(uiQuestEntry);
	}

	private void Start()
	{
		UIEventListener component = GetComponent<UIEventListener>();
		component.onClick = ButtonClick;
	}
}
