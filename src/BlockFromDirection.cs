/// <summary>
/// Six directions a block can be approached from, numbered zero to five.
/// </summary>
public enum BlockFromDirection
{
	Up = 0,
	Down = 1,
	Left = 2,
	Forward = 3,
	Right = 4,
	Back = 5
}
