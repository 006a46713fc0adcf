/*
 * Static tracking entry point that callers hand an event name to through SendEvent.
 */
using UnityEngine;


public class App2topTrackingSDK
{
    public static void SendEvent(string name)
    {
    }
}
