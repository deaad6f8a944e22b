public enum EnumGameStats
{
	GameState,
	IsSpawnNearOtherPlayer,
	Last
}
