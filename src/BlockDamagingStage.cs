/*
 * A staged hazard block: each stage is its own block type after the base type, and the placed
 * stage's offset from the base is kept in the damage byte. When an entity hits it, the damage it
 * deals comes from that stage. Below stage 5 the block then steps to the next stage type and takes
 * a single damage point; from stage 5 on it takes full destroy damage.
 */
using UnityEngine;


public class BlockDamagingStage : BlockDamaging
{
	public BlockDamagingStage()
	{
	}

	public override bool IsSideSolid(BlockValue _blockValue, BlockFace crossingFace)
	{
		return true;
	}

	public override float GetFaceFactor(BlockValue _blockValue, BlockFace crossingFace)
	{
		return 1f;
	}

	public override bool CanPlaceBlockAt(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue)
	{
		// Besides the base checks, the block under it must be a solid cube.
		return base.CanPlaceBlockAt(_world, _blockPos, _blockValue) && Block.list[_world.GetBlock(_blockPos - Vector3i.up).type].shape.IsSolidCube;
	}

	public override BlockValue OnBlockPlaced(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
	{
		// Records the stage as the type's distance from the base type: with base type 100, placing
		// type 102 stores 2.
		_blockValue.damage = (byte)(_blockValue.type - this.baseBlockValue.type);
		return _blockValue;
	}

	public override bool OnHitByEntity(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity _targetEntity)
	{
		// Later stages deal less damage: stage 0 gives (6 - 0 + 1) * 5 = 35, and stage 5 gives 10.
		this.damage = (6 - _blockValue.damage + 1) * 5;
		if (!base.OnHitByEntity(_world, _x, _y, _z, _blockValue, _targetEntity))
		{
			return false;
		}
		int damagePoints = GameConstants.BlockDestroyDamage;
		// The next type id only counts as the next stage if it shares this base, so the last stage
		// type does not step into an unrelated block.
		if (_blockValue.damage < 5)
		{
			if (Block.list[_blockValue.type + 1].baseBlockValue.type == this.baseBlockValue.type)
			{
				_blockValue.type += 1;
			}
			damagePoints = 1;
		}
		this.DamageBlock(_world, new Vector3i(_x, _y, _z), _blockValue, damagePoints, _targetEntity != null ? _targetEntity.entityId : Entity.InvalidEntityId);
		return true;
	}
}
