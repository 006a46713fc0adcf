/*
 * Drives a video ad button every frame. It is shown only when Platform.AndroidSDK is at least 9.
 * It shows the gem and x3 sprites while fewer than 5 video ads are counted in PlayerPrefs, and the
 * coin sprite after that. It takes the button's default or disabled color depending on whether a
 * video is ready.
 */
using UnityEngine;

public class ShowAdBtn : MonoBehaviour {
    public UISprite gem, x3, coin;

    bool isGem;
	void ChangeState () {
        if (Platform.AndroidSDK >= 9)
        {
            NGUITools.SetActive(gameObject, true);
            gem.enabled = isGem;
            x3.enabled = isGem;
            coin.enabled = !isGem;
            // Hover and press color effects run only while a video is ready.
            foreach (UIButtonColor achild in GetComponents<UIButtonColor>())
            {
                achild.enabled = Platform.IsVideoReady();
            }
            if (Platform.IsVideoReady())
            {
                GetComponent<UISprite>().color = GetComponent<UIButton>().defaultColor;
                foreach (UISprite achild in GetComponentsInChildren<UISprite>())
                {
                    achild.color = GetComponent<UIButton>().defaultColor;
                }
            }
            else
            {
                GetComponent<UISprite>().color = GetComponent<UIButton>().disabledColor;
                foreach (UISprite achild in GetComponentsInChildren<UISprite>())
                {
                    achild.color = GetComponent<UIButton>().disabledColor;
                }
            }
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
        // The UIButton stays enabled whether or not a video is ready, so only its color shows
        // availability.
        GetComponent<UIButton>().enabled = true;
    }

    void Start () {
        isGem = PlayerPrefs.GetInt("VideoAdCount", 0) < 5;
        gem.enabled = isGem;
        x3.enabled = isGem;
        coin.enabled = !isGem;
    }
	
	// Update is called once per frame
	void Update () {
        isGem = PlayerPrefs.GetInt("VideoAdCount", 0) < 5;
        ChangeState();
	}
}
