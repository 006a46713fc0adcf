/*
 * Unity component that, on Start, sends one tracking event whose name is built from a quest
 * number.
 */
using UnityEngine;

public class App2topTrackingSDKExample : MonoBehaviour {

    private void Start()
    {
        int questID = 42;
        
        // Appending the number gives the name "levelFinished42".
        var eventName = "levelFinished" + questID;
        App2topTrackingSDK.SendEvent(eventName);
    }
}
