/// <summary>
/// The state of the running game, one value per EnumGameStats member. GameState is 0 before the
/// game starts, 1 while it runs and 2 when it is over.
/// </summary>
public class GameStats
{
	private static object[] values = new object[(int)EnumGameStats.Last];

	public static void InitDefaults()
	{
		GameStats.values = new object[(int)EnumGameStats.Last];
		GameStats.Set(EnumGameStats.GameState, 0);
		GameStats.Set(EnumGameStats.IsSpawnNearOtherPlayer, false);
		GameStats.Set(EnumGameStats.BlockDurabilityModifier, 1f);
		GameStats.Set(EnumGameStats.CraftTimer, 1);
		GameStats.Set(EnumGameStats.LootTimer, 1);
		GameStats.Set(EnumGameStats.PlayerDamageGiven, 100);
	}

	public static void Set(EnumGameStats _stat, object _value)
	{
		GameStats.values[(int)_stat] = _value;
	}

	public static int GetInt(EnumGameStats _stat)
	{
		return (int)GameStats.values[(int)_stat];
	}

	public static float GetFloat(EnumGameStats _stat)
	{
		return (float)GameStats.values[(int)_stat];
	}

	public static bool GetBool(EnumGameStats _stat)
	{
		return (bool)GameStats.values[(int)_stat];
	}
}
