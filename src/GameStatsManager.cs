public class GameStatsManager
{
	/// <summary>The name of the game's mode (GamePrefs GameMode).</summary>
	public string GetModeName()
	{
		return GamePrefs.GetString(EnumGamePrefs.GameMode);
	}

	public bool IsGameStarted()
	{
		return GameStats.GetInt(EnumGameStats.GameState) > 0;
	}
}
