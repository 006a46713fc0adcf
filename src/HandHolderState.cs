using System;
using UnityEngine;

/// <summary>
/// How the hand answers the touches for what it holds.
/// </summary>
public class HandHolderState
{
    public void OnInputClick(Vector2 position) { throw new NotImplementedException(); }

    public void OnInputTouchStayPre(Vector2 position) { throw new NotImplementedException(); }

    public void OnInputTouchStayStart(Vector2 position) { throw new NotImplementedException(); }

    public void OnInputTouchStay(Vector2 position) { throw new NotImplementedException(); }

    public void OnInputTouchStayEnd(Vector2 position) { throw new NotImplementedException(); }
}
