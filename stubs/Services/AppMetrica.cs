// Stand-in for the AppMetrica analytics SDK: events are only logged.
using System.Collections.Generic;
using UnityEngine;

public class AppMetrica
{
    public static AppMetrica Instance { get; } = new AppMetrica();
    public void ReportEvent(string message) => Debug.Log("analytics: " + message);
    public void ReportEvent(string message, IDictionary<string, object> parameters) =>
        Debug.Log("analytics: " + message + " " + string.Join(", ", parameters));
}

/// <summary>The SDK's config type, named by the ConfigUpdateHandler delegate in src/Purchaser_.cs.</summary>
public class YandexAppMetricaConfig
{
}
