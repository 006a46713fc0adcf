// Stand-in for NGUI's TweenPosition: sets the local position between from and to.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}
