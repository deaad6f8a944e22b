/// <summary>
/// Entity.entityType reports Player while IsPlayer is set, otherwise Unknown.
/// </summary>
public enum EntityType
{
	Unknown,
	Player
}
