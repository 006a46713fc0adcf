// Stand-in for the ad wrapper CytarenSdk: no ad service here, so a rewarded video never completes and
// never rewards; an interstitial shows nothing.
using System;

public class CytarenSdk
{
    public static CytarenSdk Instance { get; } = new CytarenSdk();

    /// <summary>The reward callback runs only when a video has been watched to the end, which never happens here.</summary>
    public static void PlayVideo(Action onRewarded) => UnityEngine.Debug.Log("CytarenSdk: no rewarded video available");

    public void ShowInterstitial() => UnityEngine.Debug.Log("CytarenSdk: no interstitial available");
}
