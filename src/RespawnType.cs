/// <summary>How a player comes (back) into the world: as a new player, or by the choice of the respawn window.</summary>
public enum RespawnType
{
	NewGame,
	OnBedroll,
	NearBedroll
}
