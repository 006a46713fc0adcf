/*
 * Supplies default tab behaviour: no error message, no items to build, no level limit and a plain
 * Show.
 */
using UnityEngine;

public class NewUITabBase : NewUIBase
{
	public virtual string GetErrorMessage()
	{
		return null;
	}

	public virtual void InstanceItems()
	{
	}

	public virtual bool IsLevelLimited()
	{
		return false;
	}

	public override void Show()
	{
		base.Show();
	}

	public UIPanel uiPanel;
}
