using UnityEngine;

/// <summary>
/// The game scene's clock, which stops while the game is paused.
/// </summary>
public class TimeManager : MonoInstance<TimeManager>
{
    public float time;
    public float lastTime;
    public float sceneTime;
    public bool IsPause;
    private float sceneStartTime;

    /// <summary>
    /// Once a frame: the clock goes on by the frame's time unless paused; sceneTime is the time
    /// since the scene finished loading.
    /// </summary>
    public void UpdateTime()
    {
        lastTime = time;
        if (!IsPause) {
            time += Time.deltaTime;
        }
        sceneTime = time - sceneStartTime;
    }

    public void SetSceneTime()
    {
        sceneStartTime = time;
        sceneTime = 0f;
    }

    public void Stop()
    {
        IsPause = true;
    }

    public void Resume()
    {
        IsPause = false;
    }
}
