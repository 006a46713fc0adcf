using UnityEngine;

/// <summary>
/// Keeps an effect at the position of its target.
/// </summary>
public class TargetFollow : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        if (this.target != null)
        {
            base.transform.position = this.target.position;
        }
    }
}
