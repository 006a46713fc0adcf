using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short texts that pop up over a thing in the world (damage, hints) or at a point of the screen (crafted,
/// learned), and go away after a moment.
/// </summary>
public static class FloatingTextController
{
    const float showTime = 1f;

    public static void Initialize()
    {
    }

    public static void CreateFloatingText(string text, Transform location, Vector3 offset, Color color)
    {
        Create(text, location.position + offset, color);
    }

    public static void CreateFloatingText(string text, Vector2 screenPosition)
    {
        Create(text, screenPosition, Color.white);
    }

    static void Create(string text, Vector3 position, Color color)
    {
        GameObject floating = new GameObject("FloatingText");
        floating.transform.position = position;
        Text label = floating.AddComponent<Text>();
        label.text = text;
        label.color = color;
        Object.Destroy(floating, showTime);
    }
}
