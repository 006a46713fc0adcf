/// <summary>
/// Flight movement modes: powered flying, which is zero, or gliding.
/// </summary>
public enum FlyType
{
	Fly,
	Glide
}
