using UnityEngine;

/// <summary>
/// Base of the scene singletons: the component registers itself as the instance when it wakes.
/// </summary>
public class MonoInstance<T> : MonoBehaviour where T : MonoInstance<T>
{
    public static T instance;

    protected void Awake()
    {
        instance = (T)this;
    }
}
