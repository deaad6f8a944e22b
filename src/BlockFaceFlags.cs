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

	public static BlockFaceFlag FromBlockFace(BlockFace _face)
	{
		return (_face == BlockFace.None) ? BlockFaceFlag.None : (BlockFaceFlag)(1 << (int)_face);
	}

	/// <summary>The first face of the flags, or None.</summary>
	public static BlockFace ToBlockFace(BlockFaceFlag _flags)
	{
		for (int i = 0; i < 6; i++)
		{
			if (((int)_flags & (1 << i)) != 0)
			{
				return (BlockFace)i;
			}
		}
		return BlockFace.None;
	}

	public static BlockFace OppositeFace(BlockFace _face)
	{
		switch (_face)
		{
		case BlockFace.Top:
			return BlockFace.Bottom;
		case BlockFace.Bottom:
			return BlockFace.Top;
		case BlockFace.North:
			return BlockFace.South;
		case BlockFace.South:
			return BlockFace.North;
		case BlockFace.East:
			return BlockFace.West;
		case BlockFace.West:
			return BlockFace.East;
		default:
			return BlockFace.None;
		}
	}

	/// <summary>The yaw of one who looks towards the face (north is +z at yaw 0, east +x at 90).</summary>
	public static float YawForDirection(BlockFace _face)
	{
		switch (_face)
		{
		case BlockFace.East:
			return 90f;
		case BlockFace.South:
			return 180f;
		case BlockFace.West:
			return 270f;
		default:
			return 0f;
		}
	}
}
