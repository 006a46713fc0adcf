// Stand-in for NGUI's EventDelegate: a callback kept in a list and run on an event.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public void Execute() => callback?.Invoke();

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }
}
