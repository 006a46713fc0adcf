/*
 * Quit dialog whose layout depends on whether a full-screen ad is ready. Quitting saves data and
 * notifies the platform before calling Application.Quit.
 */
using UnityEngine;

public class UIQuit : NewUIBase
{
	public UIWidget titleContainer;

	public UIWidget btContainer;

	public float titlePositionTopNormal;

	public float titlePositionTopNoAd;

	public float titlePositionBottomNormal;

	public float titlePositionBottomNoAd;

	public float btPositionTopNormal;

	public float btPositionTopNoAd;

	public float btPositionBottomNormal;

	public float btPositionBottomNoAd;
	public void HandleQuitEvent()
	{
		// Saves first, since Application.Quit ends the app.
		GlobalDataFile.SaveData();
		Platform.OnGameFinished();
		Application.Quit();
	}

	public override void Hide()
	{
		base.Hide();
		Platform.CloseFullScreen();
	}

	public override void Show()
	{
		// When an ad is shown, the title is anchored to the top edge and the buttons to the bottom
		// edge. Without one, both are anchored around the centre using the NoAd offsets.
		if (Platform.IsFullScreenReady())
		{
			Platform.ShowFullScreenExit();
			titleContainer.topAnchor.Set(1f, titlePositionTopNormal);
			titleContainer.bottomAnchor.Set(1f, titlePositionBottomNormal);
			btContainer.topAnchor.Set(0f, btPositionTopNormal);
			btContainer.bottomAnchor.Set(0f, btPositionBottomNormal);
		}
		else
		{
			titleContainer.topAnchor.Set(0.5f, titlePositionTopNoAd);
			titleContainer.bottomAnchor.Set(0.5f, titlePositionBottomNoAd);
			btContainer.topAnchor.Set(0.5f, btPositionTopNoAd);
			btContainer.bottomAnchor.Set(0.5f, btPositionBottomNoAd);
		}
		base.Show();
	}
}
