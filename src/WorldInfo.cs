/*
 * Mutable record for one saved world: its id, name, difficulty and mode.
 */
using System.Text;

public class WorldInfo
{
	public int id;

	public StringBuilder name;

	public int GameDifficulty;

	public int GameMode;
}
