/// <summary>
/// A place where entities of a spawner class come into the world: its position, the size of its
/// area and how many it keeps.
/// </summary>
public class EntitySpawner
{
	public string className;

	public Vector3i position;

	public Vector3i size;

	public int count;

	public EntitySpawner(string _className, Vector3i _position, Vector3i _size, int _count)
	{
		this.className = _className;
		this.position = _position;
		this.size = _size;
		this.count = _count;
	}
}

/// <summary>A kind of entity spawner, by name.</summary>
public class EntitySpawnerClass
{
	public static EntitySpawnerClass DefaultClassName = new EntitySpawnerClass("Default");

	public string name;

	public EntitySpawnerClass(string _name)
	{
		this.name = _name;
	}
}
