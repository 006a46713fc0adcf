/*
 * Furnace container type that adds no members to BITemContainer.
 */
using UnityEngine;

public class BIItemContainerFurnace : BITemContainer
{

}
