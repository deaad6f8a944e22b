using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The form of a block: what it blocks, how high it is to step on, its collision boxes and the mesh
/// it is drawn with. The default is an open shape that blocks nothing.
/// </summary>
public class BlockShape
{
	protected static readonly Bounds[] unitBounds = new Bounds[]
	{
		new Bounds(new Vector3(0.5f, 0.5f, 0.5f), Vector3.one)
	};

	protected Block block;

	public byte LightOpacity;

	public bool IsSolidCube;

	public int MeshIndex;

	public virtual void Init(Block _block)
	{
		this.block = _block;
	}

	public virtual bool IsMovementBlocked(BlockValue _blockValue, BlockFace _face)
	{
		return false;
	}

	/// <summary>The side faces that an entity must jump over rather than step on.</summary>
	public virtual BlockFaceFlag JumpFaces(BlockValue _blockValue, float _stepHeight)
	{
		BlockFaceFlag faces = BlockFaceFlag.None;
		for (int i = 2; i <= 5; i++)
		{
			if (this.GetStepHeight(_blockValue, (BlockFace)i) > _stepHeight)
			{
				faces |= (BlockFaceFlag)(1 << i);
			}
		}
		return faces;
	}

	public virtual Vector3 StepMoveOffsetFromCenter(BlockValue _blockValue, BlockFace _stepFace, BlockFace _otherFace, float _stepHeight)
	{
		return Vector3.zero;
	}

	public virtual float GetStepHeight(BlockValue _blockValue, BlockFace _stepFace)
	{
		return this.IsMovementBlocked(_blockValue, _stepFace) ? 1f : 0f;
	}

	public virtual Bounds[] GetBounds(BlockValue _blockValue)
	{
		return BlockShape.unitBounds;
	}

	public virtual void OnBlockAdded(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
	}

	public virtual void OnBlockRemoved(WorldBase _world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
	}

	public virtual void OnBlockValueChanged(WorldBase _world, int _x, int _y, int _z, BlockValue _oldBlockValue, BlockValue _newBlockValue)
	{
	}

	/// <summary>Decorations are meshes for the renderer, which is the engine's.</summary>
	public virtual void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, VoxelMesh[] _meshes)
	{
	}
}
