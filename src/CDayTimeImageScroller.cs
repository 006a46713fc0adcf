/*
 * Holds the viewport and scroll-image widths, the target RectTransform and the hours in a day for
 * a time-of-day strip.
 */
using UnityEngine;

public class CDayTimeImageScroller : MonoBehaviour {

    public float widthViewPort;
    public float widthScrollImage;

    public RectTransform scrollImage;
    public float hoursInDay = 24f;

    public void SetTime(float time)
    {

    }
}
