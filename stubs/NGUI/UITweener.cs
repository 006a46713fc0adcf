// Stand-in for NGUI's UITweener: a tween that jumps to its end when played.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public void ResetToBeginning() => Sample(0f);
    public void PlayForward() => Sample(1f);
    protected abstract void Sample(float factor);
}
