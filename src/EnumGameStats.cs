public enum EnumGameStats
{
	GameState,
	IsSpawnNearOtherPlayer,
	BlockDurabilityModifier,
	CraftTimer,
	PlayerDamageGiven,
	Last
}
