using System.Collections.Generic;

/// <summary>
/// What the world's chunks are decorated with; here, the entity spawners placed in them.
/// </summary>
public class ChunkProvider
{
	private DynamicEntitySpawnerDecorator dynamicEntitySpawnerDecorator = new DynamicEntitySpawnerDecorator();

	public DynamicEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator()
	{
		return this.dynamicEntitySpawnerDecorator;
	}
}

/// <summary>
/// The entity spawners of the world, each with a selection box ("EntitySpawner") that can be hidden.
/// </summary>
public class DynamicEntitySpawnerDecorator : ISelectionBoxCallback
{
	public List<EntitySpawner> spawners = new List<EntitySpawner>();

	public DynamicEntitySpawnerDecorator()
	{
		SelectionBoxManager.Instance.AddCategory("EntitySpawner", this);
	}

	/// <summary>Adds the spawner, with a selection box if asked; the box's key, or null.</summary>
	public string Add(EntitySpawner _spawner, bool _bAddSelectionBox)
	{
		this.spawners.Add(_spawner);
		if (!_bAddSelectionBox)
		{
			return null;
		}
		string key = _spawner.position.ToString();
		SelectionBoxManager.Instance.AddSelectionBox("EntitySpawner", key, _spawner.position, _spawner.size);
		return key;
	}

	public bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria)
	{
		return _criteria == EnumSelectionBoxAvailabilities.CanSetInvisible;
	}

	public void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager)
	{
	}
}
