/// <summary>
/// Seven game stat keys numbered 0 to 6, with Last at the end.
/// </summary>
public enum EnumGameStats
{
	GameState,
	IsSpawnNearOtherPlayer,
	BlockDurabilityModifier,
	CraftTimer,
	LootTimer,
	PlayerDamageGiven,
	Last
}
