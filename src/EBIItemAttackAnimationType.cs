/// <summary>
/// Attack animation styles for items; None is the last value, not zero.
/// </summary>
public enum EBIItemAttackAnimationType
{
	HighRightHandSwing,
	LowRightHandSwing,
	RightHandPuncture,
	TwoHandsHighSwing,
	None
}
