/*
 * Counts unseen notifications on a button: UnseenAdded increments the count and shows it with its
 * background, and SeenAll resets it to zero and hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class CButtonUnseenUpdateManager : MonoBehaviour 
{
	int unseen = 0;
	public Text text;
	public GameObject background;

	public void UnseenAdded()
	{
		unseen++;
		text.text = unseen.ToString();
		if(background != null)
		{
			background.SetActive(true);
		}
	}

	public void SeenAll()
	{
		unseen = 0;
		text.text = string.Empty;
		if(background != null)
		{
			background.SetActive(false);
		}
	}
}
