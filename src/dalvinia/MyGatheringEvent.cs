using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Event that passes a gathering hit with the item in hand.
/// </summary>
[Serializable]
public class MyGatheringEvent : UnityEvent<BIItem>
{
}
