using System.Collections.Generic;

/// <summary>
/// A player's spawn points; each has a key made from its position.
/// </summary>
public class SpawnPointList : List<Vector3i>
{
	public void Set(List<Vector3i> _points)
	{
		this.Clear();
		this.AddRange(_points);
	}

	public long GetKey(int _index)
	{
		Vector3i pos = this[_index];
		return ((long)(pos.x & 0xFFFFFF) << 40) | ((long)(pos.y & 0xFFFF) << 24) | (long)(pos.z & 0xFFFFFF);
	}
}
