/// <summary>
/// Counts the game's ticks, 20 to a second.
/// </summary>
public class GameTimer
{
	public static GameTimer Instance = new GameTimer();

	public ulong ticks;
}
