using System;

/// <summary>
/// The game scene's clock, which stops while the game is paused.
/// </summary>
public class TimeManager : MonoInstance<TimeManager>
{
    public float time;
    public float lastTime;
    public float sceneTime;
    public bool IsPause;

    public void UpdateTime() { throw new NotImplementedException(); }

    public void SetSceneTime() { throw new NotImplementedException(); }

    public void Stop() { throw new NotImplementedException(); }

    public void Resume() { throw new NotImplementedException(); }
}
