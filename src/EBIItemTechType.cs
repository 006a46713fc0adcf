/*
 * Required crafting tech level; None aliases none, also reachable as ETechnologyType.
 */
global using ETechnologyType = EBIItemTechType;
public enum EBIItemTechType
{
	none,
	workbench,
	sciencemachine,
	None = none
}
