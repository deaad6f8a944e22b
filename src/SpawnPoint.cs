using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A start point of the level: where a player comes into the world and the heading he faces.
/// </summary>
public class SpawnPoint
{
	public SpawnPosition spawnPosition;

	public SpawnPoint(Vector3i _blockPos)
	{
		this.spawnPosition = new SpawnPosition(_blockPos.ToVector3(), 0f);
	}
}

/// <summary>
/// The world's start points; it owns their selection boxes ("StartPoint"), whose properties window
/// sets the heading.
/// </summary>
public class WorldSpawnPointList : List<SpawnPoint>, ISelectionBoxCallback
{
	public WorldSpawnPointList()
	{
		SelectionBoxManager.Instance.AddCategory("StartPoint", this);
	}

	/// <summary>The start point at the block position, or null.</summary>
	public SpawnPoint Find(Vector3i _blockPos)
	{
		return base.Find((SpawnPoint p) => World.worldToBlockPos(p.spawnPosition.position) == _blockPos);
	}

	/// <summary>Start points always show; they have properties.</summary>
	public bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria)
	{
		return _criteria == EnumSelectionBoxAvailabilities.CanShowProperties;
	}

	public void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager)
	{
		if (_bVisible)
		{
			_windowManager.Open(SpawnPointPropsWindow.WindowId, false);
		}
		else
		{
			_windowManager.Close(SpawnPointPropsWindow.WindowId);
		}
	}
}
