using UnityEngine;

public class BlockFaceFlags
{
	/// <summary>The side faces of the block at _blockPos that face a point at _entityPos (north is +z, east is +x).</summary>
	public static BlockFaceFlag FrontSidesFromPosition(Vector3i _blockPos, Vector3 _entityPos)
	{
		BlockFaceFlag sides = BlockFaceFlag.None;
		if (_entityPos.z >= (float)(_blockPos.z + 1))
		{
			sides |= BlockFaceFlag.North;
		}
		else if (_entityPos.z < (float)_blockPos.z)
		{
			sides |= BlockFaceFlag.South;
		}
		if (_entityPos.x >= (float)(_blockPos.x + 1))
		{
			sides |= BlockFaceFlag.East;
		}
		else if (_entityPos.x < (float)_blockPos.x)
		{
			sides |= BlockFaceFlag.West;
		}
		return sides;
	}
}
