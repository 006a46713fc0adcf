// Stand-in for NGUI's TweenScale: sets the local scale between from and to.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}
