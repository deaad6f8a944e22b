/// <summary>
/// Entity.spawnerSource starts at Unknown, value 0, until SetSpawnerSource changes it.
/// </summary>
public enum EnumSpawnerSource
{
	Unknown,
	Dynamic,
	StaticSpawner,
	Biome
}
