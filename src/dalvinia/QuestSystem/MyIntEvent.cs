using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Event that passes a quest id.
/// </summary>
[Serializable]
public class MyIntEvent : UnityEvent<int>
{
}
