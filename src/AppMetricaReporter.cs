/*
 * Scene-persistent singleton that turns game happenings into AppMetrica events, mostly named by a
 * fixed prefix plus an id. Quest completions and crafts are also forwarded to the App2top tracking
 * call when the caller passes true, while quest starts ignore that flag. Deaths are reported with
 * a dictionary of survival stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppMetricaReporter : MonoBehaviour
{
    public static AppMetricaReporter Instance;

    private void Awake()
    {
        // The first instance survives scene loads and becomes Instance; any later copy destroys
        // its own object, so only one reporter stays.
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(transform.gameObject);
            Instance = this;
        }
    }

    public void ReportQuestStart(int id, bool app2topReport = false)
    {
        // Id 7 gives the event "quest_start_7".
        var eventName = "quest_start_" + id;
        AppMetrica.Instance.ReportEvent(eventName);
    }

    public void ReportQuestComplete(int id, bool app2topReport = false)
    {
        var eventName = "quest_done_" + id;
        AppMetrica.Instance.ReportEvent(eventName);

        if (app2topReport)
        {
            eventName = "quest_done_" + id;
            App2topTrackingSDK.SendEvent(eventName);
        }
    }

    public void ReportCraft(int id, bool app2topReport = false)
    {
        var eventName = "crafted_item_" + id;
        AppMetrica.Instance.ReportEvent(eventName);

        if (app2topReport)
        {
            eventName = "crafted_item_" + id;
            App2topTrackingSDK.SendEvent(eventName);
        }
    }

    public void ReportStoreOpened()
    {
        AppMetrica.Instance.ReportEvent("store_open");
    }
    
    public void ZombieKilled()
    {
        AppMetrica.Instance.ReportEvent("killed_zombie");
    }

    public void ReportDeath(int daysAlive, int food, int water, bool nighttime)
    {
        // The keys days, food, water and night go with the death event as its parameters.
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("days", daysAlive);
        args.Add("food", food);
        args.Add("water", water);
        args.Add("night", nighttime);

        AppMetrica.Instance.ReportEvent("death", args);
    }
}
