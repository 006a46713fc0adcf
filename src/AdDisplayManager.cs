using UnityEngine;

/// <summary>
/// Shows the full-screen ad at the game's ad moments; there is no ad here.
/// </summary>
public class AdDisplayManager : MonoBehaviour
{
    public void ShowFullScreenAd(bool force)
    {
        if (force || HomeKey.handAd)
        {
            HomeKey.handAd = false;
            CytarenSdk.Instance.ShowInterstitial();
        }
    }
}
