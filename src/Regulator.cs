/*
 * Fixed-period timer: IsReady adds each frame's delta and returns true once the accumulated time
 * reaches the period, then restarts from zero and drops any overshoot. With a period of 0.5 and
 * deltas of 0.2, it returns false, false, true.
 */
using UnityEngine;

public class Regulator
{
    float timePeriod;
    float timeStep;
    float timePeriodInverse;

    public Regulator()
    {
        this.timePeriod = 1.0f;
        this.timePeriodInverse = 1.0f;
        this.timeStep = 0.0f;
    }

    public Regulator(float timePeriod)
    {
        this.timePeriod = timePeriod;
        this.timePeriodInverse = 1.0f/timePeriod;
        this.timeStep = 0.0f;
    }

    /// <summary>
    /// Pushes the step past the period so the next IsReady call returns true.
    /// </summary>
    public void ForceReady()
    {
        timeStep = timePeriod + 1.0f;
    }

    public float GetNormalizedTime()
    {
        return timeStep * timePeriodInverse;
    }

    public float GetTime()
    {
        return timeStep;
    }

    public bool IsReady(float deltaTime)
    {
        timeStep += deltaTime;

        if (timeStep < timePeriod)
        {
            return false;
        }

        timeStep = 0.0f;
        return true;
    }

    public void Reset()
    {
        timeStep = 0.0f;
    }

    public void SetTimePeriod(float timePeriod)
    {
        this.timePeriod = timePeriod;
        timePeriodInverse = 1.0f / timePeriod;
    }
}
