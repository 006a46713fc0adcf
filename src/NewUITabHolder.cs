using System;
using UnityEngine;

/// <summary>
/// The tabs of the package window; tells its owner when the tab changes.
/// </summary>
public class NewUITabHolder : MonoBehaviour
{
    public delegate void EventChangeTab(int from, int to);

    public EventChangeTab eventChangeTab;

    public void InstanceItems() { throw new NotImplementedException(); }

    public void SetSelect(int index) { throw new NotImplementedException(); }
}
