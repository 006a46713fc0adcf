using System;
using UnityEngine;

/// <summary>
/// The ring that fills while a block is dug.
/// </summary>
public class DiggingProgress : MonoBehaviour
{
    public bool IsPlaying() { throw new NotImplementedException(); }

    public void Stop() { throw new NotImplementedException(); }
}
