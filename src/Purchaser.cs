using UnityEngine;

/// <summary>
/// In-app purchases of the island menu; the pets bought are kept in petsContainer.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public BITemContainer petsContainer;
}
