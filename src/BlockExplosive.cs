/*
 * A block that explodes through the game manager's server explosion call when an entity walks into
 * it, when it is damaged, or sometimes when it is destroyed. The explosion settings are read from
 * the block's properties once, in Init.
 */
using System;
using UnityEngine;

public class BlockExplosive : Block
{
	protected ExplosionData explosion;

	public BlockExplosive()
	{
	}

	public override void Init()
	{
		base.Init();
		this.explosion = new ExplosionData(this.Properties);
	}

	public override bool OnEntityCollidedWithBlock(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity entity)
	{
		this.Explode(_world, (new UnityEngine.Vector3((float)_x, (float)_y, (float)_z)), entity.entityId);
		return true;
	}

	public override int DamageBlock(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
	{
		// Hits over 29 points always explode, and weaker hits explode when Random.value is above
		// 0.33. Either way the block's stored damage is returned unchanged.
		if (_damagePoints > 29f || UnityEngine.Random.value > 0.33f)
		{
			this.Explode(_world, _blockPos.ToVector3(), _entityId);
		}
		return _blockValue.damage;
	}

	public override void OnBlockDestroyedBy(GameWorld _world, Vector3i _pos, BlockValue _blockValue, int _playerIdx)
	{
		// Destruction sets off an explosion only about a third of the time.
		if (UnityEngine.Random.value < 0.33f)
		{
			this.Explode(_world, _pos.ToVector3(), _playerIdx);
		}
	}

	private void Explode(GameWorld world, UnityEngine.Vector3 position, int entityId)
	{
		// Adds half a cell so the blast starts at the block's centre rather than its corner, with
		// a 0.1 delay.
		world.GetGameManager().ExplosionServer(position + new UnityEngine.Vector3(0.5f, 0.5f, 0.5f), UnityEngine.Quaternion.identity, this.explosion.ToByteArray(), entityId, 0.1f, true);
	}

	public override bool IsSideSolid(BlockValue blockDef, BlockFace face)
	{
		return false;
	}
}
