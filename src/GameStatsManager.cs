public class GameStatsManager
{
	public bool IsGameStarted()
	{
		return GameStats.GetInt(EnumGameStats.GameState) > 0;
	}
}
