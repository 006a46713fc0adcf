/*
 * Sets a tab offset from initOffset when the scene starts. When the UI root uses a manual height
 * of 0x2d0 (720), the offset is scaled by the screen's aspect ratio against 1280 by 720. For
 * example, on a 1920 by 1080 screen the factor is 1.0.
 */
using UnityEngine;

public class PackageTabBarLayout : MonoBehaviour
{
	public UIRoot uiRoot;

	public Transform[] trTab;

	public int initOffset;

	private float offset;

	public GameObject[] bars;

	private void Start()
	{
		if (uiRoot.manualHeight == 0x2d0)
		{
			offset = ((float)Screen.width / 1280f * 720f / (float)Screen.height) * (float)initOffset;
		}
		else
		{
			offset = initOffset;
		}
	}
}
